using PsrWpfClient.Wpf.PsrEventArgs;

namespace PsrWpfClient.ViewModel.SSO
{
    /// <summary>
    /// Arguments of the event raised when the direct insert view closes.
    /// </summary>
    public class CloseDirectInsertViewEventArgs : SsoBaseCloseEventArgs
    {
    }
}
