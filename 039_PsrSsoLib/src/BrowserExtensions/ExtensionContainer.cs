/*
 * Summarises one SSO container: its id, name and user, the URLs it applies to, its database and
 * session, and its autofill, autosubmit, subdomain and sort settings.
 */
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;

namespace PsrSsoLib.BrowserExtensions
{
    public class ExtensionContainer
    {
        public Guid ContainerId { get; set; }
        public string ContainerName { get; set; }
        public string ContainerUserName { get; set; }
        /// <summary>
        /// Urls is not initialised, so it stays null until it is set.
        /// </summary>
        public List<string> Urls { get; set; }
        public string DatabaseName { get; set; }
        public string DatabaseUserName { get; set; }
        public bool Autofill { get; set; }
        public bool Autosubmit { get; set; }
        public bool MatchSubdomain { get; set; }
        public string SessionId { get; set; }
        public int SortPriority { get; set; }
    }
}
