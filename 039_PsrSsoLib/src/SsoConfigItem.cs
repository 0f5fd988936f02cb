using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace PsrSsoLib
{
    /// <summary>
    /// One step of an SSO config: the window it acts on, where to click and the items to send there.
    /// </summary>
    public class SsoConfigItem
    {
        public string DisplayText { get; set; }
        public SsoConfigMode Mode { get; set; }
        public Point ClickPosition { get; set; }
        public string ClickPositionBitmap { get; set; }
        public DateTime? LastExecute { get; set; }
        public object Tag { get; set; }
        public object Window { get; set; }
        public ObservableCollection<SsoExecuteItem> ExecuteItems { get; set; } = new ObservableCollection<SsoExecuteItem>();
    }
}
