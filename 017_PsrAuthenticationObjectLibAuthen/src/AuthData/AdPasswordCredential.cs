/*
 * Represents a credential that reports AuthTypes.PasswordHash, the same value as
 * PasswordHashCredential, so AuthType alone cannot tell these two apart.
 */
using MiriTra;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class AdPasswordCredential : AuthCredential
    {
        public override AuthTypes AuthType => AuthTypes.PasswordHash;
        public AdPasswordCredential() : base(null)
        {
        }
    }
}
