/*
 * Event data that carries one SsoScriptConfigListItem in its settable Item property.
 */
using System;

namespace PsrWpfClient.Wpf.Controls.SSO
{
    public class FocusLostEventArgs : EventArgs
    {
        public SsoScriptConfigListItem Item { get; set; }
    }
}
