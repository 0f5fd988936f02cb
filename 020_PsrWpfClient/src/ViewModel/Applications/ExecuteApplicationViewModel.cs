using System;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Applications
{
    /// <summary>
    /// Dialog content to pick which linked application of a password to start; closeAction gets
    /// whether the user cancelled and the chosen application.
    /// </summary>
    public class ExecuteApplicationViewModel : PsrViewModelBase
    {
        private readonly Action<bool, JalrotorApplication> _closeAction;

        public ExecuteApplicationViewModel(JalrotorApplicationType applicationType, Guid parentId, Action<bool, JalrotorApplication> closeAction)
        {
            _closeAction = closeAction;
            Model = new ExecuteApplicationModel(parentId, applicationType);
            Model.LoadData();
            ExecuteCommand = new PsrDelegateCommand(() => _closeAction?.Invoke(false, Model.SelectedApplication), () => Model.SelectedApplication != null);
            CancelCommand = new PsrDelegateCommand(() => _closeAction?.Invoke(true, null));
        }

        public ExecuteApplicationModel Model { get; }

        public PsrDelegateCommand ExecuteCommand { get; }

        public PsrDelegateCommand CancelCommand { get; }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
