/*
 * Represents the setup request for the authenticator-app factor. It reports
 * AuthTypes.Authenticator and names AppAuthConfigurationRequirement as its requirement type,
 * adding no members beyond the base name and field collection.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class AppAuthConfiguration : AuthenticationConfiguration
    {
        public override AuthTypes AuthType => AuthTypes.Authenticator;

        public override Type GetConfigurationRequirementType()
        {
            return typeof(AppAuthConfigurationRequirement);
        }
    }
}
