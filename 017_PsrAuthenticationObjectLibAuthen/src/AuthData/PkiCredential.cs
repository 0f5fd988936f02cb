/*
 * Represents the PKI credential. Its config constructor copies the challenge and both signatures
 * from a PkiConfiguration. It replaces the raw certificate with that certificate's thumbprint, so
 * the credential carries a short identifier rather than the certificate bytes.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class PkiCredential : AuthCredential
    {
        [DataMember]
        public byte[] Challenge { get; set; }
        [DataMember]
        public byte[] ChallengeDbSignature { get; set; }
        [DataMember]
        public byte[] ChallengeCertSignature { get; set; }
        [DataMember]
        public string CertificateThumbPrint { get; set; }

        public PkiCredential() : base(null)
        {
        }

        /// <summary>
        /// This requires a non-null config whose UserCertificateRawData parses as a certificate. If
        /// either condition fails, this constructor throws after the base has already run.
        /// </summary>
        public PkiCredential(PkiConfiguration config) : base(config)
        {
            Challenge = config.Challenge;
            ChallengeDbSignature = config.ChallengeDbSignature;
            ChallengeCertSignature = config.ChallengeCertSignature;
            // X509Certificate2 throws on null or unparsable bytes; the thumbprint is the
            // certificate hash in hex.
            X509Certificate2 cert = new X509Certificate2(config.UserCertificateRawData);
            CertificateThumbPrint = cert.Thumbprint;
        }

        public override AuthTypes AuthType => AuthTypes.Pki;
    }
}
