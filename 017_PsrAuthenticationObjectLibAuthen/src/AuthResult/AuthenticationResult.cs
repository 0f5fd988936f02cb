using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthResult
{
    /// <summary>
    /// The server's answer to a login step; the subclass says how the login goes on.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AuthenticationResultCompleted))]
    [KnownType(typeof(AuthenticationResultLoginFailed))]
    [KnownType(typeof(AuthenticationUserKeySignatureRequirement))]
    [KnownType(typeof(PossibleAuthCredentialRequirements))]
    [KnownType(typeof(PossibleAuthConfigurationRequirements))]
    public abstract class AuthenticationResult
    {
        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public byte[] UserImage { get; set; }

        /// <summary>
        /// An exception code to show as a warning; null means none.
        /// </summary>
        [DataMember]
        public int? WarningMessageCode { get; set; }
    }
}
