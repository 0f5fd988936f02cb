using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using JalrotorExceptionLib;
using PsrClientLibResourceLib;
using PsrKeyLib;
using QuaveVia.PsrService;
using TorsaRo;
using TorsaRo.RSA;
using Xunit;

namespace Security.Tests.PsrKeyLib
{
    public class PsrKeyHelperTests
    {
        private static readonly byte[] Password = Encoding.UTF8.GetBytes("Passwort 123");
        private static readonly byte[] Secret = Encoding.UTF8.GetBytes("container key");
        private static readonly JalrotorRsa UserRsa = new JalrotorRsa();
        private static readonly JalrotorOrganisationUnitUser User = new JalrotorOrganisationUnitUser { Id = Guid.NewGuid() };

        private static PsrKeyHelper HelperWithStoredKey()
        {
            return new PsrKeyHelper { CurrentUserRightKey = JalrotorEncryption.EncryptWithPassword(Password, UserRsa.PrivateKey) };
        }

        [Fact]
        public void UserHashIsPbkdf2OfPasswordAndSalt()
        {
            var salt = Encoding.UTF8.GetBytes("salt of the user");
            var helper = new PsrKeyHelper();
            helper.InitializeUserHashForE2EUser(Password, salt);

            Assert.Equal(new Rfc2898DeriveBytes(Password, salt, 100000).GetBytes(32), helper.GetUserHash());
        }

        [Fact]
        public void PasswordOpensThePrivateKeyAndRoleKeysAreLoadedOnce()
        {
            Guid roleId = Guid.NewGuid();
            var roleRsa = new JalrotorRsa();
            var roleRights = new List<JalrotorDataRight> { new JalrotorDataRight { DataId = roleId, RightKey = JalrotorEncryption.EncryptWithPublicKey(UserRsa.PublicKey, roleRsa.PrivateKey) } };
            var helper = HelperWithStoredKey();
            helper.InitializeCurrentUserKeys(Password, User, roleRights);
            helper.SetRoleKeys(roleRights);

            var userKey = helper.GetUserKey();
            Assert.Equal(2, userKey.Keys.Count);
            Assert.Equal(Secret, userKey.DecryptDataRight(new JalrotorDataRight { LegitimateId = User.Id, RightKey = JalrotorEncryption.EncryptWithPublicKey(UserRsa.PublicKey, Secret) }));
            Assert.Equal(Secret, userKey.DecryptDataRight(new JalrotorDataRight { LegitimateId = roleId, RightKey = JalrotorEncryption.EncryptWithPublicKey(roleRsa.PublicKey, Secret) }));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var helper = HelperWithStoredKey();
            // About one stored key in 256 unpads under a wrong password by chance (its key import fails then): take one that doesn't.
            while (JalrotorEncryption.DecryptWithPassword(Encoding.UTF8.GetBytes("falsch"), helper.CurrentUserRightKey) != null)
            {
                helper = HelperWithStoredKey();
            }

            Assert.Equal(ConnectionResource.WrongLoginData, Assert.Throws<LoginException>(() => helper.InitializeCurrentUserKeys(Encoding.UTF8.GetBytes("falsch"), User, null)).Message);
            Assert.Equal(ConnectionResource.WrongLoginData, Assert.Throws<LoginException>(() => helper.InitializeUserHashSigned(Encoding.UTF8.GetBytes("falsch"))).Message);
            Assert.Null(helper.CurrentUserKey);
        }

        [Fact]
        public void HashIsSignedWithTheUserKeyUnlessAServerKeyIsSet()
        {
            var hash = Encoding.UTF8.GetBytes("user hash");
            var helper = HelperWithStoredKey();
            helper.InitializeUserHash(hash);
            helper.InitializeUserHashSigned(Password);

            Assert.True(new JalrotorRsa { PublicKey = UserRsa.PublicKey }.VerifySignData(hash, helper.GetUserHashSigned()));
            Assert.False(new JalrotorRsa().VerifySignData(hash, helper.GetUserHashSigned()));

            helper.InitializeServerPublicKey(new JalrotorRsa().PublicKey);
            helper.InitializeUserHashSigned(Password);
            Assert.Equal(hash, helper.GetUserHashSigned());
        }
    }
}
