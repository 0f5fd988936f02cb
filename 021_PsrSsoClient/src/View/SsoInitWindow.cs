using System;
using DevExpress.Xpf.Core;
using PsrSsoClient.ViewModel;
using PsrSsoLib.BrowserExtensions;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Interaction logic for SsoInitWindow.xaml
    /// </summary>
    public partial class SsoInitWindow : DXWindow
    {
        /// <summary>
        /// Kept only so OnClose can report false.
        /// </summary>
        private readonly Action<bool> _finished;

        public SsoInitWindow(InitExtensionCommand initExtensionCommand, Action<bool> finished)
        {
            InitializeComponent();
            DataContext = new SsoInitViewModel(initExtensionCommand, finished);
            _finished = finished;
        }

        protected override void OnClose()
        {
            // Closing reports failure; the view model holds the same callback, so a completed
            // setup followed by a close can invoke it twice, first with its result, then false.
            _finished?.Invoke(false);
            base.OnClose();
        }
    }
}
