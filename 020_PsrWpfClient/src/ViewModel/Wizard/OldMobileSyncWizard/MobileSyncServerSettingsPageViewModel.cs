/*
 * Settings page of the old mobile sync wizard, covering the server IP address or the file-sync
 * path. It listens to the model's ServerSettingsPropertyChanged and re-evaluates completion on
 * every change. Toggling SyncWithExistingFile clears the chosen path and switches the path label.
 * The browse command, enabled only in file-sync mode, opens a .psmobile file picker or a folder
 * picker depending on that flag. Local IP addresses are loaded once, on the first PageEnter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using DevExpress.Mvvm;
using PsrClientLayer.Models;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.Interfaces;
using JalrotorStringLib;

namespace PsrWpfClient.ViewModel.Wizard.OldMobileSyncWizard
{
    public class MobileSyncServerSettingsPageViewModel : ViewModelBase, IBaseWizardPage
    {
        /// <summary>
        /// Set on the first PageEnter, so returning to the page does not rebuild the address list.
        /// </summary>
        private bool _ipAddressesLoaded;
        private OldMobileSyncModel _model;
        private List<string> _availableIpAddresses;
        private DelegateCommand _selectPathOrFileCommand;

        public MobileSyncServerSettingsPageViewModel(OldMobileSyncModel model)
        {
            Model = model;
            Model.ServerSettingsPropertyChanged += OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            CheckIfPageIsFinished();

            // A path chosen in one mode is wrong for the other (file versus folder), so it is
            // cleared and the label is refreshed.
            if (args.PropertyName == "SyncWithExistingFile")
            {
                Model.FileSyncFolderOrFile = string.Empty;
                RaisePropertyChanged(() => FileOrFolderLabel);
            }
        }

        private void SelectFolderOrFilePath()
        {
            if (Model.SyncWithExistingFile)
            {
                // A cancelled or blank result keeps the previously chosen path.
                string filePath = FileDialogs.OpenSelectFileDialog(String.Empty, ".psmobile",
                    AlleLio.Language.OldMobileSyncWizardViewResource.MobileDeviceBackupFilterDescription + @" (*.psmobile)|*.psmobile");

                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    Model.FileSyncFolderOrFile = filePath;
                }
            }
            else
            {
                string folderPath = FileDialogs.OpenSelectFolderDialog(AlleLio.Language.OldMobileSyncWizardViewResource
                    .FileSyncSelectFolderDescription);

                if (!string.IsNullOrWhiteSpace(folderPath))
                {
                    Model.FileSyncFolderOrFile = folderPath;
                }
            }
        }

        public OldMobileSyncModel Model
        {
            get => _model;
            set => SetProperty(ref _model, value, () => Model);
        }

        public List<string> AvailableIpAddresses
        {
            get => _availableIpAddresses;
            set => SetProperty(ref _availableIpAddresses, value, () => AvailableIpAddresses);
        }

        public string FileOrFolderLabel
        {
            get
            {
                if (Model.SyncWithExistingFile)
                {
                    return AlleLio.Language.OldMobileSyncWizardViewResource.FileSyncFilePath;
                }
                else
                {
                    return AlleLio.Language.OldMobileSyncWizardViewResource.FileSyncFolderPath;
                }
            }
        }

        /// <summary>
        /// Created on first access; its CanExecute follows Model.IsFileSync.
        /// </summary>
        public DelegateCommand SelectPathOrFileCommand => _selectPathOrFileCommand ??
                                                          (_selectPathOrFileCommand =
                                                              new DelegateCommand(SelectFolderOrFilePath,
                                                                  () => Model.IsFileSync));

        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        /// <summary>
        /// Reports through FinishedAction; nothing happens if no handler is set. For example, in
        /// folder mode with an existing folder but a blank database name, the page reports false.
        /// </summary>
        public void CheckIfPageIsFinished()
        {
            bool isFinished = false;

            if (Model.IsFileSync)
            {
                if (Model.SyncWithExistingFile)
                {
                    if (File.Exists(Model.FileSyncFolderOrFile))
                    {
                        isFinished = true;
                    }
                }
                else
                {
                    if (Directory.Exists(Model.FileSyncFolderOrFile) && !string.IsNullOrWhiteSpace(Model.FileSyncMobileDatabaseName))
                    {
                        isFinished = true;
                    }
                }
            }
            else
            {
                // Server mode needs nothing more on this page.
                isFinished = true;
            }

            FinishedAction?.Invoke(this, isFinished);
        }

        public void PageEnter(bool fromPreviousPage)
        {
            if (_ipAddressesLoaded) return;

            _ipAddressesLoaded = true;
            AvailableIpAddresses = JalrotorStringFunc.GetAllLocalIpAddresses();

            // A stored address is kept if it is still local; otherwise the first local address is
            // used, or null when there are none.
            if (!AvailableIpAddresses.Contains(Model.SelectedIpAddress))
            {
                Model.SelectedIpAddress = AvailableIpAddresses.FirstOrDefault();
            }
        }

        public void PageLeave(bool goToPreviousPage) { }

        public void Dispose() { }
    }
}
