/*
 * Provides hybrid and password-based encryption of byte arrays and files, plus RSA signing,
 * signature checks and an MD5 helper. For public-key encryption a random 32-byte password is
 * RSA-encrypted, and PBKDF2 turns that password and a fresh salt into an AES key. The output
 * carries the salt, the encrypted password, the IV and the AES data, so the private-key holder can
 * rebuild the key. Password encryption drops the RSA part and derives the key from the caller's
 * password. Byte arrays mark their version with one leading byte and put Separator between parts;
 * files use a fixed 4-byte version header, and the AES data starts at a fixed offset after it.
 */
#region

using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using TorsaRo.AES;
using TorsaRo.MD5;
using TorsaRo.PBKDF2;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using JalrotorStringLib;

#endregion

namespace TorsaRo
{
    public static class JalrotorEncryption
    {
        /// <summary>
        /// Length of the RSA file header: 4-byte version, 16-byte salt, 128-byte RSA block and
        /// 16-byte IV, so 4 + 16 + 128 + 16 = 164; AES data starts here both when writing and when
        /// reading.
        /// </summary>
        private const int FileEncryptionOffset = 164;

        /// <summary>
        /// Wraps the raw public key in JalrotorRsa and produces the version-0 byte layout of the
        /// JalrotorRsa overload.
        /// </summary>
        public static byte[] EncryptWithPublicKey(byte[] publicKey, byte[] clear)
        {
            return EncryptWithPublicKey(new JalrotorRsa { PublicKey = publicKey }, clear);
        }
        /// <summary>
        /// Signs through JalrotorRsa.SignData, so hashing and padding are whatever that method
        /// applies.
        /// </summary>
        public static byte[] SignWithPrivateKey(byte[] privateKey, byte[] dataToSign)
        {
            var rsa = new JalrotorRsa {PrivateKey = privateKey};
            return rsa.SignData(dataToSign);
        }

        /// <summary>
        /// Returns JalrotorRsa.VerifySignData for the message and signature under the given public
        /// key.
        /// </summary>
        public static bool VerifySignData(byte[] publicKey, byte[] message, byte[] signature)
        {
            var rsa = new JalrotorRsa { PublicKey = publicKey };
            return rsa.VerifySignData(message, signature);
        }

        public static byte[] SignWithCertificate(X509Certificate2 certificate, byte[] dataToSign)
        {
            // The cast needs the certificate's private key to be an RSACryptoServiceProvider, and
            // a key of another type throws InvalidCastException; the key is exported through
            // JalrotorRsa.PrivateKey and signed through SignWithPrivateKey.
            var rsa = new JalrotorRsa((RSACryptoServiceProvider)certificate.PrivateKey);
            return SignWithPrivateKey(rsa.PrivateKey, dataToSign);
        }

        public static byte[] EncryptWithCertificate(X509Certificate2 certificate, byte[] clear)
        {
            // The same cast rule applies to the public key; the result has the version-0 layout of
            // EncryptWithPublicKey.
            return EncryptWithPublicKey(new JalrotorRsa((RSACryptoServiceProvider)certificate.PublicKey.Key), clear);
        }

        public static byte[] EncryptWithPublicKey(JalrotorRsa rsa, byte[] clear)
        {
            try
            {
                // A null input returns null instead of a cipher.
                if (clear == null)
                {
                    return null;
                }

                // These 32 random bytes are the secret that RSA protects; the AES key itself is
                // never stored and is rebuilt from this password and the salt.
                var passwordX = new byte[32];
                using (var csr = new RNGCryptoServiceProvider())
                {
                    csr.GetBytes(passwordX);
                }

                byte[] key;
                byte[] salt;
                // A new salt comes from JalrotorPbkdf2 here; DecryptWithPrivateKey passes the
                // stored salt with the same 1000 and 32, so both sides derive the same key.
                using (var pbp = new JalrotorPbkdf2(passwordX, 1000, 16, 32))
                {
                    key = pbp.Key;
                    salt = pbp.Salt;
                }

                // Only the 32-byte password goes through RSA, so the RSA input stays the same size
                // whatever the length of clear.
                var rsaCipher = rsa.Encrypt(passwordX);

                var aes = new JalrotorAes(key);
                var aesCipher = aes.Encrypt(clear);
                // The IV is read from the JalrotorAes instance after encryption and has to be
                // stored, because decryption builds JalrotorAes from both key and IV.
                var iv = aes.Iv;

                // Layout is version byte 0, salt, RSA-encrypted random password, IV and AES data,
                // joined by Separator; DecryptWithPrivateKey reads the parts in this order at
                // their lengths.
                var sum = JalrotorStringFunc.BytesConcat(new byte[1], Separator, salt, Separator, rsaCipher, Separator, iv, Separator, aesCipher);
                return sum;
            }
            catch (Exception ex)
            {
                // Any failure, including RSA or random-number errors, is rethrown as a
                // JalrotorException with the original as inner exception.
                throw new JalrotorException("Exception on Encrypt with EncryptWithPublicKey", ex);
            }
        }

        /// <summary>
        /// Produces the version-1 byte layout: 0x01, Separator, salt, Separator, IV, Separator, AES
        /// data, with the key derived from the password and a new salt.
        /// </summary>
        public static byte[] EncryptWithPassword(byte[] password, byte[] clear)
        {
            try
            {
                if (clear == null)
                {
                    return null;
                }

                byte[] key;
                byte[] salt;
                using (var pbp = new JalrotorPbkdf2(password, 1000, 16, 32))
                {
                    key = pbp.Key;
                    salt = pbp.Salt;
                }

                var aes = new JalrotorAes(key);
                var aesCipher = aes.Encrypt(clear);
                var iv = aes.Iv;
                // With a 16-byte salt and IV, the AES data starts at 1 + 4 + 16 + 4 + 16 + 4 = 45,
                // the offset DecryptWithPassword reads from.
                return JalrotorStringFunc.BytesConcat(new byte[] {0x01}, Separator, salt, Separator, iv, Separator, aesCipher);
            }
            catch (NullReferenceException nre)
            {
                // Only NullReferenceException is wrapped here; other exceptions pass through
                // unchanged.
                throw new JalrotorException("NullReferenceException on EncryptWithPassword", nre);
            }
        }

        public static void EncryptFileWithPublicKey(byte[] publicKey, string clearFileName, string cipherFileName)
        {
            EncryptFileWithPublicKey(new JalrotorRsa {PublicKey = publicKey}, clearFileName, cipherFileName);
        }

        /// <summary>
        /// Writes the 164-byte header itself and lets JalrotorAes.FileEncrypt add the encrypted
        /// contents after it; a missing clear file returns without creating anything.
        /// </summary>
        public static void EncryptFileWithPublicKey(JalrotorRsa rsa, string clearFileName, string cipherFileName)
        {
            if (!File.Exists(clearFileName))
            {
                return;
            }
            // File.OpenWrite does not truncate an existing file, so an old cipher file is deleted
            // first to leave no trailing bytes from it.
            if (File.Exists(cipherFileName))
            {
                File.Delete(cipherFileName);
            }
            try
            {
                var passwordX = new byte[32];
                using (var csr = new RNGCryptoServiceProvider())
                {
                    csr.GetBytes(passwordX);
                }

                byte[] key;
                byte[] salt;
                using (var pbp = new JalrotorPbkdf2(passwordX, 1000, 16, 32))
                {
                    key = pbp.Key;
                    salt = pbp.Salt;
                }

                var rsaCipher = rsa.Encrypt(passwordX);

                var aes = new JalrotorAes(key);
                var iv = aes.Iv;

                // File with RSA Encryption
                // 00000000  4 bytes encryption version encryption 0
                // 000000004 16 bytes  salt
                // 000000020	128 bytes rsa encryption 
                // 000000148	16 bytes iv vector

                using (var fs = File.OpenWrite(cipherFileName))
                {
                    // The version is written as a 4-byte int from BitConverter, unlike the single
                    // version byte of the byte-array layout.
                    fs.Write(BitConverter.GetBytes(0), 0, 4);
                    fs.Write(salt, 0, 16);
                    // Exactly 128 bytes are written, the block length of a 1024-bit RSA key;
                    // DecryptFileWithPrivateKey reads back the same fixed count.
                    fs.Write(rsaCipher, 0, 128);
                    fs.Write(iv, 0, 16);
                }
                // Runs after the using block has closed the header stream, so FileEncrypt can open
                // the same file and write from offset 164.
                aes.FileEncrypt(clearFileName, cipherFileName, FileEncryptionOffset);
            }
            catch (Exception ex)
            {
                throw new JalrotorException("Exception on Encrypt with EncryptFileWithPublicKey", ex);
            }
         }

        /// <summary>
        /// Password form of the file format: 4-byte version 1, 16-byte salt and 16-byte IV, then
        /// AES data from offset 4 + 16 + 16 = 36.
        /// </summary>
        public static void EncryptFileWithPassword(byte[] password, string clearFileName, string cipherFileName)
        {
            if (!File.Exists(clearFileName))
            {
                return;
            }
            // Deleted first because OpenWrite keeps old bytes past the new end.
            if (File.Exists(cipherFileName))
            {
                File.Delete(cipherFileName);
            }
            try
            {
                byte[] key;
                byte[] salt;
                using (var pbp = new JalrotorPbkdf2(password, 1000, 16, 32))
                {
                    key = pbp.Key;
                    salt = pbp.Salt;
                }

                var aes = new JalrotorAes(key);
                var iv = aes.Iv;

                // File with Password
                // 00000000  4 bytes encryption version encryption 1
                // 000000004 16 bytes  salt
                // 000000020 16 bytes  iv vector
                using (var fs = File.OpenWrite(cipherFileName))
                {
                    fs.Write(BitConverter.GetBytes(1), 0, 4);
                    fs.Write(salt, 0, 16);
                    fs.Write(iv, 0, 16);
                }
                aes.FileEncrypt(clearFileName, cipherFileName, 36);
            }
            catch (NullReferenceException nre)
            {
                throw new JalrotorException("NullReferenceException on EncryptWithPassword", nre);
            }
        }

        /// <summary>
        /// Wraps the raw private key in JalrotorRsa and decodes the version-0 byte layout.
        /// </summary>
        public static byte[] DecryptWithPrivateKey(byte[] privateKey, byte[] cipher)
        {
            return DecryptWithPrivateKey(new JalrotorRsa { PrivateKey = privateKey }, cipher);
        }

        public static byte[] DecryptWithCertificate(X509Certificate2 certificate, byte[] cipher)
        {
            // Needs the certificate's private key to be an RSACryptoServiceProvider.
            return DecryptWithPrivateKey(new JalrotorRsa((RSACryptoServiceProvider)certificate.PrivateKey), cipher);
        }

        public static byte[] DecryptWithPrivateKey(JalrotorRsa rsa, byte[] cipher)
        {
            try
            {
                // Salt and IV are 16 bytes and the RSA block is as long as the key's modulus, so the
                // parts are cut at those lengths: the four Separator bytes may also occur inside
                // salt, RSA block, IV or data. A cipher without Separator between them returns null.
                var rsaLength = rsa.KeySize / 8;
                // With a 1024-bit key rsaLength is 128: version at 0, salt at 5–20, RSA block at
                // 25–152, IV at 157–172 and data from 177, with each Separator filling the four
                // bytes in between.
                var cParts = new[] {cipher.Take(1), cipher.Skip(5).Take(16), cipher.Skip(25).Take(rsaLength), cipher.Skip(29 + rsaLength).Take(16), cipher.Skip(49 + rsaLength)}.Select(p => p.ToArray()).ToArray();
                // An empty or truncated cipher also fails this comparison, so null comes back
                // before cParts[0][0] is read.
                if (!JalrotorStringFunc.BytesConcat(cParts[0], Separator, cParts[1], Separator, cParts[2], Separator, cParts[3], Separator, cParts[4]).SequenceEqual(cipher))
                {
                    return null;
                }
                // Only version 0 is decoded; any other leading byte returns null.
                if (cParts[0][0] == 0)
                {
                    // 00.salz.rsa-key.iv.data

                    var passwordX = rsa.Decrypt(cParts[2]);

                    byte[] key;
                    var salt = cParts[1];
                    // The stored salt with the same 1000 and 32 as on encryption reproduces the
                    // AES key from the decrypted password.
                    using (var pbp = new JalrotorPbkdf2(passwordX, salt, 1000, 32))
                    {
                        key = pbp.Key;
                    }

                    var iv = cParts[3];
                    var aes = new JalrotorAes(key, iv);
                    return aes.Decrypt(cParts[4]);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new JalrotorException("Exception on Decrypt with DecryptWithPrivateKey", ex);
            }
        }

        public static void DecryptFileWithPrivateKey(byte[] privateKey, string cipherFileName, string clearFileName)
        {
            DecryptFileWithPrivateKey(new JalrotorRsa { PrivateKey = privateKey }, cipherFileName, clearFileName);

        }
        public static MemoryStream DecryptFileWithPrivateKeyToMemoryStream(byte[] privateKey, string cipherFileName)
        {
            return DecryptFileWithPrivateKeyToMemoryStream(new JalrotorRsa { PrivateKey = privateKey }, cipherFileName);
        }
        /// <summary>
        /// Reads the header field by field in the order EncryptFileWithPublicKey wrote it and
        /// returns the decrypted contents as a MemoryStream; a missing file or a version other than
        /// 0 returns null.
        /// </summary>
        public static MemoryStream DecryptFileWithPrivateKeyToMemoryStream(JalrotorRsa rsa, string cipherFileName)
        {
            if (!File.Exists(cipherFileName))
            {
                return null;
            }
            try
            {
                using (var fs = File.OpenRead(cipherFileName))
                {
                    var buffer = new byte[4];
                    fs.Read(buffer, 0, 4);
                    if (BitConverter.ToInt32(buffer, 0) != 0)
                    {
                        return null;
                    }
                    var salt = new byte[16];
                    fs.Read(salt, 0, 16);
                    var rsaCipher = new byte[128];
                    fs.Read(rsaCipher, 0, 128);
                    var passwordX = rsa.Decrypt(rsaCipher);
                    var iv = new byte[16];
                    fs.Read(iv, 0, 16);
                    byte[] key;
                    using (var pbkdf2 = new JalrotorPbkdf2(passwordX, salt, 1000, 32))
                    {
                        key = pbkdf2.Key;
                    }
                    var aes = new JalrotorAes(key, iv);
                    // StreamDecrypt gets the file name and offset 164, so the data is read from
                    // after the header rather than through fs.
                    return aes.StreamDecrypt(cipherFileName, FileEncryptionOffset);
                }
            }
            catch (Exception ex)
            {
                throw new JalrotorException("Exception on Decrypt with DecryptWithPrivateKey", ex);
            }
        }
      /// <summary>
      /// Same header reading as the MemoryStream variant, but FileDecrypt writes the result to
      /// clearFileName.
      /// </summary>
      public static void DecryptFileWithPrivateKey(JalrotorRsa rsa, string cipherFileName, string clearFileName)
        {
            if (!File.Exists(cipherFileName))
            {
                return;
            }
            // An existing clear file is deleted before the version check, so it is gone even when
            // the cipher file turns out not to be version 0.
            if (File.Exists(clearFileName))
            {
                File.Delete(clearFileName);
            }
            try
            {
                using (var fs = File.OpenRead(cipherFileName))
                {
                    var buffer = new byte[4];
                    fs.Read(buffer, 0, 4);
                    if (BitConverter.ToInt32(buffer, 0) != 0)
                    {
                        return;
                    }
                    var salt = new byte[16];
                    fs.Read(salt, 0, 16);
                    var rsaCipher = new byte[128];
                    fs.Read(rsaCipher, 0, 128);
                    var passwordX = rsa.Decrypt(rsaCipher);
                    var iv = new byte[16];
                    fs.Read(iv, 0, 16);
                    byte[] key;
                    using (var pbkdf2 = new JalrotorPbkdf2(passwordX, salt, 1000, 32))
                    {
                        key = pbkdf2.Key;
                    }
                    var aes = new JalrotorAes(key, iv);
                    aes.FileDecrypt(cipherFileName, clearFileName, FileEncryptionOffset);
                }
            }
            catch (Exception ex)
            {
                throw new JalrotorException("Exception on Decrypt with DecryptWithPrivateKey", ex);
            }

        }

        /// <summary>
        /// Cuts the version-1 layout at fixed positions: version at 0, salt from 5, IV from 25 and
        /// AES data from 45; each gap is a four-byte Separator that is skipped without being
        /// compared.
        /// </summary>
        public static byte[] DecryptWithPassword(byte[] password, byte[] cipher)
        {
            try
            {
                // Salt and IV are 16 bytes, so the parts are cut at those lengths: the four Separator
                // bytes may also occur inside salt, IV or data.
                var cParts = new[] {cipher.Take(1), cipher.Skip(5).Take(16), cipher.Skip(25).Take(16), cipher.Skip(45)}.Select(p => p.ToArray()).ToArray();
                // Only version 1 is decoded; other leading bytes return null. A cipher too short
                // for its salt and IV throws and is wrapped.
                if (cParts[0][0] == 1)
                {
                    byte[] key;
                    var salt = cParts[1];
                    // Uses the same PBKDF2 parameters as EncryptWithPassword with the stored salt,
                    // so the same password reproduces the key.
                    using (var pbp = new JalrotorPbkdf2(password, salt, 1000, 32))
                    {
                        key = pbp.Key;
                    }
                    var iv = cParts[2];
                    var aes = new JalrotorAes(key, iv);
                    return aes.Decrypt(cParts[3]);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new JalrotorException("Exception on Decrypt with DecryptWithPassword", ex);
            }
        }

        /// <summary>
        /// Mirrors EncryptFileWithPassword: checks for the 4-byte version 1, reads salt and IV, and
        /// decrypts from offset 36 into clearFileName; a missing cipher file or a wrong version
        /// returns without output.
        /// </summary>
        public static void DecryptFileWithPassword(byte[] password, string cipherFileName, string clearFileName)
        {
            if (!File.Exists(cipherFileName))
            {
                return;
            }
            // As in the RSA variant, an existing clear file is removed before the version is read.
            if (File.Exists(clearFileName))
            {
                File.Delete(clearFileName);
            }
            try
            {
                using (var fs = File.OpenRead(cipherFileName))
                {
                    var buffer = new byte[4];
                    fs.Read(buffer, 0, 4);
                    if (BitConverter.ToInt32(buffer, 0) != 1)
                    {
                        return;
                    }
                    var salt = new byte[16];
                    fs.Read(salt, 0, 16);
                    var iv = new byte[16];
                    fs.Read(iv, 0, 16);
                    byte[] key;
                    using (var pbp = new JalrotorPbkdf2(password, salt, 1000, 32))
                    {
                        key = pbp.Key;
                    }
                    var aes = new JalrotorAes(key, iv);
                    aes.FileDecrypt(cipherFileName, clearFileName, 36);
                }
            }
            catch (Exception ex)
            {
                throw new JalrotorException("Exception on Decrypt with DecryptWithPassword", ex);
            }
        }

        /// <summary>
        /// Delegates to JalrotorMd5 and returns its hex string.
        /// </summary>
        public static string CalculateMd5Hash(string clear)
        {
            return JalrotorMd5.GetMd5HashAsHex(clear);
        }

       /// <summary>
       /// Four-byte marker between the parts of both byte-array layouts; changing it makes earlier
       /// outputs unreadable, because the decoders skip or compare exactly these four bytes.
       /// </summary>
       private static readonly byte[] Separator = {0x01, 0x05, 0x00, 0x05};

    }
}
