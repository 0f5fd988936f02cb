/*
 * Base for extension command payloads, adding only a MessageId string.
 */
namespace PsrSsoLib.BrowserExtensions
{
    public class ExtensionCommandBase
    {
        public string MessageId { get; set; }
    }
}
