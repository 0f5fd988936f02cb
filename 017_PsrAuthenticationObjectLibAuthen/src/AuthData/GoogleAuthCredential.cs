/*
 * Represents the Ga credential. Building it from a GoogleAuthConfiguration takes over only that
 * configuration's user fields, not its Secret or UserIdentity.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class GoogleAuthCredential : AuthCredential
    {
        public GoogleAuthCredential() : base(null)
        {
        }

        public GoogleAuthCredential(GoogleAuthConfiguration config) : base(config)
        {
        }

        public override AuthTypes AuthType => AuthTypes.Ga;
    }
}
