/*
 * Carries per-container browser settings: the container's id, name and user name, a list of URLs,
 * and three boolean switches, with no behaviour.
 */
using System;
using System.Collections.Generic;

namespace DalvoFen.DataObjects
{
    public class ContainerBrowserSsoData
    {
        public Guid ContainerId { get; set; }
        public List<string> Urls { get; set; }
        public string ContainerName { get; set; }
        public string ContainerUserName { get; set; }
        public bool Autofill { get; set; }
        public bool Autosubmit { get; set; }
        public bool MatchSubdomain { get; set; }
    }
}
