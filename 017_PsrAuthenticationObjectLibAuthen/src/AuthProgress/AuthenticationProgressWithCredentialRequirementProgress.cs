/*
 * Extends the step result with the requirement for the next credential. That requirement is null
 * until assigned, for example when a step succeeds but the run is not yet completed.
 */
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement;

namespace PsrAuthenticationObjectLib.Authentication.AuthProgress
{
    public class AuthenticationProgressWithCredentialRequirementProgress : AuthenticationProgress
    {
        public AuthCredentialRequirement CredentialRequirement { get; set; }
        public AuthenticationProgressWithCredentialRequirementProgress(bool success, bool completed = true) : base(success, completed)
        {
        }
    }
}
