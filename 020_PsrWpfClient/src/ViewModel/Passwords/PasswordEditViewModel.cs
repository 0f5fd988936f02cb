/*
 * Drives sealing for a password document: it creates seals for a whole password or one item
 * through a wizard, requests a seal release with a reason, and breaks seals. It also shows
 * clipboard notifications, opens URL items, starts the calculator, chooses the parent unit under
 * private-data rules and discards edits. Slow setup and requests run in Task.Run, while
 * continuations bound to the captured UI scheduler hide wait indicators and show dialogs. Modal
 * message boxes report answers by running callbacks that set local flags, and the code reads those
 * flags after the dialog returns.
 */
using DevExpress.Mvvm.UI;
using JalrotorExceptionLib;
using WelroDex;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Enums;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using BridaTix.ViewModel;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Seal;
using PsrWpfClient.ViewModel.Wizard;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Controls.ContainerItemControl;
using PsrWpfClient.Wpf.Helper;
using PsrWpfClient.Wpf.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BridaTix.Ribbon;

namespace PsrWpfClient.ViewModel.Passwords
{
    public partial class PasswordEditViewModel : PsrPresetViewModelBase, IDocumentBase, PsrClientLayer.Interfaces.IContainerItemMenu
    {
        #region Methods

        /// <summary>
        /// Opens the seal wizard for a single item. It skips the reset, knowledge and rights checks
        /// of CreateSeal and does not reload items after saving.
        /// </summary>
        private void CreateItemSeal(ContainerItemBinding containerItem)
        {
            if (!CanSealPasswordItem(containerItem))
            {
                return;
            }

            // Only a JalrotorContainerItem is passed to the wizard; any other item ends the method
            // without feedback.
            if (!(containerItem.ContainerItem is JalrotorContainerItem selectedItem))
            {
                return;
            }

            App.Client.ShowApplicationWaitIndicator(PasswordEditViewResource.SealLoadFormFieldInformation);
            // The dialog stays alive after this method returns, because the callbacks that close it
            // run later from the wizard; the continuation releases it once the modal wizard closed.
            var dialog = new WpfUiWindowWizardService();
            // Captured on the UI thread, so the continuation hides the indicator and shows the
            // wizard there rather than on the pool thread that built the model.
            var scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            // The wizard view model is built inside Task.Run, so its constructor's loading runs
            // off the UI thread; its callback gets a cancel flag and the finished wizard model.
            Task.Run(() => new NewSealWizardViewModel(selectedItem, (bCancel, sealWizardModel) =>
            {
                if (bCancel)
                {
                    dialog.Close();
                    return;
                }

                // wizard finished !
                SealUtils.SaveSeal(Model.SessionId, sealWizardModel, (ex) =>
                {
                    // Only a successful save closes the dialog; on error the message is shown and
                    // the wizard stays open.
                    if (ex == null)
                    {
                        dialog.Close();
                    }
                    else
                    {
                        ExceptionNotificationHelper.ShowMessage(ex);
                    }
                });
            })).ContinueWith((sealWizard) =>
            {
                App.Client.HideApplicationWaitIndicator();
                using (dialog)
                    dialog.ShowWizard(PasswordListViewResource.CreateSeal, sealWizard.Result,
                    OptionWpfHelper.ApplicationUiScale, new DialogOptions(810,580));
            }, scheduler);
        }

        /// <summary>
        /// Runs a chain of checks before opening the seal wizard for the whole password. Each
        /// failing check shows a message or switches to editing, then returns.
        /// </summary>
        private void CreateSeal()
        {
            if (!CanSealPassword())
            {
                return;
            }

            if (!(Model.Password?.Container is JalrotorContainer selectedPassword))
            {
                return;
            }

            // A password with linked password resets cannot be sealed.
            if (PasswordResetHelper.LoadLinkedPasswordResets(Model.SessionId, selectedPassword.Id).Any())
            {
                JalrotorMessageBoxHelper.ShowDialog(PasswordListViewResource.PasswordResetCanNotSeal,
                    PasswordListViewResource.PasswordResetCanNotSealTitle,
                    MessageBoxButton.OK, MessageBoxImage.Warning,
                    OptionWpfHelper.ApplicationUiScale);
                return;
            }

            var lastPasswordChange = Model.GetLastPasswordChange(selectedPassword);
            // Finds who may know the secret: log entries newer than the last change are grouped by
            // unit and the last entry of each group is kept. The current user's entries are
            // dropped, but entries without a unit stay. Example: after the change, unit A has two
            // entries and the user has one; the result holds one entry, A's later one in log
            // order.
            var knowingUsers = Model.GetPasswordLog(selectedPassword)
                .Where(l => l.TimeStamp > lastPasswordChange)
                .GroupBy(l => l.OrganisationUnitId)
                .Select(l => l.Last())
                .Where(l => l.OrganisationUnitId == null || l.OrganisationUnitId != CurrentSession.User.Id)
                .ToList();

            if (knowingUsers.Any())
            {
                var info = "";

                // Builds a comma-separated list of "name (timestamp)" parts; an entry without a
                // unit is looked up with Guid.Empty.
                foreach (var knowingSecret in knowingUsers.Where(knowingSecret => knowingSecret != null))
                {
                    var ouName = OrganisationUnitHelper.GetCachedOrganisationUnitName(Model.SessionId,
                        knowingSecret.OrganisationUnitId ?? Guid.Empty);
                    if (!string.IsNullOrWhiteSpace(info))
                    {
                        info += ", ";
                    }

                    info += $@"{ouName} ({knowingSecret.TimeStamp})";
                }

                if (!string.IsNullOrWhiteSpace(info))
                {
                    var changePassword = false;
                    var frag = PasswordEditViewResource.SingleUserKnowSecret;

                    // The wording follows the count of the filtered list, so two groups give the
                    // multiple-users text.
                    if (knowingUsers.Count > 1)
                    {
                        frag = PasswordEditViewResource.MultipleUsersKnowSecret;
                    }

                    // The passed action sets changePassword, which is read right after the modal
                    // dialog returns.
                    JalrotorMessageBoxHelper.ShowDialog(string.Format(frag, info), PasswordEditViewResource.Seal,
                        MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale,
                        () =>
                        {
                            changePassword = true;
                        });

                    // Choosing to change the password first enters edit mode when it is enabled
                    // and returns either way, so the wizard does not open. Answering No falls
                    // through to the remaining checks.
                    if (changePassword)
                    {
                        var isEditEnabled = EditEnabled();
                        if (isEditEnabled == true)
                        {
                            Edit();
                        }
                        return;
                    }
                }
            }

            // Picks the first password item. The value is Guid.Empty when Items is null or holds
            // no password item, and then the rights check below is skipped.
            var firstSealedItemId = selectedPassword.Items?.FirstOrDefault(i => i.IsPasswordItem())?.Id ?? Guid.Empty;

            if (firstSealedItemId != Guid.Empty)
            {
                var selectedItemRights = Model.GetContainerItemRights(firstSealedItemId);

                // Any right entry without a Legitimate stops sealing.
                if (selectedItemRights != null && selectedItemRights.Any(r => r.Legitimate == null))
                {
                    JalrotorMessageBoxHelper.ShowDialog(SealWizardResource.NoRightForAllLegitimates,
                        SealWizardResource.NoRightForAllLegitimatesHead, MessageBoxButton.OK,
                        MessageBoxImage.Exclamation, OptionWpfHelper.ApplicationUiScale);
                    return;
                }
            }

            if (!Model.CheckIfRightsAreEqual(selectedPassword))
            {
                JalrotorMessageBoxHelper.ShowDialog(SealWizardResource.ItemRightsNotMatchingDesc,
                    SealWizardResource.ItemRightsNotMatching, MessageBoxButton.OK, MessageBoxImage.Error,
                    OptionWpfHelper.ApplicationUiScale);
                return;
            }

            App.Client.ShowApplicationWaitIndicator(PasswordEditViewResource.SealLoadPasswordInformation);
            var dialog = new WpfUiWindowWizardService();
            var scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            Task.Run(() => new NewSealWizardViewModel(selectedPassword, (bCancel, sealWizardModel) =>
            {
                if (bCancel)
                {
                    dialog.Close();
                    return;
                }

                // The try catches exceptions that SaveSeal throws directly; errors that it reports
                // through the callback arrive as ex. Both are shown and leave the dialog open.
                try
                {
                    // wizard finished !
                    SealUtils.SaveSeal(Model.SessionId, sealWizardModel, (ex) =>
                    {
                        if (ex == null)
                        {
                            // Items are reloaded after a successful save, before the dialog
                            // closes.
                            InitializeItems();
                            dialog.Close();
                        }
                        else
                        {
                            ExceptionNotificationHelper.ShowMessage(ex);
                        }
                    });
                }
                catch (Exception e)
                {
                    ExceptionNotificationHelper.ShowMessage(e);
                }
            })).ContinueWith((sealWizard) =>
            {
                App.Client.HideApplicationWaitIndicator();
                using (dialog)
                    dialog.ShowWizard(PasswordListViewResource.EditSeal, sealWizard.Result,
                    OptionWpfHelper.ApplicationUiScale, new DialogOptions(810,580));
            }, scheduler);
        }

        /// <summary>
        /// Three-state result. It is null when the seal module is unlicensed, the option forbids
        /// creating seals, or the password is new. Otherwise it is true only when the container has
        /// a password item, and false when it has none or there is no container.
        /// </summary>
        public bool? PasswordSealEnabled()
        {
            if (!LicenseWpfHelper.ModuleSeal || !OptionWpfHelper.GetBoolOption("UserRightOptionCanCreateSeal") ||
                Model.IsNewPassword)
            {
                return null;
            }

            var selectedPassword = Model.Password?.Container;
            return selectedPassword?.Items != null && selectedPassword.Items.Any(i => i.IsPasswordItem());
        }

        private void ViewSealRequestState(Guid sealId)
        {
            var selectedPassword = Model?.Password?.Container;
            if (selectedPassword == null || sealId == Guid.Empty)
            {
                return;
            }

            // Disposed when the method ends, after the modal ShowDialog returns. The view model
            // gets dialog.Close so it can close its own window.
            using var dialog = new WpfUiWindowDialogService();
            var x = new SealStateOverviewViewModel(sealId, selectedPassword.Id, dialog.Close);

            dialog.ShowDialog(SealRequestStateViewResource.ReleaseInformation, x,
                OptionWpfHelper.ApplicationUiScale, SealStateOverviewViewModel.DefaultDialogOptions);
        }

        private void RequestSealPermission(Guid sealId)
        {
            var selectedPassword = Model?.Password?.Container;
            if (selectedPassword == null || sealId == Guid.Empty)
            {
                return;
            }

            if (!SealUtils.CanMultiBreak(Model.SessionId, sealId))
            {
                JalrotorMessageBoxHelper.ShowDialog(
                    ExceptionResource.SealReleaseBroken,
                    ExceptionResource.WarningTitle,
                    MessageBoxButton.OK, MessageBoxImage.Exclamation,
                    OptionWpfHelper.ApplicationUiScale);
                return;
            }

            try
            {
                // Any reason that forbids a new request comes back as an JalrotorException; it is shown
                // and the dialog for the reason is never opened.
                SealUtils.CheckIfCanSendRequest(Model.SessionId, sealId);
            }
            catch (JalrotorException x)
            {
                ExceptionNotificationHelper.ShowMessage(x);
                return;
            }

            var breakReason = "";
            var editViewModel = new EditViewModel(PasswordEditViewResource.PasswordSealedReleaseReason, EditType.EditTypeMemo, "",
                    PasswordEditViewResource.PasswordStartSealRelease,
                    OptionWpfHelper.ApplicationUiScale)
            {
                InputWidth = 620
            };

            // Validates while typing: a blank memo shows the plausibility error, and any other
            // text hides it.
            editViewModel.ValueChanged = (val) =>
            {
                if (string.IsNullOrWhiteSpace((string) val))
                {
                    editViewModel.ErrorText = PasswordEditViewResource.SealRequestReasonPlausi;
                    editViewModel.ErrorTextVisibility = Visibility.Visible;
                }
                else
                {
                    editViewModel.ErrorText = null;
                    editViewModel.ErrorTextVisibility = Visibility.Collapsed;
                }
            };

            editViewModel.SetButtons(MessageBoxButton.OKCancel);
            // Confirm checks the final value again and closes only when it is not blank, so OK
            // with an empty memo keeps the dialog open and shows the error.
            editViewModel.ConfirmAction = () =>
            {
                breakReason = (string)editViewModel.Value;
                if (string.IsNullOrWhiteSpace(breakReason))
                {
                    editViewModel.ErrorText = PasswordEditViewResource.SealRequestReasonPlausi;
                    editViewModel.ErrorTextVisibility = Visibility.Visible;
                }
                else
                {
                    editViewModel.CloseAction?.Invoke();
                }
            };

            // Cancel sets breakReason to null, which the blank check after the dialog treats like
            // an empty memo.
            editViewModel.CancelAction = () =>
            {
                breakReason = null;
            };

            // Ausführung
            editViewModel.Value = editViewModel.Value;
            // Blocks until the memo dialog closes. breakReason is non-blank only after a confirmed
            // reason; closing the window any other way leaves it empty.
            JalrotorMessageBoxHelper.ShowDialog("", "", editViewModel, false);

            if (string.IsNullOrWhiteSpace(breakReason))
            {
                return;
            }

            try
            {
                // FromCurrentSynchronizationContext throws when there is no synchronization
                // context; the outer catch shows that error.
                var scheduler = TaskScheduler.FromCurrentSynchronizationContext();
                App.Client.ShowApplicationWaitIndicator(PasswordEditViewResource.SendingSealRequest);
                // Sends the request on a worker thread. The continuation runs on the UI scheduler
                // and reports the outcome.
                Task.Run(() => SealUtils.SendSealPermissionRequest(Model.SessionId, sealId, selectedPassword,
                    breakReason)).ContinueWith(r =>
                {
                    App.Client.HideApplicationWaitIndicator();

                    // Only JalrotorException failures are shown to the user; other failures of the send
                    // task are not reported here.
                    if (!r.IsFaulted && r.Exception == null)
                    {
                        JalrotorMessageBoxHelper.ShowDialog(PasswordListViewResource.ReleaseRequestSaved,
                            PasswordListViewResource.ReleaseRequestSavedHead, MessageBoxButton.OK,
                            MessageBoxImage.Asterisk, OptionWpfHelper.ApplicationUiScale);

                        return;
                    }

                    // A faulted task wraps the thrown exception in an AggregateException, so the
                    // JalrotorException is read from InnerException.
                    if (r.Exception?.InnerException is JalrotorException)
                    {
                        ExceptionNotificationHelper.ShowMessage(r.Exception.InnerException);
                    }
                }, scheduler);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Returns false without asking when there is no container or the id is empty; otherwise it
        /// returns true only if the dialog ran its Yes action.
        /// </summary>
        private bool BreakSealQuestion(Guid sealId)
        {
            if (Model.Password?.Container == null || sealId == Guid.Empty)
            {
                return false;
            }

            var breakSeal = false;
            JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.BreakSeal,
                PasswordEditViewResource.BreakSealHead, MessageBoxButton.YesNo, MessageBoxImage.Asterisk,
                OptionWpfHelper.ApplicationUiScale, () =>
                {
                    breakSeal = true;
                });

            return breakSeal;
        }

        private async Task<bool> BreakSeal(Guid sealId, bool showQuestionForBreakSeal, bool showResultMessage)
        {
            // The question is asked only on request. Declining returns false and shows no result
            // message.
            if (showQuestionForBreakSeal && !BreakSealQuestion(sealId))
            {
                return false;
            }

            // After a successful break, each password item's seal and protection state is
            // reloaded. Each LoadAsync is awaited, so the items update one after another.
            if (SealUtils.BreakSeal(Model.SessionId, sealId))
            {
                foreach (var item in Model.Password.ContainerItems.Where(i => i.IsPasswordItem))
                {
                    // The item's seal command calls SealCommandExecuted with its seal id, or with
                    // Guid.Empty when it has none.
                    await Model.LoadAsync(() => item.CheckSeal(new PsrDelegateCommand(() =>
                            SealCommandExecuted(item.SealId ?? Guid.Empty, item.ContainerItem))));
                    item.UpdateSealProperties();

                    await Model.LoadAsync(() => item.CheckProtected(item.FormularItemRightsCommand));
                    item.UpdateProtectionProperties();
                }

                if (showResultMessage)
                {
                    JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.BreakSealResultSuccess,
                        PasswordEditViewResource.BreakSealResultHead, MessageBoxButton.OK,
                        MessageBoxImage.Asterisk, OptionWpfHelper.ApplicationUiScale);
                }

                return true;
            }

            // The failure message appears only when showResultMessage is set; otherwise the caller
            // gets just false.
            if (!showResultMessage)
            {
                return false;
            }

            JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.BreakSealResultFail,
                PasswordEditViewResource.BreakSealResultHead,
                MessageBoxButton.OK, MessageBoxImage.Error, OptionWpfHelper.ApplicationUiScale);
            return false;
        }

        private void ShowCopyNotification(string itemName, OptionListDefaults.ClipboardClearing duration)
        {
            // Never yields text with only the item name. Any other value inserts the enum's
            // numeric value, so a member with value 30 puts 30 in the message.
            if (duration == OptionListDefaults.ClipboardClearing.Never)
            {
                PsrNotificationHelper.ShowNotification(Model.SessionId, PsrAction.CopyToClipboard,
                    PsrActionType.Password,
                    string.Format(PasswordEditViewResource.CopyClipboardNotificationNoClear, itemName),
                    StaticCommands.ClearClipboardCommand);
            }
            else
            {
                PsrNotificationHelper.ShowNotification(Model.SessionId, PsrAction.CopyToClipboard,
                    PsrActionType.Password,
                    string.Format(PasswordEditViewResource.CopyClipboardNotification, itemName, (int)duration),
                    StaticCommands.ClearClipboardCommand);
            }
        }

        private void SearchUrlItemAndOpen()
        {
            // Only the first URL item is used.
            var selectedItem = Model.Password?.Container?.Items
                ?.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUrl);
            if (selectedItem == null)
            {
                return;
            }

            var url = selectedItem.GetValueAsString();
            // The value must be an absolute, well-formed URI; a host name without a scheme ends
            // the method silently.
            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                return;
            }

            try
            {
                WebBrowserHelper.OpenUrlInWebBrowser(url, App.Client.SessionId, Model.Password.Container);
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e);
            }
        }

        private static void ShowCalculator()
        {
            try
            {
                // Starts the calculator by file name; a start failure is shown rather than thrown.
                System.Diagnostics.Process.Start("calc.exe");
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e);
            }
        }

        /// <summary>
        /// Forces the discard and ignores the close-tab option, so changes are dropped without
        /// asking and the tab stays open unless the password is new.
        /// </summary>
        private void DataRightWriteLost()
        {
            PasswordDiscardExecute(true, true);
        }

        /// <summary>
        /// PrÃ¼ft ob das Ziegen Ã¼ber den PasswortManager WizardDialog Modus geÃ¶ffnet darf
        /// </summary>
        private void CheckPrivateAllowed()
        {
            if (OptionWpfHelper.GetBoolOption("UserRightOptionCanUsePrivateData"))
            {
                // darf immer
                PrivateAllowed = true;
            }
            else
            {
                // Without the option, only an existing password whose parent id equals the current
                // user's id counts as allowed.
                if (!Model.IsNewPassword && CurrentSession.User.Id == Model.ParentId)
                {
                    // ist mein PrivatePasswort
                    PrivateAllowed = true;
                }
                else
                {
                    PrivateAllowed = false;
                }
            }

            // SetDefaultOu reads PrivateAllowed, so it must run after the flag is set.
            SetDefaultOu();
        }

        private void SetDefaultOu()
        {
            if (Model.IsNewPassword)
            {
                // Example: a new password filtered to the user's own private folder yields the
                // user's id. If PrivateAllowed is false, that id is rejected and the default unit
                // is tried.
                var parentId = GetParentIdFromFilter(_documentOperations);

                if (parentId != Guid.Empty)
                {
                    // wenn der gefilterte Treeviewparent nicht der Privateordner ist und das Anlegen von private
                    // Daten verboten ist oder es ist der Privateordner und man darf private Daten anlegen Ã¼bernehme die
                    // Owner des Privateordners
                    if (PrivateAllowed || parentId != CurrentSession.User.Id)
                    {
                        ParentId = parentId;
                        return;
                    }
                }

                var defaultOu = Model.GetDefaultOrganisationUnit();

                // es wird kein gÃ¼ltiger uebergeben oder es wird private Daten in einer fremden Filiale geÃ¶ffnet
                if (defaultOu != null)
                {
                    ParentId = defaultOu.Id;
                    return;
                }

                // This compares the current ParentId, not the filter value, with the user's id.
                if (!PrivateAllowed && ParentId == CurrentSession.User.Id)
                {
                    // vorsichtshalber setzen damit verbot von private Daten greifen kÃ¼nnen
                    ParentId = Guid.Empty;
                    return;
                }

                // notwendig damit die Abfrage nach updates in der OU nicht versehentlich OUIdCheck verÃ¤ndert
                // (UpdateMto ohne Ã„nderungen durch den User)
                RaisePropertyChanged(() => ParentId);
                // Runs the same change handling as a user selection, with null as the previous
                // value.
                SelectedParentOrganisationUnitIdChanged(ParentId, null);
            }
            else
            {
                // An existing password always takes its parent from the model.
                ParentId = Model.ParentId;
            }
        }

        private void PasswordDiscardExecute(bool forceDiscard, bool ignoreCloseOption = false)
        {
            // The closing question appears only when the document is being edited, its data is
            // active and the discard is not forced; answering No keeps the edits.
            if (_documentOperations.DocumentIsEditing(this) && !_documentOperations.DataNotActive(this) &&
                !forceDiscard && !AskIfDocumentClosingIsAllowed())
            {
                return;
            }

            // Neuanlage abbrechen bedeutet immer Tabschliessen
            if (Model.IsNewPassword)
            {
                Close();
                return;
            }

            // Drops the model's changes first. The tab then closes if the option asks for it and
            // document operations exist.
            Model.DiscardChangesExecute();

            if (!ignoreCloseOption && OptionWpfHelper.CloseTabAfterDiscarding && _documentOperations != null)
            {
                Close();
                return;
            }

            // When the tab stays open, the editing state is cleared, bindings and items are
            // refreshed, the layout control is told about the changed items, and command states
            // are checked again.
            _documentOperations?.SetDocumentEditingState(this, false);
            RaisePropertyChanged(() => ParentId);
            RaisePropertyChanged(() => ValidTimeStamp);

            InitializeItems();
            var containerItemControl = ContainerItemsControlService?.GetControl() as ContainerItemsLayoutGroup;
            containerItemControl?.ContainerItemsChanged();

            UpdateCommandCanExecute();
        }

        #endregion
    }
}
