using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using JalrotorExceptionLib;
using JalrotorStringLib;
using TorsaRo;
using TorsaRo.AES;
using TorsaRo.PBKDF2;
using TorsaRo.RSA;
using Xunit;

namespace Security.Tests.TorsaRo
{
    public class JalrotorEncryptionTests
    {
        private static readonly byte[] Clear = Encoding.UTF8.GetBytes("Geheimnis: 4711");
        private static readonly JalrotorRsa Rsa = new JalrotorRsa();

        private static string TempFile(byte[] content = null)
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            if (content != null) File.WriteAllBytes(file, content);
            return file;
        }

        [Fact]
        public void BytesEncryptedWithThePublicKeyComeBackWithThePrivateKey()
        {
            var cipher = JalrotorEncryption.EncryptWithPublicKey(Rsa.PublicKey, Clear);
            Assert.Equal(Clear, JalrotorEncryption.DecryptWithPrivateKey(Rsa.PrivateKey, cipher));
        }

        [Fact]
        public void FilesEncryptedWithThePublicKeyComeBackWithThePrivateKey()
        {
            var content = new byte[100000];
            new Random(1).NextBytes(content);
            string clear = TempFile(content), cipher = TempFile(new byte[200000]), back = TempFile();
            JalrotorEncryption.EncryptFileWithPublicKey(Rsa.PublicKey, clear, cipher);
            JalrotorEncryption.DecryptFileWithPrivateKey(Rsa.PrivateKey, cipher, back);
            Assert.Equal(content, File.ReadAllBytes(back));
            Assert.Equal(content, JalrotorEncryption.DecryptFileWithPrivateKeyToMemoryStream(Rsa.PrivateKey, cipher).ToArray());
        }

        [Fact]
        public void BytesAndFilesEncryptedWithAPasswordComeBackWithIt()
        {
            var password = Encoding.UTF8.GetBytes("Passwort");
            Assert.Equal(Clear, JalrotorEncryption.DecryptWithPassword(password, JalrotorEncryption.EncryptWithPassword(password, Clear)));
            string clear = TempFile(Clear), cipher = TempFile(), back = TempFile();
            JalrotorEncryption.EncryptFileWithPassword(password, clear, cipher);
            JalrotorEncryption.DecryptFileWithPassword(password, cipher, back);
            Assert.Equal(Clear, File.ReadAllBytes(back));
        }

        [Fact]
        public void CiphersWhoseSaltAndIvHoldTheSeparatorBytesComeBack()
        {
            byte[] separator = { 0x01, 0x05, 0x00, 0x05 }, passwordX = new byte[32], password = Encoding.UTF8.GetBytes("Passwort");
            var salt = JalrotorStringFunc.BytesConcat(separator, new byte[12]);
            var iv = JalrotorStringFunc.BytesConcat(new byte[12], separator);
            byte[] AesData(byte[] secret)
            {
                using (var pbkdf2 = new JalrotorPbkdf2(secret, salt, 1000, 32)) return new JalrotorAes(pbkdf2.Key, iv).Encrypt(Clear);
            }
            var rsaCipher = JalrotorStringFunc.BytesConcat(new byte[1], separator, salt, separator, Rsa.Encrypt(passwordX), separator, iv, separator, AesData(passwordX));
            Assert.Equal(Clear, JalrotorEncryption.DecryptWithPrivateKey(Rsa.PrivateKey, rsaCipher));
            var passwordCipher = JalrotorStringFunc.BytesConcat(new byte[] { 1 }, separator, salt, separator, iv, separator, AesData(password));
            Assert.Equal(Clear, JalrotorEncryption.DecryptWithPassword(password, passwordCipher));
        }

        [Fact]
        public void AnotherPrivateKeyIsRefused()
        {
            var cipher = JalrotorEncryption.EncryptWithPublicKey(Rsa.PublicKey, Clear);
            Assert.Throws<JalrotorException>(() => JalrotorEncryption.DecryptWithPrivateKey(new JalrotorRsa().PrivateKey, cipher));
        }

        [Fact]
        public void AWrongPasswordDoesNotGiveTheClearText()
        {
            var cipher = JalrotorEncryption.EncryptWithPassword(Encoding.UTF8.GetBytes("Passwort"), Clear);
            Assert.NotEqual(Clear, JalrotorEncryption.DecryptWithPassword(Encoding.UTF8.GetBytes("Paßwort"), cipher));
        }

        [Fact]
        public void ACertificateSignsWithItsPrivateKey()
        {
            // self-signed "CN=Security Sign Test" with its 1024-bit private key, PKCS#12 without password
            var certificate = new X509Certificate2(Convert.FromBase64String("MIIGEQIBAzCCBdcGCSqGSIb3DQEHAaCCBcgEggXEMIIFwDCCAr8GCSqGSIb3DQEHBqCCArAwggKsAgEAMIICpQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQI6foIkmaH2OYCAggAgIICeIYmDaexdQFukSIG62DX8ek5ZsoAecqt3ynqjlW45KISXrPjUay6xedyDoFlfUi/VYnOYf2/ZFhfFfKmzF+lUWnb/refcrSHV5Y6UWCY648rYB5+ve0WSs2bbb+BvpbU+2H7A965naTultT5cmpT8x6Y0NYPic8PhN4Tfllkj1zMbv2MpxK9Bf8bcy/c2Z0ZPCYlZedOrwjz2SORgFjMUB0IM8FNJ/qwo0ZE0iT70Xz1G7bIpKkZF5IWmdmy5PjQONg3E6y4/H0FkIa2y8Pa1r/1GvS8ILcB1GRJbX3qVWGklFApGbms9MeGUwEs24Nn7MFZpqS97SUPNRdWTlvOCI8rCA1VCtFkep8TB/lhVRzC1FKL5j4jJwcte5Hga7/HyMeT9V4ZqgJHPz8AEcUJEhoWzNs79QUNv0h2L4tGqepdAvmuVOWN2Eqvv/HIdnOyBNsaTYXsplbDnM42vDJ9Ny4ngwJPrV2ey3HrdLijAOJ0MuynvoriBiUD1GcSDym4fg52F8d8R3ljng9dwHy2KFxJV29eDZcbI54LMGn4ZJ7Ne9OBlWlvKDNgGUQt7I4JqHLXt4MJZhuPgJl8uyP12/eYiDKd3i/DHCz91VdaCpNqYECFQ3PfX6dFfTxKGa0Cn0ASZkc5iGha+31R5WVMfg/AxNSmaqF/OkWnMmJgZt+kB0/KGN2bU8sSPGJ8gKpdfh+3WUbr5gZkJvxS/YHF8FNleF9lV14Nq8/JAWuf8TnlYY6CYgt/clAhWs0zXigZMgvIxu9CQ9mxppuUy0gXjKySG8AriUkYjZnxOhTrEFRI7jvhsgxb58zsXqoB01X9AGGfQcRYFWHSMIIC+QYJKoZIhvcNAQcBoIIC6gSCAuYwggLiMIIC3gYLKoZIhvcNAQwKAQKgggKmMIICojAcBgoqhkiG9w0BDAEDMA4ECJP1xY7o/yK3AgIIAASCAoDNPJXr8XzbyHQJsThNMJv5+Tp9bfngyySZwdtjrbUFoXzCyguwU0GKNd+TB2StdG7nyeu7ed6Lzoy97r5dOc0gZ7nxsctcVst4bDJEIK54EpgXdTizCaduk6NmL1Tyf9vyO70gvmkN0WgAfPhKtVldQLVhPeH3olzMOUusAZq1H7oDearf5j2m3R2RrZM1a+SMmhEl0EQ9WadwFnH2RZ6cWCTLe0NwNVfz/TtsBubFa7MFxRZ1tyJSLAKIZTUiFlJ40IdI4fZLhZNAWEDAmZZ2i8AEmox42g+nWk5KcETUdeupAOvoxgrKhEj3VOV7+6/wuRYFSKrkS6xkGbwO/l2nuwE/a3K6BfgsH4QY3CGMbKiIE+7sbTiS9y1Cacvy8P5Z3TAT+F1iI4356bgPQXAEqF24d6I04cC+EVRMdM7F4Xl7JRmzVG7GAf76m9fsfpRyluCVLdkxVnWzA/gDmUa1QtmNcQG2DtYtj6AqXTmbKjCseh8EK87MyOu23d9Xxe2hBokNQUkk8Br6gbz8vEl4sOMWHuVPXdyUbJlcAiTblumGYHLU5eHBkT7ENtaQ6qZheICApADH9u5+pJJ9lw3C2kI8FSCgg3qBYhvwBEzPH8SuVpHFO5lk+Xzv7nox2Xl2were0KnHH5JKAGAS6NYNt6xveukBi0E6794C2ofzQnDjPfZ10cmzXdzsBurTL7EuZLsT8E2w5paml2sc5V4/mwHgfsR2++9L8IUuXoOOeSRtbC9pGkaZ60vy10cdSr6d1zvlSTmf+ndXWZjyWuTYk23UQXhy7p6FLogZk+apCmjYlbtVoo1ggQXoyOiqLgUlt6IfI7TIgUh9YKKNgMILMSUwIwYJKoZIhvcNAQkVMRYEFJwT7kBedkUuLcesZ4B7XB5Qzy7aMDEwITAJBgUrDgMCGgUABBQ03Po/hA4yk0Uc5usQQoQJaieSHQQIwid32qrOnZ0CAggA"), "");
            var signature = JalrotorEncryption.SignWithCertificate(certificate, Clear);
            Assert.True(JalrotorEncryption.VerifySignData(new JalrotorRsa((RSACryptoServiceProvider)certificate.PublicKey.Key).PublicKey, Clear, signature));
        }

        [Fact]
        public void ASignatureVerifiesOnlyForTheSignedDataAndKey()
        {
            var signature = JalrotorEncryption.SignWithPrivateKey(Rsa.PrivateKey, Clear);
            Assert.True(JalrotorEncryption.VerifySignData(Rsa.PublicKey, Clear, signature));
            var tampered = (byte[])signature.Clone();
            tampered[0] ^= 1;
            Assert.False(JalrotorEncryption.VerifySignData(Rsa.PublicKey, Clear, tampered));
            Assert.False(JalrotorEncryption.VerifySignData(new JalrotorRsa().PublicKey, Clear, signature));
        }

        [Fact]
        public void Md5HashIsLowerCaseHex()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", JalrotorEncryption.CalculateMd5Hash("abc"));
        }

        [Fact]
        public void TimedEncryptionGivesTheDataBackOnlyWithinItsTime()
        {
            var password = Encoding.UTF8.GetBytes("Passwort");
            Assert.Equal(Clear, TimedEncryption.Decrypt(TimedEncryption.Encrypt(Clear, password, TimeSpan.FromHours(1)), password));
            Assert.Null(TimedEncryption.Decrypt(TimedEncryption.Encrypt(Clear, password, TimeSpan.FromHours(-1)), password));
            Assert.Null(TimedEncryption.Decrypt(JalrotorEncryption.EncryptWithPassword(password, Clear), password));
        }
    }
}
