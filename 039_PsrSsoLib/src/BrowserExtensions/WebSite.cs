/*
 * A read web page: its request id, title, URL, browser, and its list of DomElement entries.
 */
using System.Collections.Generic;

namespace PsrSsoLib.BrowserExtensions
{
    public class WebSite : ExtensionCommandBase
    {
        public string RequestId { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public string Browser { get; set; }
        public List<DomElement> DomElements { get; set; }
    }
}
