/*
 * Represents the requirement that answers Fido2AuthenticationConfiguration. It carries creation
 * options and their signature, whose names and types match the properties on that configuration.
 */
using MtoFido2.Objects;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    public class Fido2ConfigurationRequirement : AuthConfigurationRequirement
    {
        public override string Name { get; set; } = "FIDO2";
        [DataMember]
        public CredentialCreateOptions CredentialCreateOptions { get; set; }
        [DataMember]
        public byte[] CredentialCreateOptionsSignature { get; set; }
    }
}
