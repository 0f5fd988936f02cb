/*
 * Represents the setup request for the smart card factor. It holds the raw certificate, a
 * challenge and two signatures as public serialized fields, and maps to
 * SmartCardConfigurationRequirement.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class SmartCardConfiguration : AuthenticationConfiguration
    {
        /// <summary>
        /// SmartCardCredential and SmartCardConfigurationRequirement declare these same four fields
        /// with matching names.
        /// </summary>
        [DataMember]
        public byte[] UserCertificateRawData;
        [DataMember]
        public byte[] Challenge;
        [DataMember]
        public byte[] ChallengeCertSignature;
        [DataMember]
        public byte[] ChallengeDbSignature;

        public override AuthTypes AuthType => AuthTypes.SmartCard;

        public override Type GetConfigurationRequirementType()
        {
            return typeof(SmartCardConfigurationRequirement);
        }
    }
}
