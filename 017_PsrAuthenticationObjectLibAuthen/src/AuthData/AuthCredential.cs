/*
 * Serves as the abstract base for every login credential. A subclass fixes its AuthType, and its
 * constructor either passes null, which yields an empty field collection, or passes a
 * configuration whose field collection it takes over. The string indexer gives direct access to
 * those fields by key.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using PsrAuthenticationObjectLib.Authentication.AuthFields;
using PsrAuthenticationObjectLib.Authentication.Interfaces;
using PsrAuthenticationObjectLib.Authentication.Request;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    /// <summary>
    /// These are the 13 credential subclasses DataContractSerializer will accept where a member is
    /// typed as AuthCredential. A subclass missing from this list fails to serialize through the
    /// base.
    /// </summary>
    [DataContract]
    [KnownType(typeof(AdPasswordCredential))]
    [KnownType(typeof(AppCredential))]
    [KnownType(typeof(Fido2Credential))]
    [KnownType(typeof(GoogleAuthCredential))]
    [KnownType(typeof(PasswordHashCredential))]
    [KnownType(typeof(PkiCredential))]
    [KnownType(typeof(RsaSecurIdTokenCredential))]
    [KnownType(typeof(SafeNetOneTimePasswordCredential))]
    [KnownType(typeof(SmartCardCredential))]
    [KnownType(typeof(WindowsCredential))]
    [KnownType(typeof(YubicoOneTimePasswordCredential))]
    [KnownType(typeof(LoginTokenCredential))]
    [KnownType(typeof(RadiusTokenCredential))]
    public abstract class AuthCredential : OptionallyAuthenticatedRequest, IObjectWithRequiredFields
    {
        public abstract AuthTypes AuthType { get; }

        internal AuthCredential(AuthenticationConfiguration config = null)
        {
            // If config is null, or its collection is null, a fresh collection is used instead, so
            // the property is non-null after construction.
            RequiredFieldsFromUser = config?.RequiredFieldsFromUser ?? new AuthenticationFieldCollection();
        }

        [DataMember]
        public AuthenticationFieldCollection RequiredFieldsFromUser { get; set; }
        /// <summary>
        /// Passes the key straight to the collection's own indexer, so the result for a missing key
        /// depends on AuthenticationFieldCollection.
        /// </summary>
        public string this[string key] => RequiredFieldsFromUser[key];
    }
}
