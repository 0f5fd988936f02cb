using System;
using PsrClientLayer.Models;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Applications
{
    /// <summary>
    /// Dialog content to compose the startup arguments of an application; closeAction gets the new
    /// arguments, or null when cancelled.
    /// </summary>
    public class ApplicationEditStartupArgumentsViewModel : PsrViewModelBase
    {
        private readonly Action<string> _closeAction;

        public ApplicationEditStartupArgumentsViewModel(string startupArguments, Action<string> closeAction)
        {
            _closeAction = closeAction;
            Model = new ApplicationEditStartupArgumentsModel(startupArguments);
            OkCommand = new PsrDelegateCommand(() =>
            {
                Model.UpdatePreview();
                _closeAction?.Invoke(Model.StartupArguments);
            });
            CancelCommand = new PsrDelegateCommand(() => _closeAction?.Invoke(null));
        }

        public ApplicationEditStartupArgumentsModel Model { get; }

        public PsrDelegateCommand OkCommand { get; }

        public PsrDelegateCommand CancelCommand { get; }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
