/*
 * Represents the requirement for an Snl credential. It reports AuthTypes.Snl and adds no data.
 */
using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class SafeNetOneTimePasswordCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.Snl;
        public override string Name { get; set; } = "SafeNet OTP";
    }
}
