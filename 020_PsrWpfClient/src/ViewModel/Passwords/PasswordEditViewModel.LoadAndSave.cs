/*
 * Loads a password into the edit view model and saves it back with checks, then keeps the
 * surrounding document tab in step with the result. Loading initializes the model, loads rights
 * only after a successful initialization, and then refreshes commands, the tab title and the load
 * time. Saving runs the parent unit and private data checks, handles moving to another
 * organisation unit with an optional rights change, and shows plausibility errors as a list. After
 * a successful save it refreshes the header, footer and tab, and it may close the tab.
 * Model.IsSaving blocks overlapping saves.
 */
namespace PsrWpfClient.ViewModel.Passwords
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using DevExpress.Mvvm;
    using DevExpress.Xpf.Docking;
    using JalrotorExceptionLib;
    using AlleRo;
    using JalrotorWindowLib;
    using PsrClientLayer;
    using PsrClientLayer.Base;
    using PsrClientLayer.Enums;
    using PsrClientLayer.Interfaces;
    using PsrClientLayer.Utils;
    using PrisaRio;
    using AlleLio.Language;
    using QuaveVia.PsrService;
    using PsrSharedBase;
    using BridaTix;
    using BridaTix.Helpers;
    using BridaTix.Ribbon;
    using BridaTix.ViewModel;
    using PsrWpfClient.ExceptionHandling;
    using PsrWpfClient.Utils;
    using PsrWpfClient.ViewModel.Base;
    using PsrWpfClient.Wpf.Commands;
    using PsrWpfClient.Wpf.Helper;
    using PsrWpfClient.Wpf.Interfaces;

    public partial class PasswordEditViewModel : PsrPresetViewModelBase, IDocumentBase, IContainerItemMenu
    {
        /// <summary>
        /// Declared async void, so callers cannot await it. Any exception from loading is logged
        /// here and is not passed on.
        /// </summary>
        private async void LoadPasswordAsync()
        {
            Model.ChangeReadonlyExecute();
            try
            {
                // Rights are loaded only when initialization reports true. If it reports false,
                // nothing else in the try block runs.
                if (await Model.LoadAsync<bool>(() => Model.Initialize(true, EditOtpSecretCommand, NoSecretInfoWindowCommand, SecretExceptionWindowCommand), null))
                {
                    if (await Model.LoadAsync<bool>(Model.LoadRights, null))
                    {
                        Model.LoadRightsFinished();
                    }
                    // InitializeFinished is called whether or not the rights load reported true.
                    // LoadRightsFinished above is skipped when the rights load fails.
                    Model.InitializeFinished(delegate
                    {
                        UpdateCommandCanExecute();
                        Model.Password.EnablePasswordGenerator(GeneratePasswordCommand);
                        _documentOperations.RenameDocument(this, Model.Password.Container.DataName());
                        _documentOperations.AddLoadingTime(Model.LoadingTime);
                    });
                }
            }
            catch (Exception exception)
            {
                DebugHelper.AddDebugEntry(exception, PsrTraceCategories.WpfAndUi, "Edit");
            }
            // Runs on success and after a logged exception, so command states are refreshed in
            // both cases.
            UpdateCommandCanExecute();
        }

        /// <summary>
        /// Declared async void. Exceptions inside the try block are shown to the user. The finally
        /// block resets the saving flag and calls the after-save callback on every path that passes
        /// the guard.
        /// </summary>
        private async void Save()
        {
            // Guard against saving twice at once. This return happens before the try block, so a
            // second call leaves the flag owned by the save already running.
            if (Model.IsSaving)
            {
                return;
            }
            Model.IsSaving = true;
            // This is applied before any check, so the stamp is changed even if the save is then
            // aborted.
            ValidTimeStamp = ValidTimeStamp.LocalEndOfDay();
            try
            {
                // Duplicates skip both the parent unit check and the whole organisation unit move
                // handling below.
                if (!Model.Duplicate && !Model.CheckSelectedParentUnit())
                {
                    JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.ParentUnitPlausibility, PasswordEditViewResource.ParentUnitPlausibilityTitle, MessageBoxImage.Hand, OptionWpfHelper.ApplicationUiScale);
                    return;
                }
                // A new password whose parent id is the current user's id is refused unless the
                // private data option is enabled.
                if (Model.IsNewPassword && ParentId == PsrClientLayer.CurrentSession.User.Id && !OptionWpfHelper.GetBoolOption("UserRightOptionCanUsePrivateData", false, true, false))
                {
                    JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.NoRightPrivatePasswords, ExceptionResource.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, OptionWpfHelper.ApplicationUiScale);
                    return;
                }
                // For a new password the rights dialog is never shown and applyNewRights stays
                // false, so only the move below runs.
                if (!Model.Duplicate && Model.OuHasChanged)
                {
                    JalrotorOrganisationUnit cachedOrganisationUnit = OrganisationUnitHelper.GetCachedOrganisationUnit(App.Client.SessionId, Model.ParentId);
                    bool applyNewRights = false;
                    List<JalrotorDataRight> newRights = null;
                    ChangeRightsMode changeRightsModeOption = ChangeRightsMode.DoNotChangeRights;
                    if (!Model.IsNewPassword)
                    {
                        if (cachedOrganisationUnit != null && OuChangeHelper.CheckIfCanChangeRightsWhileMoving(cachedOrganisationUnit))
                        {
                            bool cancel = false;
                            // The flags are read right after this call returns. Only a selection
                            // action that has run by then affects the outcome.
                            ActionSelectionHelper.ShowActionSelectionHelper(ChangeRightsResource.Header, ChangeRightsResource.ChangeRightsQuestion, new List<SelectionAction>
                            {
                                new SelectionAction
                                {
                                    DisplayText = ChangeRightsResource.DoNotChangeRights,
                                    ExecuteAction = delegate
                                    {
                                        changeRightsModeOption = ChangeRightsMode.DoNotChangeRights;
                                    }
                                },
                                new SelectionAction
                                {
                                    DisplayText = ChangeRightsResource.OverwriteRights,
                                    ExecuteAction = delegate
                                    {
                                        changeRightsModeOption = ChangeRightsMode.OverwriteRights;
                                    }
                                },
                                new SelectionAction
                                {
                                    DisplayText = ChangeRightsResource.ExpandRights,
                                    ExecuteAction = delegate
                                    {
                                        changeRightsModeOption = ChangeRightsMode.ExpandRights;
                                    }
                                },
                                new SelectionAction
                                {
                                    DisplayText = ChangeRightsResource.Cancel,
                                    ExecuteAction = delegate
                                    {
                                        cancel = true;
                                    }
                                }
                            });
                            if (cancel)
                            {
                                return;
                            }
                        }
                        // If the dialog was not shown (unit not cached, or rights change not
                        // allowed), the mode is still DoNotChangeRights and nothing is applied.
                        applyNewRights = changeRightsModeOption != ChangeRightsMode.DoNotChangeRights;
                        if (applyNewRights)
                        {
                            try
                            {
                                if (cachedOrganisationUnit != null)
                                {
                                    // A null result means no rights were produced, so the move
                                    // still happens but no rights change is made.
                                    newRights = OuChangeHelper.GetNewDataRights(cachedOrganisationUnit, JalrotorEntityObjectType.EntityObjectTypePassword, Guid.Empty);
                                    if (newRights == null)
                                    {
                                        applyNewRights = false;
                                    }
                                }
                            }
                            catch (JalrotorException ex) when (ex.ExceptionCode == JalrotorExceptionCode.ptUserCancelRightsDialog)
                            {
                                // Only a user cancel in the rights dialog ends the save quietly
                                // here. Any other exception reaches the outer catch and is shown.
                                return;
                            }
                        }
                    }
                    // The move happens before the rights are applied, so the rights are written to
                    // the container once it is in its new unit.
                    Model.MoveDataToSelectedParentOu();
                    if (applyNewRights)
                    {
                        await AsyncHelper.ExecuteFuncAsync(delegate
                        {
                            RightHelper.ApplyRightsForObjects(App.Client.SessionId, new List<JalrotorContainer> { Model.Password.Container }, newRights, changeRightsModeOption);
                        });
                    }
                }
                // SavePassword returns plausibility messages as text. Exceptions passed to the
                // callback are shown through RunOnUiThread, so they reach the UI thread whichever
                // thread calls the callback.
                string plausibilityErrors = Model.SavePassword(delegate(Exception ex)
                {
                    if (ex != null)
                    {
                        PsrBindableBase.RunOnUiThread(delegate
                        {
                            ExceptionNotificationHelper.ShowMessage(ex, true);
                        });
                    }
                });
                if (!string.IsNullOrEmpty(plausibilityErrors))
                {
                    // Messages are separated by newlines. RemoveEmptyEntries drops blank lines, so
                    // no empty list items are created.
                    string[] errorLines = plausibilityErrors.Split(new string[1] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    List<ErrorListItem> errorList = new List<ErrorListItem>();
                    foreach (string errorLine in errorLines)
                    {
                        // Example: "Name: must not be empty" gives IndexOf 4, so messageStart is 5
                        // and the text after trimming is "must not be empty". With no colon,
                        // IndexOf is -1, messageStart is 0 and the whole line is kept.
                        int messageStart = errorLine.IndexOf(':') + 1;
                        string errorText = ((messageStart > 0) ? errorLine.Substring(messageStart, errorLine.Length - messageStart) : errorLine);
                        errorList.Add(new ErrorListItem
                        {
                            DataName = "",
                            ErrorText = errorText.Trim()
                        });
                    }
                    ErrorListHelper.ShowErrorList(errorList, PasswordEditViewResource.PlausibilityErrorTitle, true);
                    // The save is treated as failed, so the header, footer, tab state and closing
                    // below are skipped.
                    return;
                }
                // This code is reached only after SavePassword returned no plausibility errors.
                CheckForFaviconDownload();
                DataHeaderViewModel?.ChangeData(Model?.Password?.Container);
                Edit();
                CreateDataFooter();
                RefreshSsoAgent(Model?.Password);
                if (Model.Password != null)
                {
                    string dataName = Model.Password.Container.DataName();
                    // This is skipped when Model.Password is null, so the tab keeps its editing
                    // state and title.
                    _documentOperations.SetDocumentEditingState(this, isEditing: false);
                    _documentOperations.RenameDocument(this, dataName);
                }
                // The tab is closed only here, after a save with no plausibility errors.
                if (OptionWpfHelper.CloseTabAfterSaving)
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
                // Only a locked data error also marks the document as not active. Every other
                // exception is just shown.
                if (ex is JalrotorException { ExceptionCode: JalrotorExceptionCode.ptDataIsLocked })
                {
                    _documentOperations.SetDataNotActive(this, notActiveState: true);
                }
            }
            finally
            {
                Model.IsSaving = false;
                // Called after aborts, plausibility failures and exceptions too, not only after
                // success. It receives null when the model, password or container is missing.
                _afterSafeAction?.Invoke(Model?.Password?.Container?.Id);
            }
        }
    }
}
