/*
 * Records the outcome of one authentication step. The constructor sets success and completion,
 * with completion defaulting to true. AuthType and the optional warning code are assigned
 * afterwards.
 */
using MiriTra;

namespace PsrAuthenticationObjectLib.Authentication.AuthProgress
{
    public class AuthenticationProgress
    {
        public AuthenticationProgress(bool success, bool completed = true)
        {
            LastAuthenticationSucceeded = success;
            Completed = completed;
        }

        /// <summary>
        /// The constructor leaves this unset, so it holds the enum's default value until assigned.
        /// </summary>
        public AuthTypes AuthType { get; set; }
        public bool Completed { get; set; }
        public bool LastAuthenticationSucceeded { get; set; }
        public int? WarningMessageCode { get; set; }
    }
}
