/*
 * Represents the authenticator-app credential. It reports AuthTypes.Authenticator and starts with
 * an empty field collection.
 */
using MiriTra;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class AppCredential : AuthCredential
    {
        public AppCredential() : base(null)
        {
        }

        public override AuthTypes AuthType => AuthTypes.Authenticator;
    }
}
