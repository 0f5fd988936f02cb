/*
 * Start page of the old mobile sync wizard. In server mode, entering the page starts the model's
 * server and leaving it stops the server; socket failures become ServerErrorMsg. In file mode, the
 * page is complete once a password is set through the pattern input. In server mode, completion is
 * reported as Model.SyncIsRunning. A lazily created search dialog lets the user pick a formular,
 * whose id and name go into the model, and model error codes are mapped to ErrorMsg.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using static BridaTix.Controls.JalrotorPatternLogin;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using BridaTix.ViewModel;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Wizard.OldMobileSyncWizard
{
    public class MobileSyncStartPageViewModel : ViewModelBase, IBaseWizardPage
    {
        private DataSearchViewModel _searchViewModel;
        /// <summary>
        /// A single dialog service, shared by SelectFormular and the search callback that closes
        /// it.
        /// </summary>
        private readonly WpfUiWindowDialogService _dialogWindow = new WpfUiWindowDialogService();

        private OldMobileSyncModel _model;
        private string _errorMsg;
        private string _serverErrorMsg;
        private DelegateCommand _showPatternCommand;
        private DelegateCommand _selectFormularCommand;

        public MobileSyncStartPageViewModel(OldMobileSyncModel model)
        {
            Model = model;
            Model.SyncStartPagePropertyChanged += OnModelPropertyChanged;
            Model.ShowErrorMessage += OnModelErrorOccurred;
        }

        private void InitializeSearch()
        {
            // If the first result is a JalrotorContainer, its id and name become the sync base
            // formular; other results are ignored. The dialog closes in every case, including
            // after an exception.
            _searchViewModel = new DataSearchViewModel(JalrotorEntityObjectType.EntityObjectTypeFormular, result =>
            {
                try
                {
                    if (result?.FirstOrDefault() is JalrotorContainer container)
                    {
                        Model.SyncBaseFormularId = container.Id;
                        Model.SyncBaseFormularName = container.Name;
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandling.ExceptionNotificationHelper.ShowMessage(ex);
                }

                _dialogWindow.Close();
            }, true, false, false);

            _searchViewModel.Initialize(true, false);
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            CheckIfPageIsFinished();
        }

        /// <summary>
        /// Any code other than the two handled ones sets ErrorMsg to an empty string, clearing an
        /// earlier message.
        /// </summary>
        private void OnModelErrorOccurred(object sender, JalrotorExceptionCode exceptionCode)
        {
            string message = "";

            switch (exceptionCode)
            {
                case JalrotorExceptionCode.PsrOldMobileDatabaseWrongPassword:
                    message = AlleLio.Language.OldMobileSyncWizardViewResource.ErrorWrongPassword;
                    break;
                case JalrotorExceptionCode.PsrOldMobileDatabaseNoFormularSelected:
                    message = AlleLio.Language.OldMobileSyncWizardViewResource.ErrorNoFormularSelected;
                    break;
            }

            ErrorMsg = message;
        }

        private void ShowPattern()
        {
            PatternInputViewModel.ShowPatternInput(PatternError, PatternFinished, OptionWpfHelper.ApplicationUiScale);
        }

        private void SelectFormular()
        {
            // Built on first use and reused for later dialogs.
            if (_searchViewModel == null)
            {
                InitializeSearch();
            }

            _dialogWindow.ShowDialog(
                AlleLio.Language.OldMobileSyncWizardViewResource.SelectFormular,
                _searchViewModel,
                OptionWpfHelper.ApplicationUiScale,
                DataSearchViewModel.GetSearchDialogOptions());
        }

        private void PatternError(JalrotorPatternErrorEventArgs args)
        {
            // Closing the pattern input is not treated as an error. Exceptions go to the
            // notification helper, and other errors get a generic message box.
            if (args.ErrorCode == JalrotorPatternErrorCode.Close)
                return;

            if (args.Exception != null)
            {
                ExceptionHandling.ExceptionNotificationHelper.ShowMessage(args.Exception);
                return;
            }

            JalrotorMessageBoxHelper.ShowDialog(
                AlleLio.Language.OldMobileSyncWizardViewResource.PatternErrorOccurred,
                AlleLio.Language.JalrotorMessageBoxViewResource.Error,
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Error,
                OptionWpfHelper.ApplicationUiScale);
        }

        private void PatternFinished(string newPassword)
        {
            // Writes through the field, which holds the same object as Model.
            _model.MobileDatabasePassword = newPassword;
        }


        public OldMobileSyncModel Model
        {
            get => _model;
            set => SetProperty(ref _model, value, () => Model);
        }

        public string ErrorMsg
        {
            get => _errorMsg;
            set => SetProperty(ref _errorMsg, value, () => ErrorMsg);
        }

        public string ServerErrorMsg
        {
            get => _serverErrorMsg;
            set => SetProperty(ref _serverErrorMsg, value, () => ServerErrorMsg);
        }

        /// <summary>
        /// Both commands are disabled while a sync is running.
        /// </summary>
        public DelegateCommand ShowPatternCommand => _showPatternCommand ??
                                                       (_showPatternCommand =
                                                           new DelegateCommand(ShowPattern, () => !Model.SyncIsRunning));

        public DelegateCommand SelectFormularCommand => _selectFormularCommand ??
                                                         (_selectFormularCommand =
                                                             new DelegateCommand(SelectFormular, () => !Model.SyncIsRunning));

        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        /// <summary>
        /// In file mode, a blank password reports false. In server mode, the page counts as
        /// finished only while a sync is running.
        /// </summary>
        public void CheckIfPageIsFinished()
        {
            if (Model.IsFileSync)
            {
                bool isFinished = !string.IsNullOrWhiteSpace(Model.MobileDatabasePassword);
                FinishedAction?.Invoke(this, isFinished);
            }
            else
            {
                FinishedAction?.Invoke(this, Model.SyncIsRunning);
            }
        }

        public void PageEnter(bool fromPreviousPage)
        {
            // File sync does not use the server.
            if (Model.IsFileSync) return;

            // Clears an earlier start failure before retrying.
            ServerErrorMsg = null;

            try
            {
                Model.StartServer();
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                // Only a SocketException is handled; the server is stopped before the message is
                // chosen. AddressAlreadyInUse gets its own text, and any other code is formatted
                // into the generic message.
                Model.StopServer();

                if (ex.SocketErrorCode == System.Net.Sockets.SocketError.AddressAlreadyInUse)
                {
                    ServerErrorMsg = AlleLio.Language.OldMobileSyncWizardViewResource.ErrorServerNotStartAddressAlreadyInUse;
                }
                else
                {
                    ServerErrorMsg = string.Format(AlleLio.Language.OldMobileSyncWizardViewResource.ErrorServerNotStarted, ex.SocketErrorCode);
                }
            }
        }

        public void PageLeave(bool goToPreviousPage)
        {
            // Matches PageEnter, so leaving in either direction stops the server in server mode.
            if (!Model.IsFileSync)
            {
                Model.StopServer();
            }
        }

        public void Dispose() { }
    }
}
