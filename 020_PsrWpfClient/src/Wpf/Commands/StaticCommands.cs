using System.Windows;

namespace PsrWpfClient.Wpf.Commands
{
    /// <summary>
    /// Commands that act on the whole application rather than on one view model.
    /// </summary>
    public static class StaticCommands
    {
        /// <summary>
        /// Ends the application; App.OnExit then disposes the client and restarts it when asked to.
        /// </summary>
        public static PsrDelegateCommand ApplicationShutdownCommand { get; } = new PsrDelegateCommand(() => Application.Current?.Shutdown());

        public static PsrDelegateCommand ClearClipboardCommand { get; } = new PsrDelegateCommand(Clipboard.Clear);
    }
}
