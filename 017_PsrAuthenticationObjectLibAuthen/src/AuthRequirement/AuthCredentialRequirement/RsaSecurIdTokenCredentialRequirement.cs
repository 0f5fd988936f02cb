/*
 * Represents the requirement for an Rsa credential. It reports AuthTypes.Rsa and adds no data.
 */
using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class RsaSecurIdTokenCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.Rsa;
        public override string Name { get; set; } = "RSA SecurID";
    }
}
