using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using PsrClientLib;
using QuaveVia.PsrService;
using TorsaRo;
using TorsaRo.RSA;
using Xunit;

namespace Security.Tests.PsrClientLib
{
    public class UserKeyTests
    {
        private static readonly byte[] Secret = Encoding.UTF8.GetBytes("container key");
        private static readonly Guid UserId = Guid.NewGuid();
        private static readonly JalrotorRsa UserRsa = new JalrotorRsa();

        private static JalrotorDataRight RightFor(Guid legitimateId, byte[] publicKey, byte[] clear, Guid? sealId = null)
        {
            return new JalrotorDataRight { LegitimateId = legitimateId, RightKey = JalrotorEncryption.EncryptWithPublicKey(publicKey, clear), SealId = sealId };
        }

        [Fact]
        public void DataRightForTheUserKeyIsDecryptedAndAWrongKeyIsRefused()
        {
            var right = RightFor(UserId, UserRsa.PublicKey, Secret);

            Assert.Equal(Secret, new UserKey(UserId, UserRsa).DecryptDataRight(right));
            Assert.Null(new UserKey(UserId, new JalrotorRsa()).DecryptDataRight(right));
            Assert.Null(new UserKey(Guid.NewGuid(), UserRsa).DecryptDataRight(right));
        }

        [Fact]
        public void RoleKeysOpenTheRoleRightsOfTheList()
        {
            Guid roleId = Guid.NewGuid();
            var roleRsa = new JalrotorRsa();
            var userKey = new UserKey(UserId, UserRsa);
            userKey.AddRoleKeys(new List<JalrotorDataRight> { new JalrotorDataRight { DataId = roleId, RightKey = JalrotorEncryption.EncryptWithPublicKey(UserRsa.PublicKey, roleRsa.PrivateKey) } });

            Assert.Equal(Secret, userKey.DecryptDataRight(new List<JalrotorDataRight> { RightFor(roleId, roleRsa.PublicKey, Secret) }));
            // A sealed right is not opened directly, even when it is addressed to a held key.
            Assert.Null(userKey.DecryptDataRight(new List<JalrotorDataRight> { RightFor(roleId, roleRsa.PublicKey, Secret, Guid.NewGuid()) }));
        }

        [Fact]
        public void SealedRightOpensOnlyThroughAReleaseForTheCurrentUser()
        {
            var sealRsa = new JalrotorRsa();
            var release = new JalrotorSealKeyRelease { LegitimateId = UserId, LegitimateSealKey = JalrotorEncryption.EncryptWithPublicKey(UserRsa.PublicKey, sealRsa.PrivateKey) };
            var seal = new JalrotorSeal { Id = Guid.NewGuid(), Keys = new List<JalrotorSealKey> { new JalrotorSealKey { LegitimateId = UserId, KeyReleases = new List<JalrotorSealKeyRelease> { release } } } };
            var rights = new List<JalrotorDataRight> { RightFor(UserId, sealRsa.PublicKey, Secret, seal.Id) };
            var userKey = new UserKey(UserId, UserRsa);

            Assert.Equal(Secret, userKey.DecryptDataRightWithSealKeyRelease(rights, seal, UserId));
            Assert.Null(userKey.DecryptDataRightWithSealKeyRelease(rights, seal, Guid.NewGuid()));
        }

        [Fact]
        public void SealedRightOpensThroughTheUsersReleaseOnALaterSealKey()
        {
            Guid roleId = Guid.NewGuid();
            var roleRsa = new JalrotorRsa();
            var sealRsa = new JalrotorRsa();
            var userKey = new UserKey(UserId, UserRsa);
            userKey.AddKey(roleId, roleRsa);
            // The first seal key is released only to a role the user holds; the second to the user.
            var roleRelease = new JalrotorSealKeyRelease { LegitimateId = roleId, LegitimateSealKey = JalrotorEncryption.EncryptWithPublicKey(roleRsa.PublicKey, sealRsa.PrivateKey) };
            var userRelease = new JalrotorSealKeyRelease { LegitimateId = UserId, LegitimateSealKey = JalrotorEncryption.EncryptWithPublicKey(UserRsa.PublicKey, sealRsa.PrivateKey) };
            var seal = new JalrotorSeal
            {
                Id = Guid.NewGuid(),
                Keys = new List<JalrotorSealKey>
                {
                    new JalrotorSealKey { LegitimateId = roleId, KeyReleases = new List<JalrotorSealKeyRelease> { roleRelease } },
                    new JalrotorSealKey { LegitimateId = UserId, KeyReleases = new List<JalrotorSealKeyRelease> { userRelease } }
                }
            };
            var rights = new List<JalrotorDataRight> { RightFor(UserId, sealRsa.PublicKey, Secret, seal.Id) };

            Assert.Equal(Secret, userKey.DecryptDataRightWithSealKeyRelease(rights, seal, UserId));
        }

        [Fact]
        public void DataContractRoundTripKeepsTheKeys()
        {
            var serializer = new DataContractSerializer(typeof(UserKey));
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, new UserKey(UserId, UserRsa));
            stream.Position = 0;

            var restored = (UserKey)serializer.ReadObject(stream);
            Assert.Equal(UserId, Assert.Single(restored.Keys).Id);
            Assert.Equal(Secret, restored.DecryptDataRight(RightFor(UserId, UserRsa.PublicKey, Secret)));
        }
    }
}
