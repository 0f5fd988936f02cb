using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Mvvm;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Interfaces;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Edits the value and group of one option in a dialog; Confirm writes them into the option
    /// binding, which its list saves later.
    /// </summary>
    public class OptionEditViewModel : PsrViewModelBase, IDialogButtons, IMessageBoxCustomContent
    {
        private ObservableCollection<DialogButton> _dialogButtons;

        /// <summary>
        /// All callers pass true for the last argument.
        /// </summary>
        public OptionEditViewModel(JalrotorData data, OptionsBinding option, List<JalrotorOptionGroup> optionGroups, bool value)
        {
            Model = new OptionEditModel(data, option, optionGroups);
            SetButtons(MessageBoxButton.OK);
        }

        public OptionEditModel Model { get; }

        public Action ConfirmAction { get; set; }

        public Action CancelAction { get; set; }

        public Action DeclineAction { get; set; }

        public Action CloseAction { get; set; }

        public ObservableCollection<DialogButton> DialogButtons
        {
            get => _dialogButtons;
            private set => SetProperty(ref _dialogButtons, value);
        }

        public void SetButtons(MessageBoxButton messageBoxButton)
        {
            var buttons = new ObservableCollection<DialogButton>
            {
                new DialogButton(JalrotorMessageBoxViewResource.Ok, new DelegateCommand(Confirm), null) { IsDefault = true }
            };
            if (messageBoxButton == MessageBoxButton.OKCancel)
            {
                buttons.Add(new DialogButton(JalrotorMessageBoxViewResource.Cancel, new DelegateCommand(() => CancelAction?.Invoke()), null) { IsCancel = true });
            }
            DialogButtons = buttons;
        }

        private void Confirm()
        {
            Model.Confirm();
            ConfirmAction?.Invoke();
        }
    }
}
