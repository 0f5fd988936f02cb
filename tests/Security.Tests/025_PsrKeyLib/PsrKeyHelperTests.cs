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
            var wrong = Encoding.UTF8.GetBytes("falsch");
            var message = string.Format(ConnectionResource.WrongLoginData, string.Empty);
            var helper = HelperWithStoredKey();
            Assert.Equal(message, Assert.Throws<LoginException>(() => helper.InitializeCurrentUserKeys(wrong, User, null)).Message);
            Assert.Equal(message, Assert.Throws<LoginException>(() => helper.InitializeUserHashSigned(wrong)).Message);
            Assert.Null(helper.CurrentUserKey);

            // Now and then a wrong password unpads by chance, into bytes that are no key.
            helper.CurrentUserRightKey = JalrotorEncryption.EncryptWithPassword(wrong, Secret);
            Assert.Equal(message, Assert.Throws<LoginException>(() => helper.InitializeCurrentUserKeys(wrong, User, null)).Message);
            Assert.Equal(message, Assert.Throws<LoginException>(() => helper.InitializeUserHashSigned(wrong)).Message);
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
