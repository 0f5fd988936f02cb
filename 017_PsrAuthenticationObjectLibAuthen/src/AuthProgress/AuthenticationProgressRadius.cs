/*
 * Represents a progress result for RADIUS steps. It adds a raw state value, which stays null
 * unless it is assigned.
 */
namespace PsrAuthenticationObjectLib.Authentication.AuthProgress
{
    public class AuthenticationProgressRadius : AuthenticationProgressWithCredentialRequirementProgress
    {
        public byte[] RadiusState { get; set; }

        public AuthenticationProgressRadius(bool success, bool completed = true) : base(success, completed)
        {
        }
    }
}
