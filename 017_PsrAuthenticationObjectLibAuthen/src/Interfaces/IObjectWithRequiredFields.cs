/*
 * Implemented by objects that expose the collection of fields a user must supply.
 */
using PsrAuthenticationObjectLib.Authentication.AuthFields;

namespace PsrAuthenticationObjectLib.Authentication.Interfaces
{
    public interface IObjectWithRequiredFields
    {
        AuthenticationFieldCollection RequiredFieldsFromUser { get; }
    }
}
