/*
 * Represents the credential for AuthTypes.LoginTokenAuth. Its one extra member records the token
 * kind using the TokenType type from AlleRo.
 */
using MiriTra;
using AlleRo;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    /// <summary>
    /// Marked DataContract, like its siblings.
    /// </summary>
    [DataContract]
    public class LoginTokenCredential : AuthCredential
    {
        public LoginTokenCredential() : base(null)
        {
        }

        [DataMember]
        public TokenType TokenType { get; set; }

        public override AuthTypes AuthType => AuthTypes.LoginTokenAuth;
    }
}
