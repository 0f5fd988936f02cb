/*
 * Collects the name, folder, password, inactivity timeout and displayed-item limit for an offline
 * viewer export, and validates them as they change. Each property setter calls
 * CheckIfPageIsFinished. That method copies all current values into the shared OfflineViewerModel,
 * sets the file, path and password messages, and reports through FinishedAction whether the page
 * is complete. The constructor seeds the path, timeout, count and old-export flag from the model.
 * Those setter calls do nothing further, because FinishedAction is still null at that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Mvvm;
using TorsaRo;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Models;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Interfaces;
using PsrWpfClient.Wpf.Commands;
using JalrotorStringLib;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// The model for the wizard page to set settings to create an offline viewer
    /// </summary>
    public class OfflineViewerWizardSettingsPage : ViewModelBase, IBaseWizardPage
    {
        #region Private Members

        private readonly OfflineViewerModel _offlineViewer;
        /// <summary>
        /// Used only to look up the password policy that ExportPassword is checked against.
        /// </summary>
        private readonly PolicyCategoriesModel _policyCategoriesModel;

        // Properties
        private string _exportName;
        private string _exportPath;
        private string _exportPassword = string.Empty;
        private string _exportPasswordRepetion = string.Empty;
        /// <summary>
        /// This 60-second default is replaced in the constructor by the model's value.
        /// </summary>
        private int _exportLogoutTime = 60;

        private string _hintTextFile;
        private string _errorTextPassword;
        private string _errorFileName;
        private int _exportDisplayedDataCount;
        private bool _useOldExport;

        // Commands
        private PsrDelegateCommand _selectFolderCommand;

        #endregion

        #region ctor
        /// <summary>
        /// Ctor
        /// </summary>
        public OfflineViewerWizardSettingsPage(OfflineViewerModel offlineViewer)
        {
            _offlineViewer = offlineViewer;
            _policyCategoriesModel = new PolicyCategoriesModel();

            ExportPath = _offlineViewer.Path;
            ExportInactiveLogoutSeconds = _offlineViewer.InactiveLogoutSeconds;
            ExportDisplayedDataCount = _offlineViewer.DisplayedDataCount;
            // Old-export mode is forced on for a master-key user; otherwise it follows the model's
            // flag.
            UseOldExport = IsCurrentUserMasterKey || _offlineViewer.IsOldExport;
        }
        #endregion

        #region Observable Properties

        /// <summary>
        /// Gets or sets the export name
        /// </summary>
        public string ExportName
        {
            get => _exportName;
            set
            {
                SetProperty(ref _exportName, value, () => ExportName);
                CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// Gets or sets the export path
        /// </summary>
        public string ExportPath
        {
            get => _exportPath;
            set
            {
                SetProperty(ref _exportPath, value, () => ExportPath);
                CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// Gets or sets the inactive logout time
        /// </summary>
        public int ExportInactiveLogoutSeconds
        {
            get => _exportLogoutTime;
            set
            {
                SetProperty(ref _exportLogoutTime, value, () => ExportInactiveLogoutSeconds);
                CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// Gets or sets the export displayed data count
        /// </summary>
        public int ExportDisplayedDataCount
        {
            get => _exportDisplayedDataCount;
            set
            {
                SetProperty(ref _exportDisplayedDataCount, value, () => ExportDisplayedDataCount);
                CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// Gets or sets the hint text for the export path
        /// </summary>
        public string HintTextFile
        {
            get => _hintTextFile;
            set => SetProperty(ref _hintTextFile, value, () => HintTextFile);
        }

        /// <summary>
        /// Gets or sets the error text for the file name
        /// </summary>
        public string ErrorFileName
        {
            get => _errorFileName;
            set => SetProperty(ref _errorFileName, value, () => ErrorFileName);
        }

        /// <summary>
        /// Gets if the current user uses the master key
        /// </summary>
        public bool IsCurrentUserMasterKey { get => _offlineViewer.IsCurrentUserMasterKey; }

        /// <summary>
        /// Gets | sets if the offline viewer logic should be used
        /// </summary>
        public bool UseOldExport
        {
            get => _useOldExport;
            set
            {
                SetProperty(ref _useOldExport, value, () => UseOldExport);
                CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// Gets | sets the export password
        /// </summary>
        public string ExportPassword
        {
            get => _exportPassword;
            set
            {
                SetProperty(ref _exportPassword, value, () => ExportPassword);
                // Strength is computed on every read by a new PasswordGenerator, so its change has
                // to be raised explicitly whenever the password changes.
                RaisePropertyChanged(() => PasswordQuality);
                CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// Gets | sets the export password repetion
        /// </summary>
        public string ExportPasswordRepetion
        {
            get => _exportPasswordRepetion;
            set
            {
                SetProperty(ref _exportPasswordRepetion, value, () => ExportPasswordRepetion);
                RaisePropertyChanged(() => PasswortRepetionQuality);
                CheckIfPageIsFinished();
            }
        }

        public int PasswordQuality
        {
            get
            {
                var passwordGenerator = new TorsaRo.PasswordGenerator();
                return passwordGenerator.CheckPasswordStrength(ExportPassword);
            }
        }

        public int PasswortRepetionQuality
        {
            get
            {
                var passwordGenerator = new TorsaRo.PasswordGenerator();
                return passwordGenerator.CheckPasswordStrength(ExportPasswordRepetion);
            }
        }

        /// <summary>
        /// Gets | sets the error text of the password
        /// </summary>
        public string ErrorTextPassword
        {
            get => _errorTextPassword;
            set
            {
                SetProperty(ref _errorTextPassword, value, () => ErrorTextPassword);
            }
        }
        #endregion

        /// <summary>
        /// The action to do after setup is finished
        /// </summary>
        public Action<IBaseWizardPage, bool> FinishedAction { get ; set; }

        public void PageEnter(bool fromPreviousPage)
        {
            
        }

        public void PageLeave(bool goToPreviousPage)
        {

        }

        /// <summary>
        /// Check if the setup is finished
        /// </summary>
        public void CheckIfPageIsFinished()
        {
            // Without a listener, nothing is validated or copied into the model, which keeps the
            // constructor's setter calls from overwriting the model's values.
            if (FinishedAction == null)
                return;
            
            // The model is updated on every call, before any validation, so it holds the latest
            // input even when the page is not complete.
            _offlineViewer.Name = ExportName;
            _offlineViewer.Path = ExportPath;
            _offlineViewer.Password = ExportPassword;
            _offlineViewer.IsOldExport = UseOldExport;
            _offlineViewer.InactiveLogoutSeconds = ExportInactiveLogoutSeconds;
            _offlineViewer.DisplayedDataCount = ExportDisplayedDataCount;

            var passwordsMatch = ExportPassword == ExportPasswordRepetion;
            // A mismatch message can be replaced below by policy violations, which take
            // precedence.
            ErrorTextPassword = !passwordsMatch ? OfflineViewerWizardViewResource.SettingsErrorPasswordsDontMatch : "";

            //Check if password follows Policy
            var list = _policyCategoriesModel.GetCategoryPolicy(JalrotorPolicyCategory.Password)?.IsValidPolicyPassword(ExportPassword, 
                                                                                                                    new List<string>() { CurrentSession.User.UserName });
            if (list != null && list.Count > 0)
            {
                ErrorTextPassword = string.Join(Environment.NewLine, list.Select(ExceptionHelper.GetExceptionText));
            }

            // firstFalse marks invalid characters and secondFalse marks excessive length, first
            // for the name and then, OR-ed in below, for the path. Either one blocks completion
            // and skips the existence checks.
            var firstFalse = false;
            var secondFalse = false;

            if (!string.IsNullOrWhiteSpace(ExportName))
            {
                firstFalse = Path.GetInvalidFileNameChars().Any(c => ExportName.Contains(c));
                secondFalse = ExportName.Length >= 255;
                    
                if(firstFalse)
                    ErrorFileName = OfflineViewerWizardViewResource.FileNameInvalidChars;
                // When a name has both problems, the length message overwrites the character
                // message.
                if(secondFalse)
                    ErrorFileName = OfflineViewerWizardViewResource.FileNameTooLong;
            }
                
            if (!string.IsNullOrWhiteSpace(ExportPath))
            {
                var thirdFalse = Path.GetInvalidPathChars().Any(c => ExportPath.Contains(c));
                if(thirdFalse)
                    HintTextFile = OfflineViewerWizardViewResource.PathInvalidChars;

                // Paths of 248 characters or more are refused, and this message goes to
                // ErrorFileName, not HintTextFile.
                var fourthFalse = ExportPath.Length >= 248;
                if(fourthFalse)
                    ErrorFileName = OfflineViewerWizardViewResource.PathTooLong;

                firstFalse |= thirdFalse;
                secondFalse |= fourthFalse;
            }
                
            // Existence checks run only after the name and path have passed the character and
            // length tests.
            if (!firstFalse && !secondFalse)
            {
                var directory = Directory.Exists(ExportPath);

                if (!string.IsNullOrEmpty(ExportName) && !string.IsNullOrEmpty(ExportPath))
                {
                    // The .html extension is normalised before checking for an existing file. For
                    // example, "report" and "report.html" both test report.html, while
                    // "a.html.bak" tests a.bak.html. An existing file only sets a hint and does
                    // not block completion.
                    HintTextFile = File.Exists(
                        Path.Combine(
                            ExportPath, 
                            ExportName.Replace(".html", "") + ".html")) 
                                    ? OfflineViewerWizardViewResource.SettingsErrorExportPathAlreadyExists 
                                    : "";

                    // A missing folder replaces the already-exists hint.
                    if (!directory)
                    {
                        HintTextFile = OfflineViewerWizardViewResource.SettingsErrorNotDirectory;
                    }

                    ErrorFileName = string.Empty;
                }
                else
                {
                    // This branch is reached when the name or the path is empty. Directory.Exists
                    // returns false for an empty or null path, so an empty path shows the
                    // not-a-directory hint.
                    var emptyExportName = string.IsNullOrEmpty(ExportName);
                        
                    ErrorFileName = emptyExportName ? OfflineViewerWizardViewResource.SettingsErrorFieldEmpty : "";
                    HintTextFile = !directory ? OfflineViewerWizardViewResource.SettingsErrorNotDirectory : "";
                }
            }

            // Finishing always requires a valid, non-blank name and an existing folder. The
            // non-blank matching password, a timeout of at least 10 seconds, a displayed count
            // from 1 to 500 and an empty ErrorTextPassword are required only when UseOldExport is
            // true.
            FinishedAction(this, !firstFalse && !secondFalse && !string.IsNullOrWhiteSpace(ExportName) &&
                                 !string.IsNullOrWhiteSpace(ExportPath) && Directory.Exists(ExportPath) &&
                                 (!UseOldExport || !string.IsNullOrWhiteSpace(ExportPassword) & passwordsMatch &&
                                  ExportInactiveLogoutSeconds >= 10 && ExportDisplayedDataCount > 0 &&
                                  ExportDisplayedDataCount <= 500 && string.IsNullOrEmpty(ErrorTextPassword)));
        }

        /// <summary>
        /// Gets the command for the select folder button
        /// </summary>
        public PsrDelegateCommand SelectFolderCommand => _selectFolderCommand ?? (_selectFolderCommand = new PsrDelegateCommand(SelectFolder));

        /// <summary>
        /// Select a folder
        /// </summary>
        private void SelectFolder()
        {
            // A cancelled or blank selection keeps the current path; assigning ExportPath reruns
            // the validation.
            var path = BridaTix.Dialogs.FileDialogs.OpenSelectFolderDialog();
            if (string.IsNullOrWhiteSpace(path))
                return;

            ExportPath = path;
        }

        public void Dispose()
        {
        }
    }
}
