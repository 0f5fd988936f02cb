using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using JalrotorExceptionLib;
using JalrotorStringLib;
using PsrLicenseAccessLayer;
using PsrLicenseLib;
using TorsaRo;
using TorsaRo.RSA;
using Xunit;

namespace Security.Tests.LicenseAccessLayer
{
    /// <summary>
    /// Every blob here is refused: none holds a licence (the payload is a PsrLicenseSystemInfo), and each
    /// is made for another machine, another key or a time already past.
    /// </summary>
    public class PsrLicenseTests
    {
        private const SystemInfoHashTypes Types = SystemInfoHashTypes.Id;
        private static readonly JalrotorRsa Key = new JalrotorRsa();

        private static SystemInfoHash ThisMachine()
        {
            var hash = new SystemInfoHash();
            hash.FillSystemInfoHash(Types);
            return hash;
        }

        private static byte[] Serialize(object value)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, value);
                return stream.ToArray();
            }
        }

        // The layers PsrLicense.ToByteArray lays: behaviour, separator, RSA over the hash-keyed layer.
        private static byte[] Blob(int timeHashLifetime, byte[] hashLayer, byte[] publicKey)
        {
            var behaviour = new PsrLicenseBehaviour { HashTypes = Types, TimeHashLifetime = timeHashLifetime };
            return JalrotorStringFunc.BytesConcat(Serialize(behaviour), new byte[] { 0x07, 0x03, 0x02, 0x03 },
                JalrotorEncryption.EncryptWithPublicKey(publicKey, hashLayer));
        }

        private static byte[] NoLicence => Serialize(new PsrLicenseSystemInfo());

        [Fact]
        public void BytesWithoutTheLicenceLayoutGiveNoLicence()
        {
            Assert.Null(PsrLicense.FromByteArray(ThisMachine(), new byte[] { 1, 2, 3, 4, 5, 6 }, Key.PrivateKey));
        }

        [Fact]
        public void BlobForAnotherMachineIsRefused()
        {
            var otherMachine = new SystemInfoHash { Id = "another-machine" };
            var blob = Blob(0, JalrotorEncryption.EncryptWithPassword(otherMachine.HashFromTypes(Types).GetBytes(), NoLicence), Key.PublicKey);

            Assert.ThrowsAny<Exception>(() => PsrLicense.FromByteArray(ThisMachine(), blob, Key.PrivateKey));
        }

        [Fact]
        public void BlobForAnotherKeyIsRefused()
        {
            var blob = Blob(0, JalrotorEncryption.EncryptWithPassword(ThisMachine().HashFromTypes(Types).GetBytes(), NoLicence), new JalrotorRsa().PublicKey);

            Assert.ThrowsAny<JalrotorException>(() => PsrLicense.FromByteArray(ThisMachine(), blob, Key.PrivateKey));
        }

        [Fact]
        public void ExpiredBlobsAreRefusedAsHardwareChanged()
        {
            var machine = ThisMachine();
            var hash = machine.HashFromTypes(Types);
            var expired = TimedEncryption.Encrypt(NoLicence, hash.GetBytes(), TimeSpan.FromHours(-1));

            var bound = Assert.Throws<JalrotorExceptionLicensing>(() => PsrLicense.FromByteArray(machine, Blob(1, expired, Key.PublicKey), Key.PrivateKey));
            var offline = Assert.Throws<JalrotorExceptionLicensing>(() => PsrLicense.FromByteArray(expired, hash));

            Assert.Equal(JalrotorExceptionCode.HardwareChangedApplyForLicense, bound.ExceptionCode);
            Assert.Equal(JalrotorExceptionCode.HardwareChangedApplyForLicense, offline.ExceptionCode);
        }

        [Fact]
        public void IntegerModulesKeepOnlyKnownModules()
        {
            Assert.Equal(new List<Modules> { Modules.OfflineMode, Modules.Rac },
                PsrLicense.ConvertIntegerLicenseModules(new List<int> { (int)Modules.OfflineMode, 9999, -1, (int)Modules.Rac }));
            Assert.Null(PsrLicense.ConvertIntegerLicenseModules(null));
        }
    }
}
