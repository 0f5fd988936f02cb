/*
 * Represents the setup request for the PKI factor. It carries a challenge, two signatures, the raw
 * user certificate and a hash algorithm name, and maps to PkiConfigurationRequirement.
 * PkiCredential's config constructor reads it.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class PkiConfiguration : AuthenticationConfiguration
    {
        [DataMember]
        public byte[] Challenge { get; set; }

        [DataMember]
        public byte[] ChallengeDbSignature { get; set; }

        [DataMember]
        public byte[] ChallengeCertSignature { get; set; }

        /// <summary>
        /// This is a public field rather than a property, but DataMember still serializes it.
        /// PkiCredential parses these bytes into an X509Certificate2 to get a thumbprint.
        /// </summary>
        [DataMember]
        public byte[] UserCertificateRawData;

        [DataMember]
        public string HashAlgorithm { get; set; }

        public override AuthTypes AuthType => AuthTypes.Pki;

        public override Type GetConfigurationRequirementType()
        {
            return typeof(PkiConfigurationRequirement);
        }
    }
}
