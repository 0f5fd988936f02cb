using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    /// <summary>
    /// Asks for the directory password; like its credential it uses the PasswordHash auth type.
    /// </summary>
    public class AdPasswordCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.PasswordHash;
        public override string Name { get; set; } = "Active Directory";
    }
}
