/*
 * Backs the footer panel that lists documents attached to the current data entity, with the list,
 * the selection and the add/remove operations held by DataFooterDocumentsModel. Most commands are
 * gated on whether a document is selected and on whether that document is a shortcut, meaning its
 * DocumentDataId is null. The split "new" button exposes NewCommand and NewImage, which
 * LoadSettings switches between the document and link variants according to the persisted
 * LastDocumentNewAction setting; choosing either variant saves that setting and reloads it.
 * Removals ask for Yes/No confirmation before calling the model, and ChangeData or the refresh
 * command reload the list for a data entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using TelneNia.BindingObjects;
using TelneNia.Enums;
using TelneNia.Interfaces;
using TelneNia.Model;
using TelneNia.Utils;
using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.Wpf.Interfaces;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio.Language;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Helpers;

namespace PsrOfflineWpfClient.ViewModel.Documents
{
    public class DataFooterDocumentsViewModel : PsrViewModelBase, IDataFooterItem
    {
        public const double DocumentGridMinHeight = 120;
        private readonly IDocumentOperations _documentOperations;
        /// <summary>
        /// Replaced each time the search is opened, after disposing the previous instance, and
        /// closed by DataSelected.
        /// </summary>
        WpfUiWindowDialogService _searchWindow;



        public DataFooterDocumentsViewModel(IDocumentOperations documentOperations)
        {
            _documentOperations = documentOperations;
            Model = new DataFooterDocumentsModel(App.Client.SessionId);
            // Runs at construction so NewCommand and NewImage already reflect the saved choice
            // when the view first binds.
            LoadSettings();
        }

        public DataFooterDocumentsModel Model { get; }

        public ImageSource NewImage
        {
            get => _newImage;
            // Raising the change notification lets the bound button swap its image when
            // LoadSettings changes it.
            set
            {
                _newImage = value;
                RaisePropertyChanged(() => NewImage);
            }
        }

        public DelegateCommand NewCommand
        {
            get => _newCommand;
            // Bound to the split button; LoadSettings points it at either DocumentNewCommand or
            // LinkNewCommand.
            set
            {
                _newCommand = value;
                RaisePropertyChanged(() => NewCommand);
            }
        }

        public string NewTitle
        {
            get => _newTitle;
            private set
            {
                _newTitle = value;
                RaisePropertyChanged(() => NewTitle);
            }
        }

        public DelegateCommand OpenSelectedDocumentCommand => _openSelectedDocumentCommand ??
            (_openSelectedDocumentCommand = new DelegateCommand(OpenSelectedDocument, IsDocumentSelected));

        public DelegateCommand OpenQuickDisplayCommand => _openQuickDisplayCommand ??
            (_openQuickDisplayCommand = new DelegateCommand(OpenQuickDisplay, IsDocumentSelected));

        public DelegateCommand OpenSearchDocumentCommand => _openSearchDocumentCommand ??
            (_openSearchDocumentCommand = new DelegateCommand(OpenSearchDocument));

        public DelegateCommand DocumentNewCommand =>
            _documentNewCommand ?? (_documentNewCommand = new DelegateCommand(DocumentNew));

        public DelegateCommand LinkNewCommand => _linkNewCommand ??
            (_linkNewCommand = new DelegateCommand(LinkNew));

        public DelegateCommand RemoveSelectedDocumentCommand => _removeSelectedDocumentCommand ??
            (_removeSelectedDocumentCommand = new DelegateCommand(RemoveSelectedDocument, IsDocumentSelected));

        /// <summary>
        /// Enabled only when the model has a document list with at least one entry; the
        /// null-conditional access keeps the check safe before the list exists.
        /// </summary>
        public DelegateCommand RemoveAllDocumentsCommand => _removeAllDocumentsCommand ??
            (_removeAllDocumentsCommand = new DelegateCommand(RemoveAllDocuments, () => Model?.Documents != null && Model.Documents.Count > 0));

        /// <summary>
        /// IsSelectedDocumentShortcut is false when nothing is selected, so the open and edit
        /// commands are enabled both for a non-shortcut selection and for an empty selection.
        /// </summary>
        public DelegateCommand OpenSelectedDocumentFileCommand => _openSelectedDocumentFileCommand ??
            (_openSelectedDocumentFileCommand = new DelegateCommand(OpenSelectedDocumentFile, () => !IsSelectedDocumentShortcut()));

        public DelegateCommand EditSelectedDocumentFileCommand => _editSelectedDocumentFileCommand ??
            (_editSelectedDocumentFileCommand = new DelegateCommand(EditSelectedDocumentFile, () => !IsSelectedDocumentShortcut()));

        /// <summary>
        /// Enabled only when a selected document has a null DocumentDataId.
        /// </summary>
        public DelegateCommand OpenSelectedDocumentInDefaultProgramCommand => _openSelectedDocumentInDefaultProgramCommand ??
            (_openSelectedDocumentInDefaultProgramCommand = new DelegateCommand(OpenSelectedDocumentInDefaultProgram, IsSelectedDocumentShortcut));

        public DelegateCommand ShowSelectedDocumentInExplorerCommand => _showSelectedDocumentInExplorerCommand ??
            (_showSelectedDocumentInExplorerCommand = new DelegateCommand(ShowSelectedDocumentInExplorer, IsSelectedDocumentShortcut));

        public DelegateCommand DocumentDoubleClickCommand => _documentDoubleClickCommand ??
            (_documentDoubleClickCommand = new DelegateCommand(DocumentDoubleClick, IsDocumentSelected));

        /// <summary>
        /// Passes the model's current data back into ChangeData to reload the list; the false
        /// argument opts this command out of CommandManager-driven requery.
        /// </summary>
        public DelegateCommand RefreshCommand => _refreshCommand ??
            (_refreshCommand = new DelegateCommand(delegate {
                ChangeData(Model.Data);
            }, false));

        /// <summary>
        /// Resolved from the services attached to this view model on every access.
        /// </summary>
        public INotificationService NotificationService => this.GetService<INotificationService>();

        public override void Dispose()
        {
        }

        private bool IsDocumentSelected()
        {
            return Model?.SelectedDocument != null;
        }

        private bool IsSelectedDocumentShortcut()
        {
            // Without a selection the result is false; with one, it is true exactly when
            // DocumentDataId is null.
            if (Model?.SelectedDocument != null)
            {
                return Model?.SelectedDocument?.DocumentDataId == null;
            }
            return false;
        }

        /// <summary>
        /// A null result adds nothing, but the search window is closed in both cases.
        /// </summary>
        private void DataSelected(IEnumerable<OmDataEntity> selectedData)
        {
            if (selectedData != null)
            {
                Model.AddDocuments(selectedData.ToList());
            }
            _searchWindow?.Close();
        }

        private void AddFinished(List<OmContainer> newDocuments)
        {
            // Appends the containers straight to the model's document list without going through
            // the model's AddDocuments.
            Model.Documents.AddRange(newDocuments);
        }

        private void LoadSettings()
        {
            // Only the exact value "NewLink" selects the link variant; any other value, including
            // null, falls back to the document variant.
            if (App.Client.CurrentSettings.LastDocumentNewAction == "NewLink")
            {
                NewCommand = LinkNewCommand;
                NewImage = ImageResourceHelper.GetImageSource("ImageLinkAdd");
            }
            else
            {
                NewCommand = DocumentNewCommand;
                NewImage = ImageResourceHelper.GetImageSource("ImageDocumentAdd");
            }
        }

        private void OpenSelectedDocument()
        {
            if (_documentOperations == null) return;
            OmContainer selectedDocument = Model?.SelectedDocument;
        }

        private void OpenQuickDisplay()
        {
            _ = Model.SelectedDocument;
        }

        private void OpenSearchDocument()
        {
            _searchWindow?.Dispose();
            // The dialog service is keyed by this method's name.
            _searchWindow = new WpfUiWindowDialogService(nameof(OpenSearchDocument));
        }

        public void ChangeData(OmDataEntity data)
        {
            Model.ChangeData(data);
        }

        public void FilterByOrganisationUnit(List<Guid> organisationUnitIds)
        {
        }

        private void DocumentNew()
        {
            // The choice is saved before LoadSettings reads it back, so the button switches to the
            // document variant at once and stays that way in later sessions.
            App.Client.CurrentSettings.LastDocumentNewAction = "NewDocument";
            App.Client.SaveSettings();
            LoadSettings();
        }

        private void LinkNew()
        {
            // Same sequence as DocumentNew, but records and loads the link variant.
            App.Client.CurrentSettings.LastDocumentNewAction = "NewLink";
            App.Client.SaveSettings();
            LoadSettings();
        }

        private void RemoveSelectedDocument()
        {
            if (Model.SelectedDocument == null)
            {
                return;
            }

            // The message names the selected document; the delegate reads Model.SelectedDocument
            // when it runs, not when the dialog opens.
            JalrotorMessageBoxHelper.ShowDialog(string.Format(DocumentListViewResource.DocumentFooterDeleteLinkQuestionMessage,
                Model.SelectedDocument.Name), DocumentListViewResource.DocumentFooterDeleteLinkQuestionTitle, MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, delegate
                {
                    Model.Remove(Model.SelectedDocument);
                });
        }

        private void RemoveAllDocuments()
        {
            if (Model.Documents.Count == 0)
            {
                return;
            }

            string message;
            // The confirmation text depends on the data type; only the password and formular types
            // are handled, and any other type throws before a dialog is shown.
            switch (Model.Data.DataType())
            {
                case AlleRo.JalrotorEntityObjectType.EntityObjectTypePassword:
                    message = DocumentListViewResource.DocumentFooterDeleteAllQuestionMessagePassword;
                    break;
                case AlleRo.JalrotorEntityObjectType.EntityObjectTypeFormular:
                    message = DocumentListViewResource.DocumentFooterDeleteAllQuestionMessageFormular;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            JalrotorMessageBoxHelper.ShowDialog(message,
                DocumentListViewResource.DocumentFooterDeleteAllQuestionTitle, MessageBoxButton.YesNo,
                MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, delegate
                    {
                        // Runs only through the dialog's callback, so the whole list is cleared
                        // only after the user confirms.
                        Model.RemoveAll();
                    });
        }

        private void OpenSelectedDocumentFile()
        {
            // Shortcut documents are excluded here as in the command's predicate; otherwise a
            // downloading notification is shown.
            if (IsSelectedDocumentShortcut())
            {
                return;
            }

            Win8NotificationDialog.Show(NotificationService, DocumentsModuleResource.DocumentsFileDownloading, null);
        }
        private void EditSelectedDocumentFile()
        {
            // Uses the same shortcut check and downloading notification as
            // OpenSelectedDocumentFile.
            if (IsSelectedDocumentShortcut())
            {
                return;
            }

            Win8NotificationDialog.Show(NotificationService, DocumentsModuleResource.DocumentsFileDownloading, null);
        }
        private void OpenSelectedDocumentInDefaultProgram()
        {
            IsSelectedDocumentShortcut();
        }

        private void ShowSelectedDocumentInExplorer()
        {
            IsSelectedDocumentShortcut();
        }

        private void DocumentDoubleClick()
        {
            IsDocumentSelected();
        }

        private ImageSource _newImage;
        private string _newTitle;
        private DelegateCommand _newCommand;
        private DelegateCommand _openSelectedDocumentCommand;
        private DelegateCommand _openQuickDisplayCommand;
        private DelegateCommand _openSearchDocumentCommand;
        private DelegateCommand _documentNewCommand;
        private DelegateCommand _linkNewCommand;
        private DelegateCommand _removeSelectedDocumentCommand;
        private DelegateCommand _removeAllDocumentsCommand;
        private DelegateCommand _openSelectedDocumentFileCommand;
        private DelegateCommand _editSelectedDocumentFileCommand;
        private DelegateCommand _openSelectedDocumentInDefaultProgramCommand;
        private DelegateCommand _showSelectedDocumentInExplorerCommand;
        private DelegateCommand _documentDoubleClickCommand;
        private DelegateCommand _refreshCommand;
    }
}
