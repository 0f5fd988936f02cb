using PsrAuthenticationObjectLib.Authentication.AdditionalObjects;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthResult
{
    /// <summary>
    /// The last step was refused; LoginLock tells how long further tries are locked.
    /// </summary>
    [DataContract]
    public class AuthenticationResultLoginFailed : AuthenticationResult
    {
        [DataMember]
        public LoginLock LoginLock { get; set; }
    }
}
