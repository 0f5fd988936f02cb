/*
 * Converts a UserKey to and from a list of SerializeableKey entries. The constructor copies each
 * key's id and private key bytes in order, and ToUserKey rebuilds Key objects around new
 * JalrotorRsa objects from those bytes, so Keys[0] stays first.
 */
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLib
{
    public class SerializeableUserKeys
    {
        public List<SerializeableKey> Keys { get; set; }

        public SerializeableUserKeys()
        {
        }

        public SerializeableUserKeys(UserKey userKey)
        {
            Keys = userKey.Keys.Select(x => new SerializeableKey(x)).ToList();
        }

        public UserKey ToUserKey()
        {
            return new UserKey
            {
                Keys = Keys.Select(x => new Key
                {
                    Id = x.Id,
                    Rsa = new TorsaRo.RSA.JalrotorRsa
                    {
                        PrivateKey = x.PrivateKey
                    }
                }).ToList()
            };
        }
    }
}
