/*
 * Represents the yubico credential. Its config constructor takes over only the configuration's
 * user field collection; no other data is copied.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class YubicoOneTimePasswordCredential : AuthCredential
    {
        public YubicoOneTimePasswordCredential() : base(null)
        {
        }

        public YubicoOneTimePasswordCredential(YubicoOneTimePasswordConfiguration config) : base(config)
        {
        }

        public override AuthTypes AuthType => AuthTypes.yubico;
    }
}
