/*
 * Serves as the abstract base for every factor setup request. Each subclass fixes its AuthType and
 * pairs itself, through GetConfigurationRequirementType, with the requirement class for the same
 * factor. The base holds the authenticator name and a user field collection, which credentials
 * built from a configuration take over in the AuthCredential constructor.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthFields;
using PsrAuthenticationObjectLib.Authentication.Interfaces;
using PsrAuthenticationObjectLib.Authentication.Request;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    /// <summary>
    /// DataContractSerializer accepts only the types listed here where a member is typed as this
    /// base, so a new configuration subclass has to be added to the list.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AppAuthConfiguration))]
    [KnownType(typeof(Fido2AuthenticationConfiguration))]
    [KnownType(typeof(GoogleAuthConfiguration))]
    [KnownType(typeof(PkiConfiguration))]
    [KnownType(typeof(RsaSecurIdTokenConfiguration))]
    [KnownType(typeof(SafeNetOneTimePasswordConfiguration))]
    [KnownType(typeof(YubicoOneTimePasswordConfiguration))]
    [KnownType(typeof(SmartCardConfiguration))]
    [KnownType(typeof(PasswordHashAuthConfiguration))]
    [KnownType(typeof(DeleteFactorConfiguration))]

    public abstract class AuthenticationConfiguration : OptionallyAuthenticatedRequest, IObjectWithRequiredFields
    {
        public AuthenticationConfiguration()
        {
            // This guarantees a non-null collection for new instances. DataContractSerializer
            // skips constructors, so a deserialized instance gets only what the payload holds.
            RequiredFieldsFromUser = new AuthenticationFieldCollection();
        }

        public abstract AuthTypes AuthType { get; }

        [DataMember]
        public string AuthenticatorName { get; set; }

        [DataMember]
        public AuthenticationFieldCollection RequiredFieldsFromUser { get; set; }


        /// <summary>
        /// Creates .NET type of Authentication Requirement. Have a look on other classes see all possibilities of 
        /// Authenticator Configuration Requirement Classes
        /// </summary>
        public abstract Type GetConfigurationRequirementType();

    }
}
