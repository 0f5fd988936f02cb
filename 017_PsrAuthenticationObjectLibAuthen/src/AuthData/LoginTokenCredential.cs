using MiriTra;
using AlleRo;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    /// <summary>
    /// Not marked DataContract, unlike its siblings.
    /// </summary>
    public class LoginTokenCredential : AuthCredential
    {
        public LoginTokenCredential() : base(null)
        {
        }

        /// <summary>
        /// Says which kind of login token is presented.
        /// </summary>
        [DataMember]
        public TokenType TokenType { get; set; }

        public override AuthTypes AuthType => AuthTypes.LoginTokenAuth;
    }
}
