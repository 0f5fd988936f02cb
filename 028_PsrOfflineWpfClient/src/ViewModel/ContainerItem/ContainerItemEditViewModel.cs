/*
 * Drives the dialog that creates or edits one container item, with Apply and Close buttons that
 * report back through a single callback. The first constructor builds a model in create mode; the
 * second chains to it and then swaps in a model loaded from an existing item, optionally
 * read-only. Initialize must run after construction to load the model and build the data header.
 * Apply validates the item's regex, saves the fields and passes the item to the callback, while
 * Close passes null. Policy selection and the editable list of named entries go through the model,
 * and the list commands are enabled only while the model is editable.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using AlleRo;
using TelneNia.BindingObjects;
using TelneNia.Enums;
using TelneNia.Model;
using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.ViewModel.Common;
using BridaTix.Enums;
using BridaTix.ViewModel;
using PsrOfflineWpfClient.Wpf.ExceptionHandling;
using PsrOfflineWpfClient.Wpf.Helper;
using PsrOfflineWpfClient.Wpf.Interfaces;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.Helpers;

namespace PsrOfflineWpfClient.ViewModel.ContainerItem
{
    public class ContainerItemEditViewModel : PsrViewModelBase, IDocumentBase, IDialogButtons
    {
        /// <summary>
        /// Receives the saved item on Apply and null on Close, so callers tell the two outcomes
        /// apart by null; when it is null, Apply still saves and Close does nothing.
        /// </summary>
        private readonly Action<OmContainerItem> _finished;

        public ContainerItemEditViewModel(Action<OmContainerItem> createItemFinished)
        {
            _finished = createItemFinished;
            // Model has no setter and is still null at this point, so this branch always runs; the
            // editing constructor replaces this model right afterwards.
            if (Model == null)
            {
                Model = new ContainerItemEditModel(App.Client.SessionId, true);
            }

            ContainerItems = new AddRangeObservableCollection<ContainerItemBinding>();
            // Building the buttons reads ApplyCommand and CancelCommand, so both commands are
            // created during construction; ApplyCommand's predicate re-reads Model on every check,
            // so it follows the model swapped in by the other constructor.
            DialogButtons = new ObservableCollection<DialogButton>()
            {
                new DialogButton(ContainerItemEditViewResource.Apply, ApplyCommand),
                new DialogButton(ContainerItemEditViewResource.Close, CancelCommand)
            };
        }

        /// <summary>
        /// The chained constructor runs first, so a create-mode model is built and then replaced;
        /// IsReadonly can only be set once the new model exists.
        /// </summary>
        public ContainerItemEditViewModel(OmContainerItem containerItem, Action<OmContainerItem> editItemFinished, bool isReadonly = false)
            : this(editItemFinished)
        {
            Model = new ContainerItemEditModel(App.Client.SessionId, containerItem, false);
            Model.IsReadonly = isReadonly;
        }

        private void ApplyExecute()
        {
            // The predicate is checked again here, so calling this method while the model
            // disallows Apply does nothing.
            if (!ApplyCommand.CanExecute(null))
            {
                return;
            }

            // A null or empty regex skips validation; an invalid one shows a warning and returns,
            // leaving the fields unsaved and the callback uninvoked.
            if (!string.IsNullOrEmpty(Model.ContainerItem.Regex))
            {
                if (!RegexHelper.IsValidRegex(Model.ContainerItem.Regex))
                {
                    JalrotorMessageBoxHelper.ShowDialog(ContainerItemEditViewResource.InvalidRegex, 
                        ContainerItemEditViewResource.InvalidRegexTitle, 
                        MessageBoxButton.OK, 
                        MessageBoxImage.Warning);
                    return;
                }
            }

            // Saving comes before the callback, so the caller receives the item with its fields
            // already written back.
            Model.SaveContainerItemFieldes();
            _finished?.Invoke(Model.ContainerItem);
        }

        private void CancelExecute()
        {
            _finished?.Invoke(null);
        }

        public void Initialize()
        {
            // A failing model initialization is shown to the user but not rethrown; the header
            // below is still built from whatever ContainerItem the model then holds.
            try
            {
                Model.Initialize();
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
            
            DataHeaderViewModel = new DataHeaderViewModel();
            DataHeaderViewModel.ChangeData(Model.ContainerItem);
        }

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh()
        {
            // Editable instances ignore a refresh; only read-only ones rerun Initialize, which
            // also creates a new header view model.
            if (!Model.IsReadonly)
            {
                return;
            }

            Initialize();
        }

        public ImageSource TabImage => Application.Current.FindResource("ImageContainerItemMulti") as ImageSource;
        public bool DataAvailable => true;

        private double _scale;
        public double Scale
        {
            get => _scale;
            set => SetProperty(ref _scale, value, () => Scale);
        }

        /// <summary>
        /// The full runtime type name is followed by the item id; a missing item or an id of
        /// Guid.Empty gives null instead.
        /// </summary>
        public string DocumentId => Model.ContainerItem != null && Model.ContainerItem.Id != Guid.Empty
            ? GetType()?.ToString() + Convert.ToString(Model.ContainerItem.Id)
            : null;

        public ContainerItemEditModel Model { get; }

        public ObservableCollection<DialogButton> DialogButtons { get; }

        private PsrOfflineWpfClient.ViewModel.Common.DataHeaderViewModel _dataHeaderViewModel;
        public PsrOfflineWpfClient.ViewModel.Common.DataHeaderViewModel DataHeaderViewModel
        {
            get => _dataHeaderViewModel;
            set => SetProperty(ref _dataHeaderViewModel, value, () => DataHeaderViewModel);
        }

        public AddRangeObservableCollection<ContainerItemBinding> ContainerItems { get; }

        private DelegateCommand _applyCommand;

        public DelegateCommand ApplyCommand => _applyCommand ??
                      (_applyCommand = new DelegateCommand(ApplyExecute, () => Model.ApplyCanExecute()));

        private DelegateCommand _cancelCommand;

        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(CancelExecute));

        private DelegateCommand _selectPolicyCommand;

        /// <summary>
        /// The method group binds to the model instance present when this command is first read,
        /// whereas the lambdas in the other commands re-read Model on each check.
        /// </summary>
        public DelegateCommand SelectPolicyCommand =>
            _selectPolicyCommand ?? (_selectPolicyCommand = new DelegateCommand(SelectPolicy, Model.IsPolicyTypeSelected));

        private DelegateCommand _removePolicyCommand;

        /// <summary>
        /// Removing requires both a policy-type item and a policy that is already set.
        /// </summary>
        public DelegateCommand RemovePolicyCommand =>
            _removePolicyCommand ?? (_removePolicyCommand = new DelegateCommand(RemovePolicy, () => Model.IsPolicyTypeSelected() && Model.ContainerItem.Policy != null));

        private DelegateCommand _addListItemCommand;
        public DelegateCommand AddListItemCommand => _addListItemCommand ?? (_addListItemCommand = new DelegateCommand(AddListItem, () => !Model.IsReadonly));

        private DelegateCommand _editListItemCommand;
        public DelegateCommand EditListItemCommand => _editListItemCommand ?? (_editListItemCommand = new DelegateCommand(EditListItem, () => Model?.IsReadonly == false && Model?.SelectedListItem != null));

        private DelegateCommand _removeListItemCommand;
        public DelegateCommand RemoveListItemCommand => _removeListItemCommand ?? (_removeListItemCommand = new DelegateCommand(DeleteListItem, () => Model?.IsReadonly == false && Model?.SelectedListItem != null));

        private void SelectPolicy()
        {
            if (!SelectPolicyCommand.CanExecute(null))
            {
                return;
            }

            // A null policy from the helper means nothing was picked and leaves the model
            // unchanged; otherwise the item settings' visibility is recomputed for the new policy.
            PolicySelectionHelper.SelectPolicy(policy =>
            {
                if (policy == null)
                {
                    return;
                }
                Model.SelectedPolicy = policy;
                Model.UpdateContainerItemSettingsVisibility();
            });
        }

        private void RemovePolicy()
        {
            if (!RemovePolicyCommand.CanExecute(null))
            {
                return;
            }

            // Clearing the policy also has to recompute which item settings are visible.
            Model.SelectedPolicy = null;
            Model.UpdateContainerItemSettingsVisibility();
        }

        private DelegateCommand _userHasChangedNameCommand;
        /// <summary>
        /// Like SelectPolicyCommand, this binds to the model instance present when the command is
        /// first read.
        /// </summary>
        public DelegateCommand UserHasChangedNameCommand => _userHasChangedNameCommand ??
                                                               (_userHasChangedNameCommand = new DelegateCommand(Model.UserHasChangedName));

        private void AddListItem()
        {
            // Stays empty unless the confirm action accepts a value, so cancelling the dialog adds
            // nothing.
            var newName = "";
            var evm = new EditViewModel("Bitte geben Sie die Bezeichnung des neuen Feldes ein", EditType.EditTypeString, "", ContainerItemEditViewResource.ChangeListItemDescriptionHead, false);
            // Blank input sets and shows an error and returns without closing; only a non-blank
            // value is stored before CloseAction runs.
            evm.ConfirmAction = () =>
            {
                if (string.IsNullOrWhiteSpace(evm.Value as string))
                {
                    evm.ErrorText = ContainerItemEditViewResource.ListItemDescriptionEmpty;
                    evm.ErrorTextVisibility = Visibility.Visible;
                    return;
                }
                newName = evm.Value as string;

                evm.CloseAction?.Invoke();
            };
            evm.SetButtons(MessageBoxButton.OKCancel);

            // newName is read only after this call returns and the edit view model has been
            // disposed.
            JalrotorMessageBoxHelper.ShowDialog("", "", evm);
            evm.Dispose();
            if (!string.IsNullOrWhiteSpace(newName))
            {
                Model.AddListItem(newName);
            }
        }

        private void EditListItem()
        {
            if (Model.SelectedListItem == null)
            {
                return;
            }

            // The current name prefills the editor and is inserted into the prompt through the
            // format resource.
            var oldName = Model.SelectedListItem;

            var newName = "";
            var evm = new EditViewModel(string.Format(ContainerItemEditViewResource.EditListItemDescription, oldName), EditType.EditTypeString, oldName, ContainerItemEditViewResource.ChangeListItemDescriptionHead, false);
            evm.ConfirmAction = () =>
            {
                if (string.IsNullOrWhiteSpace(evm.Value as string))
                {
                    evm.ErrorText = ContainerItemEditViewResource.ListItemDescriptionEmpty;
                    evm.ErrorTextVisibility = Visibility.Visible;
                    return;
                }
                newName = evm.Value as string;

                evm.CloseAction?.Invoke();
            };
            evm.SetButtons(MessageBoxButton.OKCancel);

            JalrotorMessageBoxHelper.ShowDialog("", "", evm);
            evm.Dispose();
            if (!string.IsNullOrWhiteSpace(newName))
            {
                // Only a non-blank confirmed name reaches the model, which renames its currently
                // selected entry.
                Model.RenameCurrentListItem(newName);
            }
        }

        private void DeleteListItem()
        {
            if (Model.SelectedListItem == null)
            {
                return;
            }

            // The model removes its selected entry; the null check above makes this a no-op when
            // nothing is selected.
            Model.RemoveListItem();
        }

        public override void Dispose()
        {
            // Only the header view model is released here, and it is null if Initialize never ran.
            _dataHeaderViewModel?.Dispose();
        }
    }
}
