/*
 * Represents the FIDO2 setup request in its form without an attestation response. It carries the
 * credential creation options and a signature over them, reports AuthTypes.Fido2, and maps to
 * Fido2ConfigurationRequirement.
 */
using PsrAuthenticationObjectLib.Authentication.Interfaces;
using PsrAuthenticationObjectLib.Authentication.Request;
using System;
using System.Runtime.Serialization;
using MiriTra;
using MtoFido2.Objects;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class Fido2AuthenticationConfiguration : AuthenticationConfiguration
    {

        [DataMember]
        public CredentialCreateOptions CredentialCreateOptions { get; set; }
        /// <summary>
        /// Has the same name and type as the signature on Fido2ConfigurationRequirement, so the
        /// option and signature pair can be copied across one to one.
        /// </summary>
        [DataMember]
        public byte[] CredentialCreateOptionsSignature { get; set; }

        public override Type GetConfigurationRequirementType()
        {
            return typeof(Fido2ConfigurationRequirement);
        }

        public override AuthTypes AuthType => AuthTypes.Fido2;
    }
}
