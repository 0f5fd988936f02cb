/*
 * Payload for adding a password: a profile id, the password container, its parent organisation
 * unit and an optional template group.
 */
using QuaveVia.PsrService;
using System;

namespace PsrSsoLib.BrowserExtensions
{
    public class AddPasswordCommand : ExtensionCommandBase
    {
        public string ProfileId { get; set; }
        public JalrotorContainer Password { get; set; }
        public Guid ParentOrganisationUnitId { get; set; }
        public Guid? TemplateGroupId { get; set; }
    }
}
