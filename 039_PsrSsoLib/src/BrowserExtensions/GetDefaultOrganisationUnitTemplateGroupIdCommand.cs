/*
 * Requests the default template group id for an organisation unit within a profile.
 */
using System;

namespace PsrSsoLib.BrowserExtensions
{
    public class GetDefaultOrganisationUnitTemplateGroupIdCommand : ExtensionCommandBase
    {
        public string ProfileId { get; set; }
        public Guid OrganisationUnitId { get; set; }
    }
}
