/*
 * Represents the requirement for a smart card login. It carries a challenge, its database
 * signature and a crypto provider name as public fields.
 */
using MiriTra;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class SmartCardCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.SmartCard;
        public override string Name { get; set; } = "SmartCard";
        [DataMember]
        public byte[] Challenge;
        /// <summary>
        /// Its name differs from ChallengeDbSignature on SmartCardCredential, so code copying
        /// between the two must map the names by hand.
        /// </summary>
        [DataMember]
        public byte[] ChallengeSignatureFromDb;
        [DataMember]
        public string AdditionalCryptoProvider;
    }
}
