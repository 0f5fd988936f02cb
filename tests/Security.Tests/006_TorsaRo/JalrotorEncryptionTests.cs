using System;
using System.IO;
using System.Text;
using JalrotorExceptionLib;
using TorsaRo;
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
