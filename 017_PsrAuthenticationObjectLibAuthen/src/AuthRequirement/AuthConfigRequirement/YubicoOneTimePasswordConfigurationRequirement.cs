/*
 * Represents the requirement that answers Yubico setup, displayed as "Yubico OTP".
 */
namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class YubicoOneTimePasswordConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "Yubico OTP";
    }
}
