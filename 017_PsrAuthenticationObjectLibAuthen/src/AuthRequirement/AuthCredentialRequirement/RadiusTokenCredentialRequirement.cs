using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    /// <summary>
    /// Needs no extra data beyond the fields the RADIUS server asks for.
    /// </summary>
    public class RadiusTokenCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.Radius;
        public override string Name { get; set; } = "RADIUS";
    }
}
