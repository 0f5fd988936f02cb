/*
 * Holds a list of id and RSA key pairs, where the first entry is used as the user's own key and
 * later entries as role keys. AddRoleKeys decrypts each role's private key that appears in a
 * readable data right for the user, and appends it. DecryptDataRight picks the key whose id
 * matches the right's LegitimateId and decrypts the right's RightKey, giving null on any failure.
 * ToByteArray and FromByteArray turn the list into a UTF-8 string of Base64 fields joined by '|'
 * and back, and only each key's id and private key are carried across.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorsaRo;
using TorsaRo.RSA;
using PelreTec.Structure;

namespace ElnoTra {
    public class OmUserKey {
        public class Key {
            public Guid Id { get; set; }
            public JalrotorRsa Rsa { get; set; }
        }

        public List<Key> Keys { get; set; }

        public OmUserKey(OmOrganisationUnitUser user, JalrotorRsa userRsa) {
            Keys = new List<Key>();
            var key = new Key {
                Id = user.Id,
                Rsa = userRsa
            };
            Keys.Add(key);
        }

        public OmUserKey(IEnumerable<KeyValuePair<Guid, JalrotorRsa>> keys) {
            Keys = new List<Key>();
            Keys.AddRange(keys.Select(kv => new Key {
                Id = kv.Key, 
                Rsa = kv.Value
            }));
        }

        public void AddRoleKeys(IGenericDataRepository<OmRole> roleRepo, IGenericDataRepository<OmDataRight> datarightRepo) {
            if(Keys == null || Keys.Count <= 0) return; //No key available
            if(datarightRepo == null) return;

            // Keys[0] is taken as the user. Role keys are appended after it, so it stays first.
            var userId = Keys[0].Id;
            var userRsa = Keys[0].Rsa;

            // For each role, this looks up the data right on that role's id that gives the user
            // read access, and drops roles that have none. The query is lazy and runs in the loop
            // below.
            var roleRights = roleRepo.GetAll()
                .Select(role => datarightRepo.GetSingle(dr =>
                        dr.DataId == role.Id
                        && ((dr.Rights & OmRights.RightRead) == OmRights.RightRead)
                        && dr.LegitimateId == userId)
                )
                .Where(right => right != null);

            foreach(var right in roleRights) {
                // A right that fails to decrypt is printed and skipped, so the remaining roles are
                // still added.
                try {
                    var roleRsa = new JalrotorRsa();
                    roleRsa.PrivateKey = JalrotorEncryption.DecryptWithPrivateKey(userRsa, right.RightKey);
                    var key = new Key {
                        Id = right.DataId,
                        Rsa = roleRsa
                    };
                    Keys.Add(key);
                    Console.WriteLine(@"Key hinzugefügt: " + key.Id.ToString());
                } catch(Exception ex) {
                    Console.WriteLine(ex.Message);
                }
            }
        }


        public byte[] DecryptDataRight(OmDataRight right) {
            if(right == null || right.RightKey == null) {
                return null;
            }
            try {
                // Only the first key with a matching id is tried. An exception during decryption
                // returns null instead of trying further keys, and the result is also null when no
                // key matches.
                return Keys.Where(key => key.Id == right.LegitimateId)
                    .Select(key => JalrotorEncryption.DecryptWithPrivateKey(key.Rsa, right.RightKey))
                    .FirstOrDefault();
            } catch(Exception) {
                return null;
            }
        }

        public byte[] DecryptDataRight(List<OmDataRight> rights) {
            if(rights == null) {
                return null;
            }

            // Takes the first right in list order that has a RightKey and whose LegitimateId has a
            // key here. Later rights are not tried even if this one fails to decrypt.
            var firstRight = rights.FirstOrDefault(r => r.RightKey != null && Keys.Any(l => l.Id == r.LegitimateId));
            if(firstRight == null) {
                return null;
            }

            var key = Keys.FirstOrDefault(k => k.Id == firstRight.LegitimateId);
            if(key == null) {
                return null;
            }
            try {
                return JalrotorEncryption.DecryptWithPrivateKey(key.Rsa, firstRight.RightKey);
            } catch(Exception) {
                return null;
            }
        }

        public static OmUserKey FromByteArray(byte[] data) {
            if(data == null) {
                throw new ArgumentNullException(nameof(data));
            }
            // Base64 never contains '|', so splitting on it recovers the fields. For example, two
            // keys give id1|rsa1|id2|rsa2. Empty input splits into one empty field, so the
            // odd-count check rejects it. An invalid Base64 field throws from
            // Convert.FromBase64String.
            var parts = Encoding.UTF8.GetString(data)
                .Split('|')
                .Select(Convert.FromBase64String)
                .ToArray();
            if(!parts.Any()) {
                throw new ArgumentNullException(nameof(data));
            }
            if(parts.Length % 2 != 0) {
                throw new ArgumentNullException(nameof(data));
            }

            var keys = new List<KeyValuePair<Guid, JalrotorRsa>>();

            // The index moves twice per pass, once through ++i to read the key and once in the
            // loop header.
            for(var i = 0; i < parts.Length; i++) {
                var id = parts[i];
                var rsa = parts[++i];

                // The Guid constructor throws unless the id field decodes to exactly 16 bytes.
                keys.Add(new KeyValuePair<Guid, JalrotorRsa>(
                    new Guid(id),
                    new JalrotorRsa() {
                        PrivateKey = rsa
                    }
                ));
            }

            return new OmUserKey(keys);
        }

        /// <summary>
        /// Returns null when the list is null or empty or when no id matches. Otherwise it returns
        /// the first match.
        /// </summary>
        public JalrotorRsa GetRsaWithId(Guid id) {
            if(Keys == null) {
                return null;
            }
            if(Keys.Count <= 0) {
                return null;
            }
            var key = Keys.FirstOrDefault(k => k.Id == id);
            return key?.Rsa;
        }

        /// <summary>
        /// Fields are written in list order, alternating id and private key, so FromByteArray
        /// restores the same order with the user's key still first.
        /// </summary>
        public byte[] ToByteArray() {
            var parts = new List<byte[]>();
            foreach(var key in Keys) {
                parts.Add(key.Id.ToByteArray());
                parts.Add(key.Rsa.PrivateKey);
            }

            return Encoding.UTF8.GetBytes(string.Join("|", parts.Select(Convert.ToBase64String)));
        }
    }
}
