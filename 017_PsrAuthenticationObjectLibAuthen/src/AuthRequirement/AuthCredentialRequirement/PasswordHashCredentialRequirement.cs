/*
 * Represents the requirement for a PasswordHash credential. It sends the salt, while
 * PasswordHashCredential returns only the hash.
 */
using MiriTra;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class PasswordHashCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.PasswordHash;
        public override string Name { get; set; } = "Password";
        [DataMember]
        public byte[] PasswordSalt { get; set; }
    }
}
