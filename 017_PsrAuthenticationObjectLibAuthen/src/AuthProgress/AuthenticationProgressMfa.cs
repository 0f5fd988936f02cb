/*
 * Represents a progress result for multi-factor steps. It adds nothing to the
 * credential-requirement progress it passes its arguments to.
 */
namespace PsrAuthenticationObjectLib.Authentication.AuthProgress
{
    public class AuthenticationProgressMfa : AuthenticationProgressWithCredentialRequirementProgress
    {

        public AuthenticationProgressMfa(bool success, bool completed = true) : base(success, completed)
        {
        }
    }
}
