/*
 * Asks to copy one item type of the given container to the clipboard.
 */
using System;

namespace PsrSsoLib.BrowserExtensions
{
    public class CopyToClipboardCommand : ExtensionCommandBase
    {
        public Guid ContainerId { get; set; }
        public string ContainerItemType { get; set; }
    }
}
