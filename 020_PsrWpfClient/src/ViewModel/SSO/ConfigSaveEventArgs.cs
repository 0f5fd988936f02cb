using System;

namespace PsrWpfClient.ViewModel.SSO
{
    /// <summary>
    /// Arguments of the event raised when a configuration is saved.
    /// </summary>
    public class ConfigSaveEventArgs : EventArgs
    {
    }
}
