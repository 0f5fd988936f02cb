/*
 * Represents the requirement for a WindowsAuth credential. It adds no data beyond the base
 * members.
 */
using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement
{
    public class WindowsAuthCredentialRequirement : AuthCredentialRequirement
    {
        public override AuthTypes AuthType => AuthTypes.WindowsAuth;
        public override string Name { get; set; } = "Integrated Windows Authentication";
    }
}
