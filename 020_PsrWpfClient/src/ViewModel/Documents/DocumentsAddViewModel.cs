/*
 * Collects local files, or whole folders, into a list of documents or links to be added under a
 * chosen parent, then saves them in one progress run. Files come from a file picker, a drop or the
 * clipboard. Each path is handled on a background task, and each file then gets its own thread
 * that passes it to the model. The model reports each new list entry through a callback, which is
 * added to the list on the UI thread while UploadsInProgress counts the files still being
 * processed. Saving is refused without a parent, or when the parent is the user's own Id and the
 * private-data right is missing. Saving then stores each entry and closes the tab when no entry
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using JalrotorExceptionLib;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Interfaces;
using PsrWpfClient.Wpf.Services;

namespace PsrWpfClient.ViewModel.Documents
{
    /// <summary>
    /// Registers the class for the ribbon's start page in the actions group that the Save, Discard,
    /// Search and ClearList items below also use.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupActions")]
    public class DocumentsAddViewModel : PsrPresetViewModelBase, IDocumentBase
    {
        /// <summary>
        /// Receives the container of each list entry once ImportFiles has finished, including
        /// containers that the save replaced.
        /// </summary>
        private readonly Action<List<JalrotorContainer>> _saveClickAction;

        private readonly IDocumentOperations _documentOperations;

        private bool _privateIsAllowed;
        private DataHeaderViewModel _dataHeaderViewModel;
        private DocumentsAddModel _model;

        private bool _documentsListIsLoading;
        /// <summary>
        /// Changed from several file threads through Dispatcher calls. The UploadsInProgress
        /// property reads and writes it under lock(this).
        /// </summary>
        private int _uploadsInProgress;
        private double _scale;

        /// <summary>
        /// Filled from background threads while paths are scanned. Every access locks on the
        /// collection itself, and CheckTooLongPathesList empties it after each batch.
        /// </summary>
        public ObservableCollection<string> TooLongFilenames { get; } = new ObservableCollection<string>();

        private class DocumentError
        {
            public DocumentFileBinding Document { get; set; }
            public JalrotorExceptionCode? ExceptionCode { get; set; }
            public string CustomError { get; set; }
        }

        /// <summary>
        /// Delegates with an empty parent Id array, so the model gets no preset parents.
        /// </summary>
        public DocumentsAddViewModel(IDocumentOperations documentOperations, bool importDocumentsAsLink, Action<List<JalrotorContainer>> saveClickAction)
            : this(documentOperations, saveClickAction, importDocumentsAsLink, new Guid[0])
        {
        }

        /// <summary>
        /// The container built here is only a header placeholder, named as a new link or a new
        /// document to match the import mode. Saved entries get their own containers later.
        /// </summary>
        public DocumentsAddViewModel(IDocumentOperations documentOperations, Action<List<JalrotorContainer>> saveClickAction,
                                     bool importDocumentsAsLink = false, params Guid[] parentIds) : base(false)
        {
            Model = new DocumentsAddModel(importDocumentsAsLink, parentIds);

            // Model property changes are raised again under the same name on this view model, so
            // bindings on the view model also see them. Dispose removes this handler.
            Model.PropertyChanged += Model_PropertyChanged;

            _documentOperations = documentOperations;
            _saveClickAction = saveClickAction;

            var container = new JalrotorContainer
            {
                ContainerType = JalrotorContainerType.ContainerDocument,
                TimeStamp = DateTime.Now,
                Name = Model.ImportAsLink
                                                       ? DocumentsModuleResource.DocumentNewLink
                                                       : DocumentsModuleResource.DocumentNew,
            };

            DataHeaderViewModel = new DataHeaderViewModel(false, _documentOperations);
            DataHeaderViewModel.ChangeData(container);
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
        }

        [PsrRibbonItem("GroupActions", "Save",
            "ImageDocumentCheck", 0, true, KeyGesture = "CTRL+S")]
        public async void SaveAllDocuments()
        {
            // SaveAllDocuments is async void and can be started again by Ctrl+S while an earlier
            // run is still awaiting. The IsSaving flag drops such repeat calls.
            if ( Model.IsSaving )
                return;

            Model.IsSaving = true;
            try
            {
                // An empty Guid means no parent has been chosen. SetDefaultOu can leave this
                // state, for example after it clears a private parent the user may not use.
                if (SelectedParentId == Guid.Empty)
                {
                    JalrotorMessageBoxHelper.ShowDialog(
                        DocumentEditViewResource.ParentUnitPlausibilityEmpty,
                        DocumentEditViewResource.ParentUnitPlausibilityEmptyTitle,
                        OptionWpfHelper.ApplicationUiScale);
                    // Each early return resets IsSaving by hand, because no later step clears it
                    // on these paths.
                    Model.IsSaving = false;
                    return;
                }

                // A parent equal to the signed-in user's Id means the private area, which needs
                // the UserRightOptionCanUsePrivateData option.
                if (SelectedParentId == CurrentSession.User.Id &&
                    !OptionWpfHelper.GetBoolOption("UserRightOptionCanUsePrivateData", false, true, false))
                {
                    JalrotorMessageBoxHelper.ShowDialog(
                        DocumentsAddViewResource.NoRightPrivateDocuments,
                        ExceptionResource.ErrorTitle,
                        MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale,
                        null, null, null);
                    Model.IsSaving = false;
                    return;
                }

                await ImportFiles();
                Model.IsSaving = false;

                // The list is read after ImportFiles, so it holds the containers that
                // SaveDocumentToDatabase put in place of the originals.
                List<JalrotorContainer> containers = Model.ImportDocuments.Select(d => d.Container).ToList();
                _saveClickAction?.Invoke(containers);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        [PsrRibbonItem("GroupActions", "Discard",
            "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
        public void Discard()
        {
            // Server-side copies of uploaded files are removed before the tab closes, and only
            // when closing is allowed. Link imports have none, so RemoveAllDocumentHandles skips
            // them.
            if (_documentOperations.IsDocumentClosingAllowed())
            {
                RemoveAllDocumentHandles();
                _documentOperations?.CloseDocument(this);
            }
        }

        [PsrRibbonItem("GroupActions", "Search",
            "ImageOpenMulti", 2, false, KeyGesture = "CTRL+F")]
        public void DocumentOpenFilePicker()
        {
            // A null result means the dialog was cancelled, and nothing is changed then.
            string[] selectedFiles = FileDialogs.OpenSelectMultipleFilesDialog("", null);
            if (selectedFiles == null)
                return;

            _documentOperations.SetDocumentEditingState(this, true);

            DocumentsListIsLoading = true;
            // The scheduler is taken on the UI thread, so the continuation can clear the loading
            // flag and show the dialog there. It runs once all paths have been handed off, which
            // can be before the per-file threads finish. UploadsInProgress tracks those.
            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Run(
                () =>
                {
                    foreach (string path in selectedFiles) 
                        AddDirectoryOrFileToImportList(path);
                }).ContinueWith(
                    s =>
                    {
                        DocumentsListIsLoading = false;
                        CheckTooLongPathesList();
                    }, scheduler);
        }

        [PsrRibbonItem("GroupActions", "ClearList",
            "ImageDeleteCombi", 3, false, KeyGesture = "CTRL+DEL")]
        public void ClearList()
        {
            // With an empty list there is nothing to confirm or remove.
            if (Model.ImportDocuments.Count < 1)
                return;

            JalrotorMessageBoxHelper.ShowDialog(
                DocumentsAddViewResource.DeleteAllQuestion,
                DocumentsAddViewResource.DeleteAll,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                OptionWpfHelper.ApplicationUiScale,
                () =>
                {
                    if (!Model.ImportAsLink)
                        RemoveAllDocumentHandles();

                    // The collection is replaced rather than cleared. Because of that, the drag
                    // hint and the size warning are raised again by hand, and the Save command is
                    // asked to re-evaluate.
                    Model.ImportDocuments = new ObservableCollection<DocumentFileBinding>();
                    RaisePropertyChanged(() => ShowDragDropHint);
                    RaisePropertyChanged(() => Model.HasTooLargeFile);
                    _documentOperations.RibbonService?.UpdateCommandCanExecute("Save");
                });
        }

        /// <summary>
        /// Saving is possible only when all of these hold: the list is not empty, no entry is too
        /// large or has a disallowed extension, at least one entry encrypted successfully, and no
        /// file is still being processed. Example: three entries with one encryption failure and
        /// zero uploads gives true. The failed entry is then reported as an error during the save.
        /// </summary>
        public bool? SaveAllDocumentsEnabled()
        {
            return Model.ImportDocuments.Count > 0 &&
                   Model.ImportDocuments.All(d => !d.IsFileSizeTooLarge && !d.IsExtensionDisallowed) &&
                   Model.ImportDocuments.Count(e => !e.EncryptionFailed) > 0 && UploadsInProgress == 0;
        }

        public bool? ClearListEnabled()
        {
            return Model.ImportDocuments.Count > 0;
        }

        public override TemplateGroupBinding SelectedTemplateGroup
        {
            get { return Model.SelectedTemplateGroup; }
            set
            {
                // A value is ignored when ValidateAllowedToSelectTemplateGroup refuses or when it
                // equals the current group, so no notification is raised in those cases.
                if (!ValidateAllowedToSelectTemplateGroup()
                    || SelectedTemplateGroup == value)
                    return;
                Model.SelectedTemplateGroup = value;
                RaisePropertyChanged(() => SelectedTemplateGroup);
            }
        }

        public bool PrivateAllowed
        {
            get { return _privateIsAllowed; }
            set { SetProperty(ref _privateIsAllowed, value, () => PrivateAllowed); }
        }

        public int DefaultMinWidth => 280;

        public DataHeaderViewModel DataHeaderViewModel
        {
            get => _dataHeaderViewModel;
            set => SetProperty(ref _dataHeaderViewModel, value, () => DataHeaderViewModel);
        }

        public string DocumentId => null;

        /// <summary>
        /// The tab icon follows the import mode: a link image for link imports and a document image
        /// otherwise.
        /// </summary>
        public ImageSource TabImage => Application.Current.FindResource(Model.ImportAsLink ? "ImageLink" : "ImageDocument") as ImageSource;

        public ImageSource SaveImageSource => ImageResourceHelper.GetImageSource(Model.ImportAsLink ? "ImageLinkCheck" : "ImageDocumentCheck");

        public bool DataAvailable => true;

        public ITagControlService TagControlService => GetService<ITagControlService>();

        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                RaisePropertyChanged(() => Scale);
            }
        }

        /// <summary>
        /// Besides storing the value in the model, the setter passes it on to
        /// SelectedParentOrganisationUnitIdChanged with a null second argument.
        /// </summary>
        public Guid SelectedParentId
        {
            get => Model.SelectedParentId;
            set
            {
                Model.SelectedParentId = value;
                RaisePropertyChanged(() => SelectedParentId);
                SelectedParentOrganisationUnitIdChanged(value, null);
            }
        }

        public Visibility ShowDragDropHint => Model.ImportDocuments.Count <= 0 ? Visibility.Visible : Visibility.Collapsed;

        public DocumentsAddModel Model
        {
            get => _model;
            set
            {
                _model = value;
                RaisePropertyChanged(() => Model);
            }
        }

        /// <summary>
        /// Falls back to 20 when no model is set.
        /// </summary>
        public int DocumentMaxSizeMb => Model?.DocumentMaxSizeMb ?? 20;

        public bool DocumentsListIsLoading
        {
            get => _documentsListIsLoading;
            set
            {
                _documentsListIsLoading = value;
                RaisePropertyChanged(() => DocumentsListIsLoading);
            }
        }

        public int UploadsInProgress
        {
            // Reads and writes share lock(this), because the counter changes while file threads
            // are running. The change notification is raised outside the lock, and only when the
            // value actually changed.
            get { lock (this) { return _uploadsInProgress; } }
            set
            {
                lock (this)
                {
                    if (value == _uploadsInProgress)
                        return;
                    _uploadsInProgress = value;
                }
                RaisePropertyChanged(() => UploadsInProgress);
            }
        }

        public bool UserCanAddTag => Model.UserCanAddTag();

        public Orientation Orientation => Orientation.Horizontal;

        public bool Prepare()
        {
            return true;
        }

        public void Initialize()
        {
            // Assigning the model's own value again runs the setter, so the notification and the
            // parent-changed call happen once at start-up.
            SelectedParentId = Model.SelectedParentId;

            // CheckPrivateAllowed is queued at ContextIdle priority, so the private-data right and
            // the default parent are applied after higher-priority dispatcher work has run.
            Application.Current.Dispatcher.BeginInvoke(new Action(CheckPrivateAllowed),
                DispatcherPriority.ContextIdle);
        }

        public void ActiveChanged(bool isActive)
        {
            // Only activation updates the ribbon. Deactivation leaves the Save item as it is.
            if (!isActive)
            {
                return;
            }

            // The Save item's small and large glyphs are both set to the link or the document
            // check image, matching the import mode.
            var glyphName = Model.ImportAsLink ? "ImageLinkCheck" : "ImageDocumentCheck";
            _documentOperations.RibbonService?.UpdateBarItem(
                "Save",
                new UpdateBarItem { Glyph = glyphName, LargeGlyph = glyphName });
        }

        public override void Dispose()
        {
            TagControlService?.Dispose();
            if (Model != null)
            {
                Model.PropertyChanged -= Model_PropertyChanged;
            }
        }

        public void Refresh()
        {
            // Entries are dropped without removing their server copies, and the default parent is
            // chosen again.
            Model.ImportDocuments = new ObservableCollection<DocumentFileBinding>();
            SetDefaultOu();
        }

        /// <summary>
        /// Called on a worker thread for each picked, dropped or pasted path. A path that is
        /// neither an existing file nor a directory is ignored. The editing state is still set for
        /// any path that is not blank.
        /// </summary>
        private void AddDirectoryOrFileToImportList(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return;

            // Paths over 450 characters are not imported. They are collected before any file's
            // thread starts and reported together once the batch has finished loading.
            if (path.Length > 450 && File.Exists(path))
            {
                lock (TooLongFilenames)
                    TooLongFilenames.Add(path);
            }
            else if (File.Exists(path))
            {
                // Each file gets its own thread, and the thread swallows any exception. Failures
                // the model throws are already reported inside AddFileToImportList.
                var fileThread = new Thread(() =>
                {
                    try
                    {
                        AddFileToImportList(path);
                    }
                    catch (Exception)
                    {
                    }
                });
                fileThread.Start();
            }
            else if (Directory.Exists(path))
            {
                // The folder walk runs on the current worker thread. An exception, for example
                // access denied on a subfolder, stops the rest of that walk without a message.
                try
                {
                    AddDirectoryFilesToImportList(path);
                }
                catch (Exception)
                {
                }
            }

            _documentOperations.SetDocumentEditingState(this, true);
        }

        /// <summary>
        /// Walks the tree depth-first: all subfolders first, then the folder's own files. Files
        /// with a full path over 450 characters are collected for the warning instead of being
        /// imported.
        /// </summary>
        private void AddDirectoryFilesToImportList(object folderPath)
        {
            if (folderPath == null)
                return;

            // The parameter is typed object, so it is cast back to the folder path string.
            var folderInfo = new DirectoryInfo((string) folderPath);
            foreach (var subFolder in folderInfo.GetDirectories())
                AddDirectoryFilesToImportList(subFolder.FullName);

            foreach (var file in folderInfo.GetFiles())
            {
                if (file.FullName.Length > 450)
                {
                    lock (TooLongFilenames)
                        TooLongFilenames.Add(file.FullName);
                    continue;
                }

                var fileThread = new Thread(() =>
                {
                    try
                    {
                        AddFileToImportList(file.FullName);
                    }
                    catch (CommunicationException)
                    {
                    }
                });
                fileThread.Start();
            }
        }

        /// <summary>
        /// Runs on a per-file thread. Every change to the list, the selection or the counter is
        /// sent to the UI thread with a synchronous Dispatcher.Invoke. When Application.Current is
        /// null, those calls are skipped.
        /// </summary>
        private void AddFileToImportList(object filePathObj)
        {
            var filePath = filePathObj as string;
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            DocumentFileBinding newAddedBindingObject = null;
            // The model calls this back with the new entry. It is kept in newAddedBindingObject so
            // that a later failure can take the entry out of the list again.
            var callback = new Action<DocumentFileBinding>(newBindingObject =>
            {
                Application.Current?.Dispatcher?.Invoke(new Action(() =>
                {
                    // The variable named first is true when the list already had entries. Example:
                    // on an empty list the first callback sees false, the count becomes 1, and
                    // item 0 is selected. Later additions leave the selection alone.
                    bool first = Model.ImportDocuments.Count > 0;
                    Model.ImportDocuments.Add(newBindingObject);
                    newAddedBindingObject = newBindingObject;
                    if (!first && Model.ImportDocuments.Count > 0)
                        Model.SelectedImportDocument = Model.ImportDocuments.FirstOrDefault();
                    RaisePropertiesChanged("ImportDocuments", "ShowDragDropHint", "HasTooLargeFile");
                    CommandManager.InvalidateRequerySuggested();
                }));
            });
            // The counter goes up before the model starts, which keeps Save disabled while this
            // file is processed. The finally block lowers it again even when the model throws.
            Application.Current?.Dispatcher?.Invoke(new Action(() => { UploadsInProgress++; }));
            Application.Current?.Dispatcher?.Invoke(new Action(UpdateCommandsCanExecute));

            try
            {
                Model.AddFileToImportList(filePath, SelectedParentId, callback);
            }
            catch (Exception exc)
            {
                Application.Current?.Dispatcher?.Invoke(new Action(() =>
                {
                    if (newAddedBindingObject != null)
                        Model.ImportDocuments.Remove(newAddedBindingObject);

                    // A plausibility exception with the code psrCancelledDoublicatedDIndex is not
                    // shown. Every other failure is reported to the user.
                    var plausibilityException = exc as JalrotorExceptionPlausibility;
                    if (plausibilityException == null ||
                        plausibilityException.ExceptionCode != JalrotorExceptionCode.psrCancelledDoublicatedDIndex)
                        ExceptionNotificationHelper.ShowMessage(exc, true);
                }));
            }
            finally
            {
                Application.Current?.Dispatcher?.Invoke(new Action(() => { UploadsInProgress--; }));
                Application.Current?.Dispatcher?.Invoke(new Action(UpdateCommandsCanExecute));
            }
        }

        private void UpdateCommandsCanExecute()
        {
            _documentOperations.RibbonService?.UpdateCommandCanExecute();
        }

        private void RemoveAllDocumentHandles()
        {
            // Link imports and a null list have no server copies to remove.
            if (Model.ImportDocuments == null || Model.ImportAsLink)
                return;

            foreach (DocumentFileBinding document in Model.ImportDocuments)
                Model.RemoveDocumentFromServer(document);
        }

        /// <summary>
        /// Chooses the parent in this order. First comes the parent from the current filter, when
        /// it is set and is not a private area the user may not use. Next comes the model's default
        /// organisation unit. Example: the filter gives the user's own Id while PrivateAllowed is
        /// false, and there is no default unit. If the current selection is the user's Id, it is
        /// cleared to Guid.Empty, and Save then asks for a parent.
        /// </summary>
        private void SetDefaultOu()
        {
            var parentIdFromFilter = GetParentIdFromFilter(_documentOperations);
            if (parentIdFromFilter != Guid.Empty
                && (PrivateAllowed || parentIdFromFilter != CurrentSession.User.Id))
            {
                SelectedParentId = parentIdFromFilter;
                return;
            }

            var organisationUnit = Model.GetDefaultOrganisationUnit();
            if (organisationUnit != null)
            {
                SelectedParentId = organisationUnit.Id;
            }
            else if (!PrivateAllowed && SelectedParentId == CurrentSession.User.Id)
            {
                SelectedParentId = Guid.Empty;
            }
        }

        private void CheckPrivateAllowed()
        {
            // Sets PrivateAllowed before SetDefaultOu runs, because SetDefaultOu uses it to decide
            // whether the private area is allowed. The third argument differs from the option read
            // in SaveAllDocuments.
            PrivateAllowed = OptionWpfHelper.GetBoolOption("UserRightOptionCanUsePrivateData", false, false, false);
            SetDefaultOu();
        }

        #region SearchCommands

        /// <summary>
        /// Each command below is created on first access and reused afterwards.
        /// </summary>
        private PsrDelegateCommand<object> _dragListDropCommand;

        public PsrDelegateCommand<object> DragListDropCommand
        {
            get { return _dragListDropCommand ?? (_dragListDropCommand = new PsrDelegateCommand<object>(DragList_OnDrop)); }
        }

        private PsrDelegateCommand _listDoubleClickCommand;

        public PsrDelegateCommand ListDoubleClickCommand
        {
            get { return _listDoubleClickCommand ?? (_listDoubleClickCommand = new PsrDelegateCommand(DragList_OnMouseDoubleClick)); }
        }

        private PsrDelegateCommand<object> _deleteFromListCommand;

        public PsrDelegateCommand<object> DeleteFromListCommand
        {
            get
            {
                return _deleteFromListCommand ??
                       (_deleteFromListCommand = new PsrDelegateCommand<object>(DeleteFromList));
            }
        }

        private PsrDelegateCommand _deleteSelectedFromListCommand;

        public PsrDelegateCommand DeleteSelectedFromListCommand
        {
            get
            {
                return _deleteSelectedFromListCommand ??
                       (_deleteSelectedFromListCommand = new PsrDelegateCommand(DeleteSelectedFromList));
            }
        }

        private PsrDelegateCommand _addFilesFromClipboardToListCommand;

        public PsrDelegateCommand AddFilesFromClipboardToListCommand
        {
            get
            {
                return _addFilesFromClipboardToListCommand ??
                       (_addFilesFromClipboardToListCommand = new PsrDelegateCommand(AddFilesFromClipboardToList));
            }
        }

        #endregion

        private PsrDelegateCommand<TagControlItemsChangedEventArgs> _dataTagsChangedCommand;

        /// <summary>
        /// Tag changes can run only while a list entry is selected.
        /// </summary>
        public PsrDelegateCommand<TagControlItemsChangedEventArgs> DataTagsChangedCommand =>
            _dataTagsChangedCommand ?? (_dataTagsChangedCommand =
                new PsrDelegateCommand<TagControlItemsChangedEventArgs>(DataTagsChanged, e => Model.SelectedImportDocument != null));

        /// <summary>
        /// Entries whose container has no tag list are left unchanged.
        /// </summary>
        private void DataTagsChanged(TagControlItemsChangedEventArgs e)
        {
            if (Model?.SelectedImportDocument?.Container?.DataTags == null)
                return;

            var container = Model.SelectedImportDocument.Container;
            // Only JalrotorTag items are kept. They replace the whole tag list of the selected item.
            var tags = e.AllTagItems.OfType<JalrotorTag>().Select(
                tagItem => new JalrotorDataTag {TagId = tagItem.Id, Tag = tagItem}).ToList();

            container.DataTags = tags;
        }

        private async Task ImportFiles()
        {
            string progressInfo;
            string progressName;

            // Only the progress texts depend on the mode. The save step is the same for documents
            // and for links.
            if (Model.ImportAsLink)
            {
                progressName = DocumentsAddViewResource.SaveLinkProgressName;
                progressInfo = DocumentsAddViewResource.SaveLink;
            }
            else
            {
                progressName = DocumentsAddViewResource.SaveDocumentProgressName;
                progressInfo = DocumentsAddViewResource.SaveDocument;
            }

            // Each entry is handled on its own, and a failure is recorded on the task rather than
            // thrown. This lets the other entries still be saved and the failures be listed
            // together.
            await RunMultiProgressTask(progressName, PsrAction.DocumentUpload, PsrActionType.Document, Model.ImportDocuments,
                (importDocument, task) =>
                {
                    if (!importDocument.EncryptionFailed)
                    {
                        // Entries still being encrypted, imported or transferred are reported as
                        // errors and are not saved in this run.
                        if (importDocument.IsEncrypting ||
                            importDocument.IsImporting ||
                            importDocument.IsTransfering)
                        {
                            string error = "";
                            if (importDocument.EncryptionFailed)
                                error = DocumentsAddViewResource.EncryptionErrorTooltip;
                            else if (importDocument.IsEncrypting)
                                error = DocumentsAddViewResource.DataIsStillEncrypting;
                            else if (importDocument.IsImporting || importDocument.IsTransfering)
                                error = DocumentsAddViewResource.DataIsStillTransfering;

                            task.ErrorHappened(importDocument, error);
                            return;
                        }
                    }

                    try
                    {
                        // Only entries without errors and without an encryption failure reach the
                        // database. The rest are reported with the encryption tooltip or with
                        // their own error text.
                        if (!importDocument.EncryptionFailed && !importDocument.HasErrors)
                        {
                            // Exceptions from the save come back through this callback and are
                            // recorded on the entry. A null exception means no failure.
                            ContainerBinding container = Model.SaveDocumentToDatabase(importDocument, ex =>
                            {
                                if (ex == null)
                                    return;

                                task.ExceptionHappened(importDocument, ex);
                            });

                            // The container the save returns replaces the entry's container, which
                            // also gives DataIdSelector a real Id in place of Guid.Empty.
                            if (container?.Container != null)
                                importDocument.Container = container.Container;
                        }
                        else
                        {
                            if (importDocument.EncryptionFailed)
                                task.ErrorHappened(importDocument, DocumentsAddViewResource.EncryptionErrorTooltip);
                            else
                                task.ErrorHappened(importDocument, importDocument.Error);
                        }
                    }
                    catch (Exception ex)
                    {
                      task.ExceptionHappened(importDocument, ex);
                    }
                },
                new ProgressMultiTaskBehaviour<DocumentFileBinding>
                {
                    DataIdSelector = doc => doc.Container?.Id ?? Guid.Empty,
                    DataNameSelector = doc => doc.NewDocumentName,
                    DataProgressInfoSelector = doc => progressInfo,
                    FinishedAction = task =>
                    {
                        // The tab stays open when any entry failed, so those entries can be seen
                        // and retried. Closing goes through Dispatcher.Invoke onto the UI thread.
                        if (task.HasErrors())
                            return;
                        Application.Current.Dispatcher.Invoke(new Action(() => { _documentOperations?.CloseDocument(this); }));
                    },
                    DataErrorTitleSelector = errorList => errorList.Count == 1
                                                    ? DocumentsAddViewResource.SaveFailedSingle
                                                    : string.Format(DocumentsAddViewResource.SaveFailed, errorList.Count)
                });
        }

        /// <summary>
        /// Keeps the selection at the same position. Example: with A, B and C, deleting B at index
        /// 1 leaves two entries, so C is selected. Deleting C at index 2 then selects index 1,
        /// which is B. This overrides the first-entry selection that DeleteFromList makes.
        /// </summary>
        private void DeleteSelectedFromList()
        {
            if (Model?.SelectedImportDocument == null)
                return;

            var index = Model.ImportDocuments.IndexOf(Model.SelectedImportDocument);
            DeleteFromList(Model.SelectedImportDocument);
            if (Model.ImportDocuments.Count > index)
            {
                Model.SelectedImportDocument = Model.ImportDocuments[index];
            }
            else if (Model.ImportDocuments.Count > 0)
            {
                Model.SelectedImportDocument = Model.ImportDocuments[index - 1];
            }
        }

        private void DeleteFromList(object myListObject)
        {
            // Parameters that are not a DocumentFileBinding are ignored.
            var listObject = myListObject as DocumentFileBinding;
            if (listObject == null)
            {
                return;
            }

            bool current = Model.SelectedImportDocument == listObject;
            Model.ImportDocuments.Remove(listObject);
            // For document imports, the copy already sent to the server is removed together with
            // the list entry. Link imports skip this.
            if (!Model.ImportAsLink)
                Model.RemoveDocumentFromServer(listObject);
            if (current)
                Model.SelectedImportDocument = Model.ImportDocuments.FirstOrDefault();

            RaisePropertyChanged(() => ShowDragDropHint);
            RaisePropertyChanged(() => Model.HasTooLargeFile);
            _documentOperations.RibbonService?.UpdateCommandCanExecute("Save");
        }

        /// <summary>
        /// The drop is handled on a worker task. Anything that is not a DragEventArgs carrying a
        /// FileDrop string array is ignored, and the loading flag is still cleared in the
        /// continuation.
        /// </summary>
        private void DragList_OnDrop(object eventArgs)
        {
            DocumentsListIsLoading = true;

            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Run(
                () =>
                {
                    if (!(eventArgs is DragEventArgs e))
                        return;

                    if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                        return;

                    var fileList = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (fileList == null)
                        return;

                    foreach (string path in fileList) 
                        AddDirectoryOrFileToImportList(path);

                    CommandManager.InvalidateRequerySuggested();
                }).ContinueWith(
                    s =>
                    {
                        DocumentsListIsLoading = false;
                        CheckTooLongPathesList();
                    }, scheduler);
        }

        /// <summary>
        /// The list is copied and cleared under its lock, and the dialog is shown outside the lock.
        /// Each path is over 450 characters, so cutting it is safe. Example: a 460-character path
        /// becomes its first 32 characters, then "...", then its last 24, which is 59 characters.
        /// </summary>
        private void CheckTooLongPathesList()
        {
            List<string> tooLong;
            lock (TooLongFilenames)
            {
                tooLong = TooLongFilenames.ToList();
                TooLongFilenames.Clear();
            }
            if (tooLong.Count > 0)
            {
                var cutFilenames = tooLong.Select(x => x.Substring(0, 32) + "..." + x.Substring(x.Length - 24));
                JalrotorMessageBoxHelper.ShowDialog(
                            string.Format(DocumentsAddViewResource.DocumentPathsTooLong, Environment.NewLine + string.Join(", " + Environment.NewLine, cutFilenames)),
                                    DocumentsAddViewResource.DocumentValidationError,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning,
                    OptionWpfHelper.ApplicationUiScale);
            }
        }

        private void AddFilesFromClipboardToList()
        {
            // Without a file list on the clipboard, nothing is changed and the loading flag is not
            // set.
            if (!Clipboard.ContainsFileDropList()) return;

            DocumentsListIsLoading = true;

            TaskScheduler scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            // The file list and the TooLongFilenames reset are taken on the UI thread before the
            // worker task starts. This is the only entry point that clears earlier leftovers
            // first.
            StringCollection filesList = Clipboard.GetFileDropList();
            lock (TooLongFilenames)
                TooLongFilenames.Clear();
            Task.Run(
                () =>
                {
                    foreach (string path in filesList) 
                        AddDirectoryOrFileToImportList(path);
                }).ContinueWith(s =>
                {
                    DocumentsListIsLoading = false;
                    CheckTooLongPathesList();
                }, scheduler);
        }

        private void DragList_OnMouseDoubleClick()
        {
            // When the selected file no longer exists on disk, nothing happens.
            if (Model.SelectedImportDocument == null)
                return;

            if (File.Exists(Model.SelectedImportDocument.LocalFileName))
            {
                //show Docs in Windows Explorer
                Process.Start("explorer.exe", "/e,/select,\"" + Model.SelectedImportDocument.LocalFileName + "\"");
            }
        }
    }
}
