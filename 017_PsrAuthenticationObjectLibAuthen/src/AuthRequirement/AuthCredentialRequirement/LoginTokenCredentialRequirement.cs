using AlleRo;
using MiriTra;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    /// <summary>
    /// Asks for a login token of the given kind.
    /// </summary>
    public class LoginTokenCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.LoginTokenAuth;
        public override string Name { get; set; } = "Login Token";
        [DataMember]
        public TokenType TokenType { get; set; }
    }
}
