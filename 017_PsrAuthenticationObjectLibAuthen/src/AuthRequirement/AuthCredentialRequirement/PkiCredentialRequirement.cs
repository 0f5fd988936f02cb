/*
 * Represents the requirement for a PKI login. It carries the challenge, its database signature, a
 * certificate restriction flag, a hash algorithm and the expected certificate thumbprint.
 */
using MiriTra;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class PkiCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.Pki;
        public override string Name { get; set; } = "PKI";
        [DataMember]
        public byte[] Challenge { get; set; }
        [DataMember]
        public byte[] ChallengeDbSignature { get; set; }
        [DataMember]
        public bool AllowOnlyValidCertificates { get; set; }
        /// <summary>
        /// PkiCredential fills a property with the same name from the certificate bytes.
        /// </summary>
        [DataMember]
        public string CertificateThumbPrint { get; set; }
        [DataMember]
        public string HashAlgorithm { get; set; }
    }
}
