/*
 * Represents the requirement that answers PkiConfiguration. It carries a challenge, its database
 * signature, a hash algorithm name and a flag restricting which certificates are accepted.
 */
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class PkiConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "PKI";

        [DataMember]
        public byte[] Challenge { get; set; }

        [DataMember]
        public byte[] ChallengeDbSignature { get; set; }

        [DataMember]
        public bool AllowOnlyValidCertificates { get; set; }

        [DataMember]
        public string HashAlgorithm { get; set; }
    }
}
