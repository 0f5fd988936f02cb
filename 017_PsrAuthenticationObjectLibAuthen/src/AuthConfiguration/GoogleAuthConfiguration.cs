/*
 * Represents the setup request for the Ga factor, carrying a raw secret and a user identity. It
 * names GoogleAuthConfigurationRequirement as its requirement type.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class GoogleAuthConfiguration : AuthenticationConfiguration
    {

        /// <summary>
        /// GoogleAuthConfigurationRequirement declares Secret and UserIdentity with matching names
        /// and types, so values can be moved between the two directly.
        /// </summary>
        [DataMember]
        public byte[] Secret { get; set; }

        [DataMember]
        public string UserIdentity { get; set; }

        public override AuthTypes AuthType => AuthTypes.Ga;

        public override Type GetConfigurationRequirementType()
        {
            return typeof(GoogleAuthConfigurationRequirement);
        }
    }
}
