/*
 * Payload for an autofill request: the target page URL, compare URL, host and tab, the container
 * to use, a login mask index, and flags for filling, submitting and auth.
 */
namespace PsrSsoLib.BrowserExtensions
{
    public class AutofillCommand : ExtensionCommandBase
    {
        public string Url { get; set; }
        public string CompareUrl { get; set; }
        public string Host { get; set; }
        public bool AutoSubmit { get; set; }
        public bool Autofill { get; set; }
        public int LoginMaskIndex { get; set; }
        public string TabId { get; set; }
        public bool IsAuth { get; set; }
        public System.Guid ContainerId { get; set; }
        public string ContainerName { get; set; }
        /// <summary>
        /// Filter and Values are two separate string arrays, and nothing here checks that their
        /// lengths match.
        /// </summary>
        public string[] Filter { get; set; }
        public string[] Values { get; set; }
    }
}
