using PsrAuthenticationObjectLib.Authentication.AuthFields;
using PsrAuthenticationObjectLib.Authentication.Interfaces;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement
{
    /// <summary>
    /// What the server asks of the client in one step: a credential to give or a factor to set up.
    /// Each subclass gives its display name.
    /// </summary>
    public abstract class AuthenticationRequirement : IObjectWithRequiredFields
    {
        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public AuthenticationFieldCollection RequiredFieldsFromUser { get; set; } = new AuthenticationFieldCollection();
    }
}
