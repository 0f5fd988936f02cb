using DevExpress.Mvvm;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using AlleRo;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using System;
using System.Collections.Generic;

namespace PsrWpfClient.ViewModel.Notifications
{
    /// <summary>
    /// Dialog to switch the notification triggers of one object on or off; close(true) after saving.
    /// </summary>
    public class NotificationConfigViewModel : PsrViewModelBase
    {
        private readonly Action<bool> _close;

        public NotificationConfigViewModel(Action<bool> close, JalrotorData data)
        {
            _close = close;
            Model = new NotificationConfigModel(App.Client.SessionId, new List<JalrotorData> { data });
            Model.LoadTriggers();
            SaveCommand = new DelegateCommand(Save);
            CancelCommand = new DelegateCommand(() => _close?.Invoke(false));
        }

        public NotificationConfigModel Model { get; }

        public AddRangeObservableCollection<NotifyTriggerBinding> NotifyTriggerBindings => Model.NotifyTriggerBindings;

        public DialogOptions NotificationDialogOptions => new DialogOptions(600, 500);

        /// <summary>
        /// The selected trigger is edited (type, include and exclude lists) in a NotificationEditViewModel.
        /// </summary>
        public NotifyTriggerBinding SelectedNotifyTrigger
        {
            get => Model.SelectedNotifyTrigger;
            set
            {
                Model.SelectedNotifyTrigger = value;
                SelectedNotifyTriggerEdit?.Dispose();
                SelectedNotifyTriggerEdit = value == null ? null : new NotificationEditViewModel(value);
                SelectedNotifyTriggerEdit?.Initialize();
                RaisePropertyChanged(nameof(SelectedNotifyTrigger));
                RaisePropertyChanged(nameof(SelectedNotifyTriggerEdit));
            }
        }

        public NotificationEditViewModel SelectedNotifyTriggerEdit { get; private set; }

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand CancelCommand { get; }

        private void Save()
        {
            try
            {
                Model.SaveTriggers();
                _close?.Invoke(true);
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            SelectedNotifyTriggerEdit?.Dispose();
            Model.Dispose();
        }
    }
}
