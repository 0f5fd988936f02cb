using System;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Dialog content listing the stored data images; the selected one can be deleted.
    /// closeAction closes the dialog.
    /// </summary>
    public class DataImageManagementViewModel : PsrViewModelBase
    {
        private readonly Action<bool> _closeAction;
        private DataImageBinding _selectedDataImage;

        public DataImageManagementViewModel(Action<bool> closeAction)
        {
            _closeAction = closeAction;
            Model = new DataImageManagementModel();
            DeleteCommand = new PsrDelegateCommand(Delete, () => SelectedDataImage != null);
            CloseCommand = new PsrDelegateCommand(() => _closeAction?.Invoke(false));
            Initialize();
        }

        public DataImageManagementModel Model { get; }

        public DataImageBinding SelectedDataImage
        {
            get => _selectedDataImage;
            set
            {
                SetProperty(ref _selectedDataImage, value, () => SelectedDataImage);
                DeleteCommand.RaiseCanExecuteChanged();
            }
        }

        public PsrDelegateCommand DeleteCommand { get; }

        public PsrDelegateCommand CloseCommand { get; }

        private async void Initialize()
        {
            try
            {
                Model.LoadDataImagesFinished(await Model.LoadAsync(Model.LoadDataImages));
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        private void Delete()
        {
            try
            {
                Model.DeleteDataImage(SelectedDataImage);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
