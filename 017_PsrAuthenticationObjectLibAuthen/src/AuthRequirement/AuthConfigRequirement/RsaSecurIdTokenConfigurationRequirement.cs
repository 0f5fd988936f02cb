/*
 * Represents the requirement that answers RsaSecurIdTokenConfiguration, displayed as "RSA
 * SecurID".
 */
namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class RsaSecurIdTokenConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "RSA SecurID";
    }
}
