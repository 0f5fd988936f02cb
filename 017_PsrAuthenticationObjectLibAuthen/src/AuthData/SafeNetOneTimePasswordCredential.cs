/*
 * Represents the Snl credential. Its config constructor takes over only the configuration's user
 * field collection, since the configuration defines no other members.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class SafeNetOneTimePasswordCredential : AuthCredential
    {
        public SafeNetOneTimePasswordCredential() : base(null)
        {
        }

        public SafeNetOneTimePasswordCredential(SafeNetOneTimePasswordConfiguration config) : base(config)
        {
        }

        public override AuthTypes AuthType => AuthTypes.Snl;
    }
}
