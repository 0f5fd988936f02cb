using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    /// <summary>
    /// Needs no extra data; the login is confirmed in the authenticator app.
    /// </summary>
    public class AppAuthCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.Authenticator;
        public override string Name { get; set; } = "Authenticator App";
    }
}
