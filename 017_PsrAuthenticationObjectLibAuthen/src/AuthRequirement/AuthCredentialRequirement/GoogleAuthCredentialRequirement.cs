/*
 * Represents the requirement for a Ga credential. It reports AuthTypes.Ga and adds no data.
 */
using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class GoogleAuthCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.Ga;
        public override string Name { get; set; } = "Google Authenticator";
    }
}
