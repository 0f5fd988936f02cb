using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthResult
{
    /// <summary>
    /// The credentials the user may give next; one of them is enough.
    /// </summary>
    [DataContract]
    public class PossibleAuthCredentialRequirements : AuthenticationResult
    {
        [DataMember]
        public List<AuthCredentialRequirement> PossibleAuthenticationCredentialRequirements { get; set; } = new List<AuthCredentialRequirement>();
    }
}
