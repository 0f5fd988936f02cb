/*
 * Represents the FIDO2 setup request carrying creation options, their signature and the
 * attestation response together. It reports AuthTypes.Fido2 and maps to
 * Fido2ConfigurationRequirement, which carries the same options and signature pair.
 */
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using MiriTra;
using MtoFido2.Objects;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class Fido2AuthenticationConfiguration : AuthenticationConfiguration
    {
        public override AuthTypes AuthType => AuthTypes.Fido2;

        [DataMember]
        public CredentialCreateOptions CredentialCreateOptions { get; set; }

        /// <summary>
        /// Travels in the same request as the creation options and their signature, so all three
        /// arrive together.
        /// </summary>
        [DataMember]
        public AuthenticatorAttestationRawResponse AuthenticatorAttestationRawResponse { get; set; }

        [DataMember]
        public byte[] CredentialCreateOptionsSignature { get; set; }

        public override Type GetConfigurationRequirementType()
        {
            return typeof(Fido2ConfigurationRequirement);
        }
    }
}
