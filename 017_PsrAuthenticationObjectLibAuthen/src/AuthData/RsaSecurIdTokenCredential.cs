/*
 * Represents the Rsa credential. Its config constructor takes over only the configuration's user
 * field collection; no other data is copied.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class RsaSecurIdTokenCredential : AuthCredential
    {
        public RsaSecurIdTokenCredential() : base(null)
        {
        }

        public RsaSecurIdTokenCredential(RsaSecurIdTokenConfiguration config) : base(config)
        {
        }

        public override AuthTypes AuthType => AuthTypes.Rsa;
    }
}
