using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.Request
{
    /// <summary>
    /// Opens a login: the server answers with the first factors the user may give.
    /// </summary>
    [DataContract]
    public class FirstAuthenticatorRequest : OptionallyAuthenticatedRequest
    {
    }
}
