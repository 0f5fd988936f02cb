/*
 * Represents the requirement that answers SafeNetOneTimePasswordConfiguration, displayed as
 * "SafeNet OTP".
 */
namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class SafeNetOneTimePasswordConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "SafeNet OTP";
    }
}
