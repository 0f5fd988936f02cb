using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthResult
{
    /// <summary>
    /// Asks the client to sign Challenge with the user's private key, sent encrypted as UserKey;
    /// ChallengeSignature is the server's own and goes back unchanged.
    /// </summary>
    [DataContract]
    public class AuthenticationUserKeySignatureRequirement : AuthenticationResult
    {
        [DataMember]
        public byte[] UserKey { get; set; }

        [DataMember]
        public byte[] Challenge { get; set; }

        [DataMember]
        public byte[] ChallengeSignature { get; set; }
    }
}
