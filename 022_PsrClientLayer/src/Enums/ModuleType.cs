/*
 * Application modules, numbered 0 to 9 in declaration order.
 */
namespace PsrClientLayer.Enums
{
    public enum ModuleType
    {
        Passwords,
        Documents,
        OrganisationUnits,
        Roles,
        Formulars, 
        Notifications,
        Logbook,
        Applications,
        PasswordReset,
        DiscoveryService,
        /// <summary>
        /// Simple is set to 999 explicitly, apart from that run.
        /// </summary>
        Simple = 999
    }
}
