/*
 * Event data for a close: whether closing finished, plus the Sso config mode and script method
 * involved.
 */
using PsrSsoLib;
using System;

namespace PsrWpfClient.Wpf.PsrEventArgs
{
    public class SsoBaseCloseEventArgs : EventArgs
    {
        public bool CloseComplete { get; set; }

        public SsoConfigMode ConfigMode { get; set; }

        public SsoScriptMethod ScriptMethod { get; set; }
    }
}
