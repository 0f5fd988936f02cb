using System;
using DevExpress.Mvvm;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.ContainerItem
{
    /// <summary>
    /// Edits the settings of one field of a password or formular. The model edits a copy; Apply
    /// writes the settings back into the caller's item and reports true, Cancel reports false.
    /// </summary>
    public class ContainerItemEditViewModel : PsrViewModelBase
    {
        private readonly JalrotorContainerItem _containerItem;
        private readonly Action<bool> _finished;

        public ContainerItemEditViewModel(JalrotorContainerItem containerItem, JalrotorContainerType containerType, Action<bool> finished, bool isReadonly = false)
        {
            _containerItem = containerItem;
            _finished = finished;
            IsReadonly = isReadonly;
            Model = new ContainerItemEditModel(containerItem, containerType);
            ApplyCommand = new DelegateCommand(Apply, () => !IsReadonly && Model.ApplyCanExecute());
            CancelCommand = new DelegateCommand(() => _finished?.Invoke(false));
        }

        public ContainerItemEditModel Model { get; }

        public bool IsReadonly { get; }

        public DelegateCommand ApplyCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public void Initialize()
        {
            try
            {
                Model.Initialize();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        private void Apply()
        {
            var edited = Model.ContainerItem;
            _containerItem.Name = edited.Name;
            _containerItem.Description = edited.Description;
            _containerItem.ContainerItemType = edited.ContainerItemType;
            _containerItem.Mandatory = edited.Mandatory;
            _containerItem.MinLength = edited.MinLength;
            _containerItem.MaxLength = edited.MaxLength;
            _containerItem.AllowedChars = edited.AllowedChars;
            _containerItem.Regex = edited.Regex;
            _containerItem.PolicyId = edited.PolicyId;
            _containerItem.Policy = edited.Policy;
            _containerItem.ListItems = edited.ListItems;
            _containerItem.AllowOnlyGeneratedPasswords = edited.AllowOnlyGeneratedPasswords;
            _containerItem.ContainerItemDescHighlightType = edited.ContainerItemDescHighlightType;
            _containerItem.SecretValueRequiredReason = edited.SecretValueRequiredReason;
            _containerItem.CheckPolicy = edited.CheckPolicy;
            _containerItem.HideInUi = edited.HideInUi;
            _finished?.Invoke(true);
        }
    }
}
