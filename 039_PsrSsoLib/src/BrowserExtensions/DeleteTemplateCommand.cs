/*
 * Requests deleting the template identified by an application key.
 */
namespace PsrSsoLib.BrowserExtensions
{
    public class DeleteTemplateCommand : ExtensionCommandBase
    {
        public string ApplicationKey { get; set; }
    }
}
