/*
 * Configuration for the YubicoOTP type; it adds no data members of its own and only binds that
 * type to its requirement class.
 */
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using MiriTra;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class YubicoOneTimePasswordConfiguration : AuthenticationConfiguration
    {
        public override AuthTypes AuthType => AuthTypes.YubicoOTP;

        /// <summary>
        /// Gives back a Type, not an instance, of the matching requirement class.
        /// </summary>
        public override Type GetConfigurationRequirementType()
        {
            return typeof(YubicoOneTimePasswordConfigurationRequirement);
        }
    }
}
