using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthResult
{
    /// <summary>
    /// The factors the user may set up next.
    /// </summary>
    [DataContract]
    public class PossibleAuthConfigurationRequirements : AuthenticationResult
    {
        [DataMember]
        public List<AuthConfigurationRequirement> PossibleAuthenticationConfigurationRequirements { get; set; } = new List<AuthConfigurationRequirement>();
    }
}
