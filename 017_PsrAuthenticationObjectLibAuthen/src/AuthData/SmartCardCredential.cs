/*
 * Represents the smart card credential. It holds the same four public serialized fields as
 * SmartCardConfiguration but has no constructor that copies them, so callers set each one.
 */
using MiriTra;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class SmartCardCredential : AuthCredential
    {
        [DataMember]
        public byte[] UserCertificateRawData;
        [DataMember]
        public byte[] Challenge;
        [DataMember]
        public byte[] ChallengeCertSignature;
        [DataMember]
        public byte[] ChallengeDbSignature;

        public SmartCardCredential() : base(null)
        {
        }

        public override AuthTypes AuthType => AuthTypes.SmartCard;
    }
}
