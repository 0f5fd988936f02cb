/*
 * Drives the password-reset footer panel for the currently shown data item. ChangeData clears the
 * model's reset list and reloads it for that item, and FilterByOrganisationUnit narrows the list
 * that is already loaded. Commands built on first access open the selected reset as a document,
 * show a quick-view preview, create a new reset, link existing resets, or remove a link after
 * confirmation. Linking goes through a search dialog whose DatasSelected callback connects the
 * chosen resets and then refreshes. Initialize must run to load the module right that gates
 * creating new resets, and Dispose releases the search view model, its window and the model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using DevExpress.Mvvm;
using PsrClientLayer;
using PsrClientLayer.Enums;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using AlleLio.Language;
using AlleRo;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;

namespace PsrWpfClient.ViewModel.PasswordReset
{
    public class DataFooterPasswordResetViewModel : PsrViewModelBase, IDataFooterItem
    {

        private readonly IDocumentOperations _documentOperations;
        /// <summary>
        /// A new window is created for each link search after the previous one is disposed, and
        /// DatasSelected closes it.
        /// </summary>
        private WpfUiWindowDialogService _searchWindow;
        private readonly DataSearchViewModel _dataSearchViewModel;
        /// <summary>
        /// Stays false until the rights load in Initialize completes, and stays false if that load
        /// throws. NewPasswordReset and the can-execute of NewPasswordResetCommand both read it.
        /// </summary>
        private bool _hasUserPasswordResetModuleRights;
        /// <summary>
        /// Guards against reopening the quick view for one second: while it is enabled,
        /// OpenQuickView returns at once.
        /// </summary>
        private readonly Timer _quickViewTimer;
        private PsrDelegateCommand _openNotificationCommand;
        private PsrDelegateCommand _connectPasswordResetCommand;
        private PsrDelegateCommand _newPasswordResetCommand;
        private PsrDelegateCommand _removePasswordResetConnectionCommand;
        private PsrDelegateCommand _openQuickViewCommand;
        private PsrDelegateCommand _refreshCommand;


        public DataFooterPasswordResetViewModel(IDocumentOperations documentOperations)
        {
            _documentOperations = documentOperations;
            Model = new DataFooterPasswordResetModel();
            _quickViewTimer = new Timer();
            // DatasSelected is handed to the search view model as the callback it invokes with the
            // items the user chose.
            _dataSearchViewModel = new DataSearchViewModel(JalrotorEntityObjectType.EntityObjectPasswordReset, DatasSelected);
        }

        public DataFooterPasswordResetModel Model { get; }

        /// <summary>
        /// This is async void, so callers cannot await it; exceptions are caught here and shown as
        /// a message instead of escaping.
        /// </summary>
        public async void Initialize()
        {
            try
            {
                _dataSearchViewModel.Initialize(false, false);
                bool hasUserRights =
                    await Model.LoadAsync(LoadPasswordResetModuleRights);

                _hasUserPasswordResetModuleRights = hasUserRights;
            }
            catch (Exception error)
            {
                ExceptionNotificationHelper.ShowMessage(error);
            }
        }

        /// <summary>
        /// RefreshCommand also calls this with the current Model.Data, so a refresh repeats this
        /// whole clear-and-load path.
        /// </summary>
        public async void ChangeData(JalrotorData data)
        {
            try
            {
                // IsLoading is reset in finally, so it returns to false on the early return for
                // null data, on a null load result and on an error.
                Model.IsLoading = true;
                Model.ChangeData(data);

                // The selection, unfiltered list and visible list are cleared before loading. A failed or null
                // load then leaves no stale entries from the previous data.
                Model.SelectedPasswordReset = null;
                Model.UnfilteredPasswordResets = null;
                Model.PasswordResets.Clear();
                // With null data the method stops here, leaving an empty list and no selection,
                // and nothing is loaded.
                if (Model.Data == null)
                {
                    return;
                }

                List<JalrotorPasswordReset> passwordResets = await Model.LoadAsync(Model.LoadPasswordResets);
                Model.UnfilteredPasswordResets = passwordResets;
                // When the load returns null, the visible PasswordResets collection stays empty.
                if (Model.UnfilteredPasswordResets == null)
                {
                    return;
                }
                // The list is cleared again just before filling, so it holds exactly the entries
                // of this load.
                Model.PasswordResets.Clear();
                Model.PasswordResets.AddRange(Model.UnfilteredPasswordResets);
            }
            catch (Exception error)
            {
                ExceptionNotificationHelper.ShowMessage(error);
            }
            finally
            {
                Model.IsLoading = false;
            }
        }

        /// <summary>
        /// Does nothing while no list is loaded or the loaded list is empty; otherwise the model
        /// filters the unfiltered list by the given organisation unit ids.
        /// </summary>
        public void FilterByOrganisationUnit(List<Guid> organisationUnitIds)
        {
            if (Model?.UnfilteredPasswordResets == null || Model.UnfilteredPasswordResets.Count == 0)
            {
                return;
            }

            Model.FilterPasswordResets(organisationUnitIds);
        }

        /// <summary>
        /// Reads the boolean user-right option for the password-reset module; Initialize runs it
        /// through Model.LoadAsync.
        /// </summary>
        private static bool LoadPasswordResetModuleRights()
        {
            OptionsListModel optionsModel = new OptionsListModel();
            return optionsModel.GetBoolOption("UserRightOptionModulPasswordReset");
        }

        private bool IsPasswordResetSelected()
        {
            return Model.SelectedPasswordReset != null;
        }

        /// <summary>
        /// Opens an edit document for the selected reset, using its DataName for both title
        /// arguments; does nothing without a selection or document operations.
        /// </summary>
        private void ShowPasswordReset()
        {
            if (Model?.SelectedPasswordReset == null || _documentOperations == null)
            {
                return;
            }
            PasswordResetEditViewModel viewModel = new PasswordResetEditViewModel(Model.SelectedPasswordReset.Id, _documentOperations);
            _documentOperations.AddDocument(Model.SelectedPasswordReset.DataName(), Model.SelectedPasswordReset.DataName(), viewModel);
        }

        private void NewPasswordResetConnection()
        {
            // Starts the search on the shared search view model, then shows that view model in a
            // fresh dialog window.
            _dataSearchViewModel.Search();

            _searchWindow?.Dispose();
            _searchWindow = new WpfUiWindowDialogService("NewPasswordResetConnection");
            _searchWindow.ShowDialog(DataRightViewResource.Search, _dataSearchViewModel, OptionWpfHelper.ApplicationUiScale, DataSearchViewModel.GetSearchDialogOptions());
        }

        /// <summary>
        /// When the current data is a container, every selected item that is a
        /// JalrotorPasswordReset is linked to it, and other items are skipped. The dialog is closed
        /// in every case, including a null selection or data that is not a container.
        /// </summary>
        private void DatasSelected(IEnumerable<JalrotorData> selectedDatas)
        {
            if (selectedDatas != null)
            {
                JalrotorContainer container = Model.Data as JalrotorContainer;
                if (container != null)
                {
                    try
                    {
                        foreach (JalrotorData data in selectedDatas)
                        {
                            JalrotorPasswordReset passwordReset = data as JalrotorPasswordReset;
                            if (passwordReset != null)
                            {
                                Model.ConnectPasswordResetWithPassword(container, passwordReset);
                            }
                        }

                        // Reloads the list so the new connections appear.
                        RefreshCommand.Execute(null);
                    }
                    catch (Exception error)
                    {
                        ExceptionNotificationHelper.ShowMessage(error);
                    }
                }
            }

            _searchWindow?.Close();
        }

        /// <summary>
        /// Checks the module right here as well as in the command's can-execute, so a direct call
        /// without the right does nothing.
        /// </summary>
        private void NewPasswordReset()
        {
            if (!_hasUserPasswordResetModuleRights)
            {
                return;
            }

            PasswordResetEditViewModel viewModel = new PasswordResetEditViewModel(_documentOperations)
            {
                ParentOrganisationUnitId = CurrentSession.User.Id
            };

            // When the current data is a password container, the new reset starts with that
            // container already in its reset passwords.
            if (Model.Data is JalrotorContainer container && container.ContainerType == JalrotorContainerType.ContainerPassword)
            {
                viewModel.Model.ResetPasswords.Add(container);
            }

            _documentOperations.AddDocument(PasswordResetListViewResource.New, PasswordResetListViewResource.New, viewModel);
        }

        /// <summary>
        /// Acts only when a reset is selected and the current data is a container; the removal is
        /// wrapped in an action handed to the yes/no confirmation helper.
        /// </summary>
        private void RemovePasswordResetConnection()
        {
            if (Model?.SelectedPasswordReset == null || _documentOperations == null)
            {
                return;
            }
            if (Model.Data is JalrotorContainer password)
            {
                Action action = () =>
                {
                    App.Client.ShowApplicationWaitIndicator(PasswordResetListViewResource.FooterRibbonRemovingPasswortResetText);
                    try
                    {
                        // Model.SelectedPasswordReset is read when the action runs, not when the
                        // dialog opened.
                        Model.RemovePasswordResetConnection(password, Model.SelectedPasswordReset);
                    }
                    catch (Exception error)
                    {
                        ExceptionNotificationHelper.ShowMessage(error);
                    }
                    finally
                    {
                        // Hiding the wait indicator in finally keeps it from staying visible after
                        // an error.
                        App.Client.HideApplicationWaitIndicator();
                    }
                };
                JalrotorMessageBoxHelper.ShowDialog(PasswordResetListViewResource.FooterRibbonRemovePasswortResetConnectionAsk, PasswordResetListViewResource.FooterRibbonRemovePasswortResetConnection, MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, action);
            }
        }

        /// <summary>
        /// The guard starts before the selection check, so even a call with no selection blocks
        /// further calls for one second.
        /// </summary>
        private void OpenQuickView()
        {
            if (_quickViewTimer.Enabled)
            {
                return;
            }

            // The interval is 1000 ms, and the Tick handler stops the timer on its first tick,
            // which ends the guard.
            _quickViewTimer.Interval = 1000;
            _quickViewTimer.Start();
            _quickViewTimer.Tick += (s, e) => ((Timer)s).Stop();

            if (Model?.SelectedPasswordReset == null)
            {
                return;
            }
            try
            {
                // The preview view model is disposed as soon as the quick-view dialog call
                // returns.
                using (PasswordResetPreviewViewModel viewModel = new PasswordResetPreviewViewModel(true, _documentOperations))
                {
                    viewModel.ChangeData(Model.SelectedPasswordReset);
                    QuickViewHelper.ShowQuickViewDialog(viewModel, DataFooterViewResource.QuickDisplayHeaderText);
                }
            }
            catch (Exception error)
            {
                ExceptionNotificationHelper.ShowMessage(error);
            }
        }

        /// <summary>
        /// Each command is created once on first access and cached in its field; the
        /// selection-based commands use IsPasswordResetSelected as can-execute.
        /// </summary>
        public PsrDelegateCommand OpenPasswordResetCommand => _openNotificationCommand ?? (_openNotificationCommand =
                                                                  new PsrDelegateCommand(ShowPasswordReset,
                                                                      IsPasswordResetSelected));

        public PsrDelegateCommand NewPasswordResetConnectionCommand => _connectPasswordResetCommand ??
                                                                       (_connectPasswordResetCommand =
                                                                           new PsrDelegateCommand(
                                                                               NewPasswordResetConnection));

        /// <summary>
        /// Can-execute follows the module right loaded in Initialize.
        /// </summary>
        public PsrDelegateCommand NewPasswordResetCommand => _newPasswordResetCommand ?? (_newPasswordResetCommand =
                                                                 new PsrDelegateCommand(NewPasswordReset,
                                                                     () => _hasUserPasswordResetModuleRights));

        public PsrDelegateCommand RemovePasswordResetConnectionCommand => _removePasswordResetConnectionCommand ??
                                                                          (_removePasswordResetConnectionCommand =
                                                                              new PsrDelegateCommand(
                                                                                  RemovePasswordResetConnection,
                                                                                  IsPasswordResetSelected));

        public PsrDelegateCommand OpenQuickViewCommand => _openQuickViewCommand ?? (_openQuickViewCommand =
                                                              new PsrDelegateCommand(OpenQuickView,
                                                                  IsPasswordResetSelected));

        /// <summary>
        /// Refreshing re-runs ChangeData with the current data.
        /// </summary>
        public PsrDelegateCommand RefreshCommand => _refreshCommand ?? (_refreshCommand =
                                                        new PsrDelegateCommand(() => ChangeData(Model.Data),
                                                            false));

        /// <summary>
        /// Disposes the search view model, then the dialog window (the field is cleared), then the
        /// model.
        /// </summary>
        public override void Dispose()
        {
            _dataSearchViewModel?.Dispose();

            _searchWindow?.Dispose();
            _searchWindow = null;
            Model.Dispose();
        }
    }
}
