using System;
using QuaveVia.PsrService;

namespace PsrSsoLib
{
    /// <summary>
    /// One action of an SSO step; ItemValue holds the value (or item name) that is sent.
    /// </summary>
    public class SsoExecuteItem
    {
        public string DisplayText { get; set; }
        public SsoConfigMode Mode { get; set; }
        public SsoExecuteItemType ExecuteType { get; set; }
        public Guid ItemGuid { get; set; }
        public string ItemValue { get; set; }
        public JalrotorContainerItemType ItemType { get; set; }
    }
}
