/*
 * Represents the requirement that answers AppAuthConfiguration, displayed under the default name
 * "Authenticator App".
 */
namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class AppAuthConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "Authenticator App";
    }
}
