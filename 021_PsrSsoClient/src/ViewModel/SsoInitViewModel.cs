using System;
using PsrSsoLib.BrowserExtensions;
using DevExpress.Mvvm;

namespace PsrSsoClient.ViewModel
{
    public class SsoInitViewModel
    {
        /// <summary>
        /// Takes the extension init command to expose to the view and a callback that receives the
        /// user's answer; finished may be null, and then both commands do nothing.
        /// </summary>
        public SsoInitViewModel(InitExtensionCommand initExtensionCommand, Action<bool> finished)
        {
            InitExtensionCommand = initExtensionCommand;
            _finished = finished;
        }
        public InitExtensionCommand InitExtensionCommand { get; set; }
        private readonly Action<bool> _finished;
        private DelegateCommand _acceptCommand;
        public DelegateCommand AcceptCommand
        {
            // Created on first read and then cached, so every later read returns the same command
            // instance; CancelCommand follows the same pattern.
            get { return _acceptCommand ?? (_acceptCommand = new DelegateCommand(AcceptExecute)); }
        }
        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelExecute)); }
        }
        private void AcceptExecute()
        {
            // Reports acceptance by passing true to the callback.
            _finished?.Invoke(true);
        }

        private void CancelExecute()
        {
            // Reports cancellation by passing false, so the callback tells the two outcomes apart
            // only by this flag.
            _finished?.Invoke(false);
        }
    }
}
