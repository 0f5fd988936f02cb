/*
 * Represents the requirement that answers DeleteFactorConfiguration, with the display name
 * "DeleteFactor".
 */
namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class DeleteFactorConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "DeleteFactor";
    }
}
