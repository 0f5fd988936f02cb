/*
 * Represents the requirement that answers SmartCardConfiguration. It carries the same four public
 * serialized fields as that configuration, plus a crypto provider name.
 */
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class SmartCardConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "SmartCard";
        [DataMember]
        public byte[] UserCertificateRawData;
        [DataMember]
        public byte[] Challenge;
        [DataMember]
        public byte[] ChallengeCertSignature;
        [DataMember]
        public byte[] ChallengeDbSignature;
        /// <summary>
        /// Neither SmartCardConfiguration nor SmartCardCredential has a field matching this one.
        /// </summary>
        [DataMember]
        public string AdditionalCryptoProvider;
    }
}
