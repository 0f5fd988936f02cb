using System;
using System.Security.Cryptography;

namespace TorsaRo.PBKDF2
{
    /// <summary>
    /// PBKDF2 (HMAC-SHA1) key of keyLength bytes from a password, with a new random salt or a given one.
    /// </summary>
    public class JalrotorPbkdf2 : IDisposable
    {
        private readonly Rfc2898DeriveBytes _deriveBytes;

        public JalrotorPbkdf2(byte[] password, int iterationCount, int saltLength = 16, int keyLength = 32)
            : this(password, NewSalt(saltLength), iterationCount, keyLength)
        {
        }

        public JalrotorPbkdf2(byte[] password, byte[] salt, int iterationCount, int keyLength = 32)
        {
            _deriveBytes = new Rfc2898DeriveBytes(password, salt, iterationCount);
            Salt = salt;
            Key = _deriveBytes.GetBytes(keyLength);
        }

        public byte[] Key { get; }

        public byte[] Salt { get; }

        public void Dispose()
        {
            _deriveBytes.Dispose();
        }

        private static byte[] NewSalt(int saltLength)
        {
            var salt = new byte[saltLength];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(salt);
            }
            return salt;
        }
    }
}
