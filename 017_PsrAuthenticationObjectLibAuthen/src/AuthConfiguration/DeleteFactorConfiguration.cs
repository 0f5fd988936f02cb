/*
 * Represents the request for removing a factor. It reports AuthTypes.LoginTokenDelete and names
 * DeleteFactorConfigurationRequirement as its requirement type, adding no members of its own.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class DeleteFactorConfiguration : AuthenticationConfiguration
    {
        public override AuthTypes AuthType => AuthTypes.LoginTokenDelete;

        public override Type GetConfigurationRequirementType()
        {
            return typeof(DeleteFactorConfigurationRequirement);
        }
    }
}
