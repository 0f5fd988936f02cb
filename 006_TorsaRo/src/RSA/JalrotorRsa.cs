using System;
using System.Security.Cryptography;
using System.Text;

namespace TorsaRo.RSA
{
    /// <summary>
    /// RSA key pair (1024 bits: the file format holds a 128-byte block). Keys travel as the bytes of
    /// the Base64 text of the key XML, the form the SSO client builds from an extension's key.
    /// </summary>
    public class JalrotorRsa
    {
        private readonly RSACryptoServiceProvider _rsa;

        public JalrotorRsa() : this(new RSACryptoServiceProvider(1024))
        {
        }

        public JalrotorRsa(RSACryptoServiceProvider rsa)
        {
            _rsa = rsa;
        }

        public byte[] PublicKey
        {
            get => ToKeyBytes(_rsa.ToXmlString(false));
            set => _rsa.FromXmlString(FromKeyBytes(value));
        }

        public byte[] PrivateKey
        {
            get => ToKeyBytes(_rsa.ToXmlString(true));
            set => _rsa.FromXmlString(FromKeyBytes(value));
        }

        /// <summary>
        /// The modulus length in bits; an encrypted block is KeySize / 8 bytes long.
        /// </summary>
        public int KeySize => _rsa.KeySize;

        public byte[] Encrypt(byte[] clear)
        {
            return _rsa.Encrypt(clear, true);
        }

        public byte[] Decrypt(byte[] cipher)
        {
            return _rsa.Decrypt(cipher, true);
        }

        public byte[] SignData(byte[] data)
        {
            return _rsa.SignData(data, "SHA256");
        }

        public bool VerifySignData(byte[] data, byte[] signature)
        {
            return _rsa.VerifyData(data, "SHA256", signature);
        }

        private static byte[] ToKeyBytes(string xml)
        {
            return Encoding.UTF8.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)));
        }

        private static string FromKeyBytes(byte[] key)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(Encoding.UTF8.GetString(key)));
        }
    }
}
