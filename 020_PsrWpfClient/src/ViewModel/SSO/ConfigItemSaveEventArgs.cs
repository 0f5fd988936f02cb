using System;

namespace PsrWpfClient.ViewModel.SSO
{
    /// <summary>
    /// Arguments of the event raised when a configuration item is saved.
    /// </summary>
    public class ConfigItemSaveEventArgs : EventArgs
    {
    }
}
