/*
 * Serves as the abstract base for requirements that ask for a login credential. Each subclass
 * fixes an AuthType matching a credential class and sets a display name. IsResetable is
 * serialized, but Secret is kept out of both DataContract and Newtonsoft JSON output.
 */
using MiriTra;
using Newtonsoft.Json;
using PsrAuthenticationObjectLib.AuthSecrets;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    /// <summary>
    /// These are the 13 subclasses the DataContractSerializer will accept where a member is typed
    /// as AuthCredentialRequirement; new subclasses must be added.
    /// </summary>
    [KnownType(typeof(AdPasswordCredentialRequirement))]
    [KnownType(typeof(AppAuthCredentialRequirement))]
    [KnownType(typeof(Fido2CredentialRequirement))]
    [KnownType(typeof(GoogleAuthCredentialRequirement))]
    [KnownType(typeof(PasswordHashCredentialRequirement))]
    [KnownType(typeof(PkiCredentialRequirement))]
    [KnownType(typeof(RsaSecurIdTokenCredentialRequirement))]
    [KnownType(typeof(SafeNetOneTimePasswordCredentialRequirement))]
    [KnownType(typeof(SmartCardCredentialRequirement))]
    [KnownType(typeof(WindowsAuthCredentialRequirement))]
    [KnownType(typeof(YubicoOneTimePasswordCredentialRequirement))]
    [KnownType(typeof(LoginTokenCredentialRequirement))]
    [KnownType(typeof(RadiusTokenCredentialRequirement))]

    public abstract class AuthCredentialRequirement : AuthenticationRequirement
    {
        public abstract AuthTypes AuthType { get; }
        [DataMember]
        public bool IsResetable { get; set; }
        /// <summary>
        /// Both attributes are needed: one excludes the field from DataContract serialization, the
        /// other from Newtonsoft.Json, so the secret stays in memory only.
        /// </summary>
        [IgnoreDataMember][JsonIgnore] public BaseAuthSecret Secret;
    }
}
