using System;
using System.Linq;
using JalrotorStringLib;

namespace TorsaRo
{
    /// <summary>
    /// Password encryption whose data carries its expiry time: version byte 0x02, then the password
    /// form of JalrotorEncryption over 8 bytes of UTC expiry ticks and the data.
    /// </summary>
    public static class TimedEncryption
    {
        private const byte TimedVersion = 0x02;
        private const byte PasswordVersion = 0x01;

        public static byte[] Encrypt(byte[] clear, byte[] password, TimeSpan validTime)
        {
            var expiry = BitConverter.GetBytes(DateTime.UtcNow.Add(validTime).Ticks);
            var cipher = JalrotorEncryption.EncryptWithPassword(password, JalrotorStringFunc.BytesConcat(expiry, clear));
            cipher[0] = TimedVersion;
            return cipher;
        }

        /// <summary>
        /// Null for data that is not timed or whose time has run out.
        /// </summary>
        public static byte[] Decrypt(byte[] cipher, byte[] password)
        {
            if (cipher == null || cipher.Length == 0 || cipher[0] != TimedVersion)
            {
                return null;
            }
            var passwordCipher = (byte[])cipher.Clone();
            passwordCipher[0] = PasswordVersion;
            var data = JalrotorEncryption.DecryptWithPassword(password, passwordCipher);
            if (data == null || data.Length < 8 || BitConverter.ToInt64(data, 0) < DateTime.UtcNow.Ticks)
            {
                return null;
            }
            return data.Skip(8).ToArray();
        }
    }
}
