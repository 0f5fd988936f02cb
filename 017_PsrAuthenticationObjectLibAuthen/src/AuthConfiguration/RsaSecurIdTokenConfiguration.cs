/*
 * Represents the setup request for the Rsa factor. It reports AuthTypes.Rsa and names
 * RsaSecurIdTokenConfigurationRequirement as its requirement type, adding no members of its own.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class RsaSecurIdTokenConfiguration : AuthenticationConfiguration
    {
        public override AuthTypes AuthType => AuthTypes.Rsa;

        public override Type GetConfigurationRequirementType()
        {
            return typeof(RsaSecurIdTokenConfigurationRequirement);
        }
    }
}
