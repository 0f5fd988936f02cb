/*
 * Sets a profile's last selected form. FormId is nullable, so it may name no form at all.
 */
using System;

namespace PsrSsoLib.BrowserExtensions
{
    public class SetLastFormSelectionCommand : ExtensionCommandBase
    {
        public string ProfileId { get; set; }
        public Guid? FormId { get; set; }
    }
}
