using System.Security.Principal;

namespace PsrSharedBase.Helpers
{
    public static class AdminHelper
    {
        /// <summary>
        /// True when the current Windows identity holds the built-in administrators role (elevated).
        /// </summary>
        public static bool IsCurrentUserAdministrator()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
