/*
 * Holds a user's id-tagged key pairs and uses them to unwrap data-right and seal keys. The
 * constructors make the user's own key the first entry. AddRoleKeys opens role keys with Keys[0]
 * and appends them under each right's DataId, and ClearRoleKeys trims everything after index 0.
 * Each Decrypt method finds the entry whose Id equals the item's LegitimateId. It returns null
 * when nothing matches or JalrotorEncryption.DecryptWithPrivateKey throws.
 */
using TorsaRo;
using TorsaRo.RSA;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace PsrClientLib
{
    [DataContract]
    public class UserKey
    {
        /// <summary>
        /// Leaves Keys null until something sets it, such as a serializer or ToUserKey's
        /// initializer.
        /// </summary>
        public UserKey()
        {
        }

        /// <summary>
        /// Starts Keys with exactly one entry, which becomes Keys[0]; the Guid overload below
        /// builds the same layout from a bare id.
        /// </summary>
        public UserKey(JalrotorOrganisationUnitUser user, JalrotorRsa userRsa)
        {
            Keys = new List<Key>();
            var newKey = new Key
            {
                Id = user.Id,
                Rsa = userRsa
            };
            Keys.Add(newKey);
        }

        public UserKey(Guid userId, JalrotorRsa userRsa)
        {
            Keys = new List<Key>();
            var newKey = new Key
            {
                Id = userId,
                Rsa = userRsa
            };
            Keys.Add(newKey);
        }

        [DataMember] public List<Key> Keys { get; set; }

        /// <summary>
        /// Returns the first entry's key pair, or null when Keys is null or empty.
        /// </summary>
        public JalrotorRsa GetRsa()
        {
            if (Keys == null)
                return null;
            if (Keys.Count <= 0)
                return null;

            return Keys[0].Rsa;
        }

        /// <summary>
        /// The Select is lazy, so only the first entry with a matching Id is decrypted, and no
        /// match yields null. Unlike the list overload, SealId is not checked.
        /// </summary>
        public byte[] DecryptDataRight(JalrotorDataRight right)
        {
            if (right?.RightKey == null)
                return null;

            try
            {
                return Keys.Where(key => key.Id == right.LegitimateId).Select(key => JalrotorEncryption.DecryptWithPrivateKey(key.Rsa, right.RightKey)).FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the first right that has a key, has no SealId and names one of our entries. Rights
        /// tied to a seal are matched by SealId in DecryptDataRightWithSealKeyRelease.
        /// </summary>
        public byte[] DecryptDataRight(List<JalrotorDataRight> rights)
        {
            if (rights == null)
                return null;

            JalrotorDataRight firstRight = rights.Where(r => r.RightKey != null && !r.SealId.HasValue && Keys.Any(l => l.Id == r.LegitimateId))
                .FirstOrDefault();

            if (firstRight == null)
                return null;

            Key key = Keys.FirstOrDefault(k => k.Id == firstRight.LegitimateId);
            if (key == null)
                return null;

            try
            {
                return JalrotorEncryption.DecryptWithPrivateKey(key.Rsa, firstRight.RightKey);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Single-key counterpart of DecryptSealKeys: one lookup, null when sealKey is null,
        /// unmatched, or decryption throws.
        /// </summary>
        public byte[] DecryptSealKey(JalrotorSealKey sealKey)
        {
            if (sealKey == null)
                return null;

            Key key = Keys.FirstOrDefault(k => k.Id == sealKey.LegitimateId);
            if (key == null)
                return null;

            try
            {
                return JalrotorEncryption.DecryptWithPrivateKey(key.Rsa, sealKey.SealKey);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Tries the seal keys in order and returns the first non-null result, skipping keys we
        /// hold no entry for and writing failures to the console. Example: seal keys for ids A and
        /// B, and only B is held; A is skipped and B's result is returned.
        /// </summary>
        public byte[] DecryptSealKeys(JalrotorSeal seal)
        {
            if (seal?.Keys == null)
                return null;

            byte[] sealKey = null;
            foreach (var sealkey in seal.Keys)
            {
                var key = Keys.FirstOrDefault(k => k.Id == sealkey.LegitimateId);

                if (key != null)
                {
                    try
                    {
                        sealKey = JalrotorEncryption.DecryptWithPrivateKey(key.Rsa, sealkey.SealKey);
                        if (sealKey != null)
                            return sealKey;
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }

            return sealKey;
        }

        /// <summary>
        /// Two-stage unwrap. Our entry opens the release's LegitimateSealKey, and that result is
        /// passed as the key argument for opening the right's RightKey. The right must carry this
        /// seal's Id.
        /// </summary>
        public byte[] DecryptDataRightWithSealKeyRelease(List<JalrotorDataRight> rights, JalrotorSeal seal, Guid currentUserId)
        {
            if (rights == null || seal == null)
                return null;

            // Picks the first seal key with a release for currentUserId; a release only for a
            // role we hold is not used.
            JalrotorSealKey key = seal.Keys.FirstOrDefault(k => k.KeyReleases.Any(r => r.LegitimateSealKey != null && r.LegitimateId == currentUserId));
            // Repeats the same predicate on the chosen seal key to get the release itself; it is
            // null when no seal key qualified.
            JalrotorSealKeyRelease release = key?.KeyReleases?.FirstOrDefault(r => r.LegitimateSealKey != null && r.LegitimateId == currentUserId);

            if (release == null)
                return null;

            // Because the release is for currentUserId, this requires an entry keyed by the
            // current user's id.
            Key ownKey = Keys.FirstOrDefault(l => l.Id == release.LegitimateId);

            if (ownKey == null)
                return null;

            JalrotorDataRight right = rights.FirstOrDefault(r => r.RightKey != null && r.SealId == seal.Id && Keys.Any(l => l.Id == r.LegitimateId));

            if (right == null)
                return null;

            try
            {
                return JalrotorEncryption.DecryptWithPrivateKey(JalrotorEncryption.DecryptWithPrivateKey(ownKey.Rsa, release.LegitimateSealKey), right.RightKey);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An id already present is ignored, so repeated calls keep the first key pair for that id.
        /// </summary>
        public void AddKey(Guid dataId, JalrotorRsa rsa)
        {
            if (Keys.Any(k => k.Id == dataId))
                return;

            Key key = new Key
            {
                Id = dataId,
                Rsa = rsa
            };
            Keys.Add(key);
        }

        /// <summary>
        /// Each role right's RightKey is opened with Keys[0], and the result becomes the private
        /// key of a new entry under the right's DataId. Failures are traced and skipped. Calling
        /// this twice appends the entries again.
        /// </summary>
        public void AddRoleKeys(List<JalrotorDataRight> currentUserRoleDataRights)
        {
            if (Keys == null || Keys.Count <= 0)
            {
                return;
            }

            // Read once before the loop, so entries appended during the loop are never used to
            // open later rights.
            JalrotorRsa keyToAddToRsa = Keys[0].Rsa;

            foreach (JalrotorDataRight r in currentUserRoleDataRights.Where(r => r.RightKey != null))
            {
                try
                {
                    JalrotorRsa newRsa = new JalrotorRsa
                    {
                        PrivateKey = JalrotorEncryption.DecryptWithPrivateKey(keyToAddToRsa, r.RightKey)
                    };
                    Key newKey = new Key
                    {
                        Id = r.DataId,
                        Rsa = newRsa
                    };
                    Keys.Add(newKey);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        /// Same as the list overload, with each dictionary key as the DataId and each value as the
        /// encrypted private key.
        /// </summary>
        public void AddRoleKeys(Dictionary<Guid, byte[]> encryptedRoleRightKeys)
        {
            if (Keys == null || Keys.Count <= 0)
            {
                return;
            }
            JalrotorRsa keyToAddToRsa = Keys[0].Rsa;

            foreach (var encryptedRoleRightKeyPair in encryptedRoleRightKeys)
            {
                try
                {
                    Guid dataId = encryptedRoleRightKeyPair.Key;
                    byte[] encryptedRightKey = encryptedRoleRightKeyPair.Value;
                    JalrotorRsa newRsa = new JalrotorRsa
                    {
                        PrivateKey = JalrotorEncryption.DecryptWithPrivateKey(keyToAddToRsa, encryptedRightKey)
                    };
                    Key newKey = new Key
                    {
                        Id = dataId,
                        Rsa = newRsa
                    };
                    Keys.Add(newKey);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        /// Keeps only Keys[0]. Example: with 4 entries, RemoveRange(1, 3) drops indices 1 to 3.
        /// Entries added by AddKey are removed too.
        /// </summary>
        public void ClearRoleKeys()
        {
            if (Keys.Count <= 1)
            {
                return;
            }

            Keys.RemoveRange(1, Keys.Count - 1);
        }
    }

    /// <summary>
    /// Rsa is not a data member, so only Id and the private key bytes travel through the contract.
    /// Deserialisation rebuilds Rsa through the setter.
    /// </summary>
    [DataContract]
    public class Key
    {
        [DataMember] public Guid Id { get; set; }

        public JalrotorRsa Rsa { get; set; }

        /// <summary>
        /// Carries the key pair through the data contract as its private key bytes, as SerializeableKey does.
        /// </summary>
        [DataMember] private byte[] PrivateKey
        {
            get => Rsa.PrivateKey;
            set => Rsa = new JalrotorRsa { PrivateKey = value };
        }
    }
}
