/*
 * Represents the FIDO2 login credential. It carries the assertion response together with the
 * assertion options and their signature. Fido2CredentialRequirement declares the same options and
 * signature pair.
 */
using MiriTra;
using MtoFido2.Objects;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class Fido2Credential : AuthCredential
    {
        public Fido2Credential() : base(null)
        {
        }

        public override AuthTypes AuthType => AuthTypes.Fido2;

        [DataMember]
        public AuthenticatorAssertionRawResponse AuthenticatorAssertionRawResponse { get; set; }
        [DataMember]
        public AssertionOptions AssertionOptions { get; set; }
        /// <summary>
        /// Has the same name and type as on Fido2CredentialRequirement, so the pair can be copied
        /// across unchanged.
        /// </summary>
        [DataMember]
        public byte[] AssertionOptionsSignature { get; set; }
    }
}
