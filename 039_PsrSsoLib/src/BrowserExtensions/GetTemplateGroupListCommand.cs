/*
 * Requests the template groups of an organisation unit within a profile.
 */
using System;

namespace PsrSsoLib.BrowserExtensions
{
    public class GetTemplateGroupListCommand : ExtensionCommandBase
    {
        public string ProfileId { get; set; }
        public Guid OrganisationUnitId { get; set; }
    }
}
