using System.IO;
using System.Security.Cryptography;

namespace TorsaRo.AES
{
    /// <summary>
    /// AES-CBC with PKCS7 padding; every call of one instance uses its key and IV (a random IV
    /// unless one is given).
    /// </summary>
    public class JalrotorAes
    {
        private readonly byte[] _key;

        public JalrotorAes(byte[] key, byte[] iv = null)
        {
            _key = key;
            if (iv == null)
            {
                iv = new byte[16];
                using (var rng = new RNGCryptoServiceProvider())
                {
                    rng.GetBytes(iv);
                }
            }
            Iv = iv;
        }

        public byte[] Iv { get; }

        public byte[] Encrypt(byte[] clear)
        {
            using (var aes = CreateAes())
            using (var encryptor = aes.CreateEncryptor())
            {
                return encryptor.TransformFinalBlock(clear, 0, clear.Length);
            }
        }

        public byte[] Decrypt(byte[] cipher)
        {
            using (var aes = CreateAes())
            using (var decryptor = aes.CreateDecryptor())
            {
                try
                {
                    return decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
                }
                catch (CryptographicException)
                {
                    // A wrong key fails the unpadding; callers read null as a wrong password.
                    return null;
                }
            }
        }

        /// <summary>
        /// Writes the encrypted source file into the target from offset on; the bytes before it
        /// (the header) stay.
        /// </summary>
        public void FileEncrypt(string clearFileName, string cipherFileName, long offset)
        {
            using (var aes = CreateAes())
            using (var source = File.OpenRead(clearFileName))
            using (var target = new FileStream(cipherFileName, FileMode.OpenOrCreate, FileAccess.Write))
            {
                target.SetLength(offset);
                target.Seek(offset, SeekOrigin.Begin);
                using (var crypto = new CryptoStream(target, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    source.CopyTo(crypto);
                }
            }
        }

        public void FileDecrypt(string cipherFileName, string clearFileName, long offset)
        {
            using (var target = File.Create(clearFileName))
            {
                Decrypt(cipherFileName, offset, target);
            }
        }

        public MemoryStream StreamDecrypt(string cipherFileName, long offset)
        {
            var target = new MemoryStream();
            Decrypt(cipherFileName, offset, target);
            target.Position = 0;
            return target;
        }

        private void Decrypt(string cipherFileName, long offset, Stream target)
        {
            using (var aes = CreateAes())
            using (var source = File.OpenRead(cipherFileName))
            {
                source.Seek(offset, SeekOrigin.Begin);
                using (var crypto = new CryptoStream(source, aes.CreateDecryptor(), CryptoStreamMode.Read))
                {
                    crypto.CopyTo(target);
                }
            }
        }

        private Aes CreateAes()
        {
            var aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = _key;
            aes.IV = Iv;
            return aes;
        }
    }
}
