/*
 * Represents the requirement that answers GoogleAuthConfiguration. It carries a secret, held as a
 * field, and a user identity, whose names match that configuration's members.
 */
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class GoogleAuthConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "Google Authenticator";

        [DataMember]
        public byte[] Secret;
        [DataMember]
        public string UserIdentity { get; set; }
    }
}
