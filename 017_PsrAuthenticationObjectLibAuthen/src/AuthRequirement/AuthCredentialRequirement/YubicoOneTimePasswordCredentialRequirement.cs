/*
 * Represents the requirement for a yubico credential. It reports AuthTypes.yubico and adds no
 * data.
 */
using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class YubicoOneTimePasswordCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.yubico;

        public override string Name { get; set; } = "Yubico OTP";
    }
}
