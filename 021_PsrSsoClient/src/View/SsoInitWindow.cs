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
            var reported = false;
            _finished = finished == null ? null : (Action<bool>)(result =>
            {
                if (reported) return;
                reported = true;
                finished(result);
            });
            DataContext = new SsoInitViewModel(initExtensionCommand, _finished);
        }

        protected override void OnClose()
        {
            // Closing reports failure; the view model holds the same callback, which runs at most
            // once, so a completed setup followed by a close keeps its first result.
            _finished?.Invoke(false);
            base.OnClose();
        }
    }
}
