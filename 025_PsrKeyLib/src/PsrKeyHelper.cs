/*
 * Holds one user's session key material: the RSA user key with its role keys, the login hash and
 * its signed form, and an optional server public key. The user key comes from one of three places:
 * a password-decrypted CurrentUserRightKey, a private key passed in directly, or stored credential
 * data. Every InitializeCurrentUserKeys overload and InitializeFromCredentialData sets a
 * manual-reset event, and WaitForCurrentUserKeys blocks on that event until a key exists. When no
 * server public key is known, the hash is signed with the user's RSA key; otherwise the unsigned
 * hash is stored in the signed field.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TorsaRo;
using TorsaRo.PBKDF2;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using PsrClientLib;
using PsrClientLibResourceLib;
using QuaveVia.PsrService;

namespace PsrKeyLib
{
    public class PsrKeyHelper
    {
        /// <summary>
        /// PBKDF2 iteration count for InitializeUserHashForE2EUser; changing it changes the hash
        /// derived from the same password and salt.
        /// </summary>
        public const int UserPasswordEncryptionIterations = 100000;
        private byte[] _userHashSigned;
        private byte[] _userHash;
        private byte[] _serverPublicKey;
        /// <summary>
        /// Starts unset and is never reset in this class, so once any key initializer has run,
        /// every later wait returns at once.
        /// </summary>
        private readonly ManualResetEvent _userKeysInitialized = new ManualResetEvent(false);

        public UserKey CurrentUserKey { get; private set; }
        /// <summary>
        /// Password-encrypted private key blob; it must be assigned before either password-based
        /// method is called, or they throw.
        /// </summary>
        public byte[] CurrentUserRightKey { get; set; }

        public PsrKeyHelper()
        {

        }

        /// <summary>
        /// Signs whatever _userHash holds at call time, so the hash must be initialized first. The
        /// decrypted key is used only to sign; CurrentUserKey is left unchanged.
        /// </summary>
        public void InitializeUserHashSigned(byte[] userPassword)
        {
            if (CurrentUserRightKey == null)
                throw new ArgumentNullException(nameof(CurrentUserRightKey) + " must not be null");
            var userPrivateKey = JalrotorEncryption.DecryptWithPassword(userPassword, CurrentUserRightKey);
            if (userPrivateKey == null)
            {
                throw new LoginException(string.Format(ConnectionResource.WrongLoginData, string.Empty));
            }
            var userRsa = ReadUserKey(userPrivateKey);
            // With no server public key the hash is signed. With one, both fields hold the same
            // bytes.
            if (_serverPublicKey == null)
            {
                _userHashSigned = userRsa.SignData(_userHash);
            }
            else
            {
                _userHashSigned = _userHash;
            }
        }

        /// <summary>
        /// Reads the user's private key from the bytes that the password decrypted. A wrong
        /// password mostly fails the unpadding (null), but now and then unpads by chance into
        /// bytes that are no key: both end as a wrong password.
        /// </summary>
        public static JalrotorRsa ReadUserKey(byte[] userPrivateKey)
        {
            try
            {
                return new JalrotorRsa { PrivateKey = userPrivateKey };
            }
            catch (Exception)
            {
                throw new LoginException(string.Format(ConnectionResource.WrongLoginData, string.Empty));
            }
        }

        /// <summary>
        /// Takes an already decrypted private key. It hands the dictionary to SetRoleKeys without
        /// the null or empty check that the list overloads make.
        /// </summary>
        public void InitializeCurrentUserKeys(Guid userId, byte[] userKey, Dictionary<Guid, byte[]> encryptedRoleRightKeys)
        {
            var userRsa = new JalrotorRsa { PrivateKey = userKey };
            CurrentUserKey = new UserKey(userId, userRsa);
            SetRoleKeys(encryptedRoleRightKeys);
            _userKeysInitialized.Set();
        }

        public void InitializeCurrentUserKeys(byte[] userPassword, JalrotorOrganisationUnitUser user, List<JalrotorDataRight> currentUserRoleDataRights)
        {
            if(CurrentUserRightKey == null)
                throw new ArgumentNullException(nameof(CurrentUserRightKey) +" must not be null");
            // A null result from decryption is treated as a wrong password.
            var userPrivateKey = JalrotorEncryption.DecryptWithPassword(userPassword, CurrentUserRightKey);
            if (userPrivateKey == null)
            {
                throw new LoginException(string.Format(ConnectionResource.WrongLoginData, string.Empty));
            }
            var userRsa = ReadUserKey(userPrivateKey);
            CurrentUserKey = new UserKey(user, userRsa);
            // Role keys are replaced only when the list has entries; a null or empty list leaves
            // the new UserKey's role keys as its constructor made them.
            if (currentUserRoleDataRights != null && currentUserRoleDataRights.Count > 0)
            {
                SetRoleKeys(currentUserRoleDataRights);
            }
            _userKeysInitialized.Set();
        }

        public void InitializeCurrentUserKeys(JalrotorOrganisationUnitUser user, byte[] privateKey,
            List<JalrotorDataRight> currentUserRoleDataRights)
        {
            var userRsa = new JalrotorRsa { PrivateKey = privateKey };
            CurrentUserKey = new UserKey(user, userRsa);
            if (currentUserRoleDataRights != null && currentUserRoleDataRights.Count > 0)
            {
                SetRoleKeys(currentUserRoleDataRights);
            }
            _userKeysInitialized.Set();
        }
        
        /// <summary>
        /// Waits with no timeout, so it blocks indefinitely if no initializer is ever called.
        /// </summary>
        public void WaitForCurrentUserKeys()
        {
            _userKeysInitialized.WaitOne();
        }

        public void UpdateUserHash(byte[] newHash)
        {
            _userHash = newHash;
            // Signing here uses CurrentUserKey, so that key must already be set when no server
            // public key is known.
            if (_serverPublicKey == null)
            {
                _userHashSigned = CurrentUserKey.GetRsa().SignData(_userHash);
            }
            else
            {
                _userHashSigned = _userHash;
            }
        }

        /// <summary>
        /// Restores a complete state as given, with no decryption or signing, and releases waiting
        /// threads.
        /// </summary>
        public void InitializeFromCredentialData(byte[] userHash, byte[] userHashSigned, byte[] serverPublicKey, UserKey userKeys)
        {
            _userHash = userHash;
            _userHashSigned = userHashSigned;
            _serverPublicKey = serverPublicKey;
            CurrentUserKey = userKeys;
            _userKeysInitialized.Set();
        }
        
        /// <summary>
        /// Sets the same fields as InitializeFromCredentialData but neither CurrentUserKey nor the
        /// event, so threads waiting for keys stay blocked.
        /// </summary>
        public void SetAutologonData(byte[] userHash, byte[] userHashSigned, byte[] serverPublicKey)
        {
            _userHash = userHash;
            _userHashSigned = userHashSigned;
            _serverPublicKey = serverPublicKey;
        }

        public byte[] GetUserHash()
        {
            return _userHash;
        }

        public byte[] GetUserHashSigned()
        {
            return _userHashSigned;
        }

        public byte[] GetServerPublicKey()
        {
            return _serverPublicKey;
        }

        /// <summary>
        /// Returns the hash only in server-public-key mode, where it is not signed; otherwise null.
        /// </summary>
        public byte[] GetActiveDirectoryAuth()
        {
            if (_serverPublicKey == null)
                return null;
            return _userHash;
        }

        public void InitializeServerPublicKey(byte[] serverPublicKey)
        {
            _serverPublicKey = serverPublicKey;
        }

        public void InitializeUserHashForAdUserWithPlainAdPassword(byte[] password, byte[] adProfilePublicKey)
        {
            // The profile key wins; the server key is used only when adProfilePublicKey is null.
            var publicKey = adProfilePublicKey ?? _serverPublicKey;
            var encryptedPassword = JalrotorEncryption.EncryptWithPublicKey(publicKey, password);
            InitializeUserHashForAdUserWithEncryptedAdPassword(encryptedPassword);
        }

        public void InitializeUserHashForAdUserWithEncryptedAdPassword(byte[] encryptedPassword)
        {
            // The ciphertext itself becomes the user hash.
            _userHash = encryptedPassword;
        }

        public void InitializeUserHashForE2EUser(byte[] password, byte[] salt)
        {
            // Derives a 32-byte key; the same password and salt always give the same hash.
            var result = new JalrotorPbkdf2(password, salt, UserPasswordEncryptionIterations, 32);
            _userHash = result.Key;
        }

        public void InitializeUserHash(byte[] userHash)
        {
            _userHash = userHash;
        }

        public void SetRoleKeys(List<JalrotorDataRight> currentUserRoleDataRights)
        {
            // Clearing first keeps role keys from an earlier initialization from remaining beside
            // the new ones.
            CurrentUserKey.ClearRoleKeys();
            CurrentUserKey.AddRoleKeys(currentUserRoleDataRights);
        }
        
        public void SetRoleKeys(Dictionary<Guid, byte[]> encryptedRoleRightKeys)
        {
            CurrentUserKey.ClearRoleKeys();
            CurrentUserKey.AddRoleKeys(encryptedRoleRightKeys);
        }


        #region Accessors 

        /// <summary>
        /// Unlike reading CurrentUserKey directly, this throws a coded exception instead of
        /// returning null while keys are unset.
        /// </summary>
        public UserKey GetUserKey()
        {
            if (CurrentUserKey == null)
                throw new JalrotorExceptionNull("CurrentUserKey is not initialized yet!", JalrotorExceptionCode.UserKeyMissing);
            return CurrentUserKey;
        }
        #endregion
    }
}
