/*
 * Represents the requirement for a FIDO2 login. It carries assertion options and their signature,
 * whose names and types match the properties on Fido2Credential.
 */
using MtoFido2.Objects;
using System.Runtime.Serialization;
using AssertionOptions = MtoFido2.Objects.AssertionOptions;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class Fido2CredentialRequirement : AuthCredentialRequirement
    {
        /// <summary>
        /// AuthTypes is qualified with MiriTra here because that namespace is not imported in this
        /// file.
        /// </summary>
        public override MiriTra.AuthTypes AuthType => MiriTra.AuthTypes.Fido2;
        public override string Name { get; set; } = "FIDO2";
        [DataMember]
        public AssertionOptions AssertionOptions { get; set; }
        [DataMember]
        public byte[] AssertionOptionsSignature { get; set; }
    }
}
