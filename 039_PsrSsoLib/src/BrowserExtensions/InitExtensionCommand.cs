/*
 * Initialisation payload for an extension: its id, public key, browser and version, terminal id,
 * string-encoded data and databases, and its fill scripts with a flag for whether they changed.
 */
using QuaveVia.PsrService;
using System.Collections.Generic;

namespace PsrSsoLib.BrowserExtensions
{
    public class InitExtensionCommand : ExtensionCommandBase
    {
        public string Id { get; set; }
        public string PublicKey { get; set; }
        public string Browser { get; set; }
        public string BrowserVersion { get; set; }
        public string TerminalId { get; set; }
        public string Data { get; set; }
        public string Databases { get; set; }
        public List<FillScript> Templates { get; set; }
        public bool TemplatesUpdated { get; set; }
    }
}
