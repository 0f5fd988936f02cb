using PsrWpfClient.Wpf.PsrEventArgs;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Arguments of the event raised when the regular expression configuration view closes.
    /// </summary>
    public class RegExCloseEventArgs : SsoBaseCloseEventArgs
    {
        public bool IsAppyed { get; set; }

        public string Pattern { get; set; }
    }
}
