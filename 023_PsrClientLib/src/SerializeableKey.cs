/*
 * Flat copy of a Key's id and private key bytes, with a parameterless constructor for serializers.
 */
using System;

namespace PsrClientLib
{
    public class SerializeableKey
    {
        public Guid Id { get; set; }
        public byte[] PrivateKey { get; set; }

        public SerializeableKey()
        {
        }

        public SerializeableKey(Key key)
        {
            Id = key.Id;
            PrivateKey = key.Rsa.PrivateKey;
        }
    }
}
