/*
 * Represents a request that carries a user-key signature over a challenge, plus a separate
 * challenge signature. It derives from OptionallyAuthenticatedRequest directly, not from
 * AuthCredential, so it has no AuthType and is absent from AuthCredential's KnownType list.
 */
using PsrAuthenticationObjectLib.Authentication.Request;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class AuthenticationUserKeySignatureCredential : OptionallyAuthenticatedRequest
    {
        public AuthenticationUserKeySignatureCredential(
        )
        {
        }
        [DataMember]
        public byte[] UserKeyChallengeSignature { get; set; }

        [DataMember]
        public byte[] Challenge { get; set; }

        [DataMember]
        public byte[] ChallengeSignature { get; set; }
    }
}
