/*
 * Serves as the abstract base for requirements that answer a configuration request. Each
 * AuthenticationConfiguration subclass names one of these from GetConfigurationRequirementType.
 * Subclasses set a display name and add any data the setup step needs.
 */
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement
{
    /// <summary>
    /// These are the ten subclasses a DataContractSerializer will accept where a member is typed as
    /// this base. A new requirement class has to be added here.
    /// </summary>
    [KnownType(typeof(AppAuthConfigurationRequirement))]
    [KnownType(typeof(Fido2ConfigurationRequirement))]
    [KnownType(typeof(GoogleAuthConfigurationRequirement))]
    [KnownType(typeof(PasswordHashAuthConfigurationRequirement))]
    [KnownType(typeof(PkiConfigurationRequirement))]
    [KnownType(typeof(RsaSecurIdTokenConfigurationRequirement))]
    [KnownType(typeof(SafeNetOneTimePasswordConfigurationRequirement))]
    [KnownType(typeof(YubicoOneTimePasswordConfigurationRequirement))]
    [KnownType(typeof(SmartCardConfigurationRequirement))]
    [KnownType(typeof(DeleteFactorConfigurationRequirement))]

    public abstract class AuthConfigurationRequirement : AuthenticationRequirement
    {
    }
}
