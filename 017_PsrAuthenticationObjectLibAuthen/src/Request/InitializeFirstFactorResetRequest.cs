using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.Request
{
    /// <summary>
    /// Starts resetting the user's first factor.
    /// </summary>
    [DataContract]
    public class InitializeFirstFactorResetRequest : OptionallyAuthenticatedRequest
    {
    }
}
