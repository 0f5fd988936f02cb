/*
 * Keeps a bindable list of document containers for one session in step with the server. Load runs
 * LoadDocuments on a background task, which fetches the containers, sorts them by DataName and
 * wraps each in a DocumentEditModel. The continuation then fills Documents on the captured UI
 * context. Add, edit, remove, data-right and trigger-alert events subscribed in the constructor
 * patch the same list in place. The favorites view works by moving the full list into _hiddenItems
 * and later merging it back. Selection is carried across rebuilds by container Id, and after most
 * changes a status string with the count and load time is rebuilt.
 */
using DevExpress.Mvvm.Native;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using PsrClientLib;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Models
{
    public class DocumentsListModel : Base.PsrDataListModelBase
    {
        /// <summary>
        /// Created anew by each LoadDocuments call and timing only the container fetch and sort;
        /// Load reads its elapsed milliseconds after the task finishes, and it is null before the
        /// first load.
        /// </summary>
        private Stopwatch _watch;
        /// <summary>
        /// Holds the full list while ShowFavorites is on, so the non-favorites can be merged back
        /// when it is turned off; removals also purge it so a deleted item does not reappear.
        /// </summary>
        private readonly List<DocumentEditModel> _hiddenItems;
        /// <summary>
        /// Last total count fetched from the server; it starts at 0 and is only re-queried when
        /// Documents.Count differs from it.
        /// </summary>
        private int _completeRecordCount;
        private string _recordsLoadingTime;
        /// <summary>
        /// Guards the favorite toggle so that a second request is ignored while one is still in
        /// progress.
        /// </summary>
        private bool _isProcessingFavourites;
        private ContainerListFilter _filter;
        private string _sortOrder;
        private bool _isLoading;
        private long _loadingTime;
        private bool _showFavorites;
        private bool _showAllDocuments;
        private bool _selectedDocumentTriggerAlert;

        /// <summary>
        /// Raised when a multi-document favorite update reports completion, so the owner can reload
        /// the list.
        /// </summary>
        public event EventHandler OnRefreshRequired;

        /// <summary>
        /// The subscriptions use null-conditional calls, so without aggregators the model receives
        /// no live updates and only changes through Load and its own methods.
        /// </summary>
        public DocumentsListModel(ContainerListFilter filter)
        {
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorContainer>(OnContainerAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorContainer>(OnContainerChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorContainer>(OnContainerRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorNotifyTriggerAlert>(OnNotificationChanged);
            Filter = filter;
            Documents = new AddRangeObservableCollection<DocumentEditModel>();
            _hiddenItems = new List<DocumentEditModel>();
            SelectedDocumentModels = new AddRangeObservableCollection<DocumentEditModel>();
            SortOrder = "Ascending";
        }

        /// <summary>
        /// IsLoading is set before the task starts, and a null filter keeps the current Filter. The
        /// continuation runs on the synchronization context captured here, so Documents is only
        /// replaced there. If LoadDocuments throws, GetResult rethrows the error, the rest of the
        /// continuation does not run (IsLoading stays true), and the returned task faults.
        /// </summary>
        public Task Load(ContainerListFilter filter = null, Action finished = null)
        {
            IsLoading = true;
            if (filter != null)
                Filter = filter;

            return Task.Run(() => LoadDocuments()).ContinueWith(t =>
            {
                var documents = t.GetAwaiter().GetResult();
                // Selection is captured by Id before the clear because the reload creates new
                // DocumentEditModel instances, so the old objects would match nothing.
                var selectedIds = SelectedDocumentModels.Select(d => d.Document.Container.Id).ToList();
                Documents.Clear();
                Documents.AddRange(documents);

                if (_watch != null) LoadingTime = _watch.ElapsedMilliseconds;

                // Reapplies the favorites filter to the fresh list, then restores the selection
                // and refreshes the status text.
                ShowFavoritesChanged(selectedIds);
                // TooManyDocuments is a computed property, so its change has to be announced by
                // hand after the list is replaced.
                OnPropertyChanged("TooManyDocuments");
                IsLoading = false;
                finished?.Invoke();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Runs on the thread pool when called from Load. Filter.First becomes the display-all
        /// count or the initial count depending on ShowAllDocuments. The result is null when the
        /// handler returns null, and otherwise it is sorted ascending by DataName.
        /// </summary>
        public List<DocumentEditModel> LoadDocuments()
        {
            if (Filter != null)
                Filter.First = ShowAllDocuments ? Session.OptionHandler.RecordCountWhenDisplayAll : Session.OptionHandler.InitialLoadedRecordCount;

            _watch = new Stopwatch();
            _watch.Start();
            var containers = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerDocument, Filter)
                ?.OrderBy(c => c?.DataName())
                .ToList();
            _watch.Stop();

            return containers?.Select(CreateEditModel).ToList();
        }

        public ContainerListFilter LoadListFilter()
        {
            return Session.ListFilterHandler.GetContainerListFilter(JalrotorContainerType.ContainerDocument, false);
        }

        /// <summary>
        /// Acts only on the first selected document. It clears the local flags before asking the
        /// server to mark that document's trigger alerts as read.
        /// </summary>
        public void MarkAsRead()
        {
            var documentEditModel = SelectedDocumentModels?.FirstOrDefault();

            if (documentEditModel?.Document?.Container == null)
                return;

            SelectedDocumentTriggerAlert = false;
            documentEditModel.Document.Container.HasTriggerAlert = false;
            Session.TriggerHandler.SetNotifyTriggerAlertsReadByData(documentEditModel.Document.Container.Id, true);
        }

        /// <summary>
        /// With exactly one document selected, the server call and the local flip happen
        /// synchronously. With zero or several selected, the else branch runs a progress-tracked
        /// bulk update instead.
        /// </summary>
        public void ToggleSelectedDocumentAsFavorite()
        {
            if (SelectedDocumentModels == null)
                return;

            if (IsProcessingFavourites)
                return;

            IsProcessingFavourites = true;

            if (SelectedDocumentModels.Count == 1)
            {
                var editModel = SelectedDocumentModels.FirstOrDefault();

                if (editModel == null)
                    return;

                if (editModel.Document.Container.IsFavorite)
                    Session.TagHandler.RemoveDataFavorite(editModel.Document.Container.Id);
                else
                    Session.TagHandler.AddDataFavorite(editModel.Document.Container.Id);

                // Flips the local flag after the server call so the UI shows the new state without
                // reloading.
                editModel.Document.Container.IsFavorite = !editModel.Document.Container.IsFavorite;
                IsProcessingFavourites = false;
            }
            else
            {
                // The guard is released only in this completion callback, so every toggle is
                // ignored until the bulk update finishes; OnRefreshRequired then lets the owner
                // reload the changed favorites.
                var registeredTokenName = ProgressbarHelper.RegisterTokenNameAndShowProgressbar("MultiSetFavouriteDocuments",
                    DocumentListViewResource.ProgressMultiFavouriteTaskFinished,
                    PsrAction.ToggleFavorite,
                    PsrActionType.Document,
                    SessionId,
                    _ =>
                    {
                        OnRefreshRequired?.Invoke(this, null);
                        IsProcessingFavourites = false;
                    });

                var ids = SelectedDocumentModels.Select(d => d.Document.Container.Id).ToList();
                Session.TagHandler.UpdateDataFavorites(ids, CurrentSession.User.Id, registeredTokenName);
            }
        }

        /// <summary>
        /// Duplicates the container on the server and appends a wrapper at the end of Documents,
        /// without resorting, selecting or publishing the copy.
        /// </summary>
        public void CopyDocument(Guid containerId)
        {
            var container = Session.ContainerHandler.DuplicateContainer(containerId);
            var newDocumentBinding = new ContainerBinding(SessionId, container);
            Documents.Add(new DocumentEditModel(newDocumentBinding));
        }

        /// <summary>
        /// Ignores Guid.Empty and Ids that are not in Documents. The server delete runs on the
        /// calling thread, while the list removal and the remove event are sent on the UI thread.
        /// </summary>
        public void DeleteDocument(Guid documentId)
        {
            if (documentId == Guid.Empty)
                return;

            var documentEditModel = Documents.FirstOrDefault(d => d.Document?.Container?.Id == documentId);

            if (documentEditModel?.Document?.Container == null)
                return;

            Session.ContainerHandler.DeleteContainer(documentEditModel.Document.Container);

            RunOnUiThread(() =>
            {
                Documents.Remove(documentEditModel);
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, documentEditModel.Document.Container);
            });
        }
        
        /// <summary>
        /// Deletes the stored grid column layout for the current user.
        /// </summary>
        public void ResetGridOptions()
        {
            Session.OptionHandler.DeleteOption("DocumentListGridColumns", CurrentSession.User.Id);
        }

        public string RecordsLoadingTime
        {
            get => _recordsLoadingTime;
            set => SetProperty(ref _recordsLoadingTime, value);
        }

        public bool IsProcessingFavourites
        {
            get => _isProcessingFavourites;
            set
            {
                _isProcessingFavourites = value;
                OnPropertyChanged(nameof(IsProcessingFavourites));
            }
        }

        public ContainerListFilter Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public string SortOrder
        {
            get
            {
                return _sortOrder;
            }

            set
            {
                _sortOrder = value;
                OnPropertyChanged(nameof(SortOrder));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public long LoadingTime
        {
            get => _loadingTime;
            private set
            {
                _loadingTime = value;
                OnPropertyChanged(nameof(LoadingTime));
            }
        }

        public AddRangeObservableCollection<DocumentEditModel> Documents { get; }
        public AddRangeObservableCollection<DocumentEditModel> SelectedDocumentModels { get; }
        /// <summary>
        /// Reapplies the filter right away, using the Ids of the current selection, so that the
        /// selection survives the switch.
        /// </summary>
        public bool ShowFavorites
        {
            get => _showFavorites;
            set
            {
                SetProperty(ref _showFavorites, value);
                ShowFavoritesChanged(SelectedDocumentModels.Select(d => d.Document.Container.Id).ToList());
            }
        }

        /// <summary>
        /// True once the loaded count reaches InitialLoadedRecordCount; for example, with a limit
        /// of 500 and 500 rows loaded it is true.
        /// </summary>
        public bool TooManyDocuments =>
            Documents != null && (Documents.Count >= Session.OptionHandler.InitialLoadedRecordCount);

        /// <summary>
        /// Setting this reloads the list without awaiting it; LoadDocuments reads the new value to
        /// choose Filter.First.
        /// </summary>
        public bool ShowAllDocuments
        {
            get => _showAllDocuments;
            set
            {
                SetProperty(ref _showAllDocuments, value);
                Load(Filter);
            }
        }

        public bool SelectedDocumentTriggerAlert
        {
            get => _selectedDocumentTriggerAlert;
            set
            {
                _selectedDocumentTriggerAlert = value;
                OnPropertyChanged(nameof(SelectedDocumentTriggerAlert));
            }
        }

        public bool CanAddDocuments => Session.OptionHandler.GetBoolOption("UserRightOptionCanAddDocument");

        /// <summary>
        /// The branches are checked in order: 0 gives an empty string, a count equal to
        /// Documents.Count gives the all-selected text, 1 gives the single text, and otherwise the
        /// count is formatted. A single document in a one-item list therefore shows the
        /// all-selected text.
        /// </summary>
        public string SelectedItemsCount
        {
            get
            {
                var count = SelectedDocumentModels.Count;

                if (count < 1) return string.Empty;
                if (count == Documents.Count) return DocumentListViewResource.AllDocumentsSelected;

                return count != 1 ? string.Format(DocumentListViewResource.DocumentsSelectedCount, count) : DocumentListViewResource.OneDocumentSelected;
            }
        }

        /// <summary>
        /// Raises the change notification so that bound views re-read the selection count text.
        /// </summary>
        public void SelectionChanged()
        {
            OnPropertyChanged(nameof(SelectedItemsCount));
        }

        public bool DocumentsSelected()
        {
            return SelectedDocumentModels.Count > 0;
        }

        public void OnDocumentChanged(ContainerBinding container)
        {
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, container.Container);
        }

        /// <summary>
        /// Searches only the selection, so an unselected Id returns false; link containers are
        /// never exportable.
        /// </summary>
        public bool CanExportDocument(Guid documentId)
        {
            var documentEditModel = SelectedDocumentModels?.FirstOrDefault(d => d.Document.Container.Id == documentId);
            return documentEditModel is { ContainerIsLink: false } && documentEditModel.Document.Container.CanExport(SessionId);
        }

        /// <summary>
        /// Throws JalrotorException with NoExportRight whenever CanExportDocument is false, which
        /// includes an Id that is not selected.
        /// </summary>
        public void ExportDocument(Guid containerId, string filePath)
        {
            if (!CanExportDocument(containerId))
                throw new JalrotorException(nameof(ExportDocument) + ": No export right", JalrotorExceptionCode.NoExportRight);

            var container = SelectedDocumentModels?.FirstOrDefault(d => d.Document.Container.Id == containerId)?.Document?.Container;

            if (container == null)
                return;

            DocumentHelper.DownloadFile(SessionId, container, false, filePath);
        }

        /// <summary>
        /// Returns the parent of the first binding whose parent is a group or a user, or null when
        /// there is no such binding.
        /// </summary>
        public Guid? GetParentId(Guid documentId)
        {
            var bindings = Session.DataBindingHandler.GetDataBindingByData(documentId);

            var documentBinding = bindings?.FirstOrDefault(b => b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup || b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser);

            return documentBinding?.ParentDataId;
        }

        /// <summary>
        /// Rebuilds the selection from the current Documents by Id. If nothing matches, for example
        /// because the selected item was filtered out by favorites, the first row is selected; an
        /// empty list leaves the selection empty.
        /// </summary>
        private void RestoreSelection(IEnumerable<Guid> selectedIds)
        {
            SelectedDocumentModels.Clear();
            SelectedDocumentModels.AddRange(Documents.Where(p => selectedIds.Contains(p.Document.Container.Id)));

            if (SelectedDocumentModels.Count == 0)
            {
                var documentModel = Documents.FirstOrDefault();
                if (documentModel != null) SelectedDocumentModels.Add(documentModel);
            }
        }

        /// <summary>
        /// Turning the filter on stashes the full list and keeps only favorites. Turning it off
        /// appends the stashed items whose Ids are not already shown. For example, with A as a
        /// favorite and B and C not: on gives [A], and off appends B and C to give [A,B,C]. After a
        /// Load with the filter off, the stash is normally empty, so nothing is added.
        /// </summary>
        private void ShowFavoritesChanged(IEnumerable<Guid> selectedIds)
        {
            if (ShowFavorites)
            {
                _hiddenItems.Clear();
                _hiddenItems.AddRange(Documents);
                var favoriteItems = Documents.Where(d => d.Document.Container.IsFavorite).ToList();
                Documents.Clear();
                Documents.AddRange(favoriteItems);
            }
            else
            {
                var remainingItems = _hiddenItems.Where(d => Documents.All(i => i.Document.Container.Id != d.Document.Container.Id));
                Documents.AddRange(remainingItems);
                _hiddenItems.Clear();
            }

            RestoreSelection(selectedIds);
            RefreshLoadingTimeString();
            OnPropertyChanged(nameof(SelectedItemsCount));
        }

        private DocumentEditModel CreateEditModel(JalrotorContainer document)
        {
            return new DocumentEditModel(new ContainerBinding(SessionId, document));
        }

        /// <summary>
        /// Is async void, so callers neither wait for it nor see its exceptions. With
        /// ShowCompleteRecordsCount on, it first shows "?" as the total, fetches the total count
        /// only when needed, and then shows either the all-complete text or the shown/total text.
        /// Otherwise it formats the count and time, with a separate resource for exactly one
        /// document.
        /// </summary>
        private async void RefreshLoadingTimeString()
        {
            if (Session.OptionHandler.ShowCompleteRecordsCount)
            {
                RunOnUiThread(() =>
                {
                    RecordsLoadingTime = string.Format(DocumentListViewResource.DocumentCountCompleteAndLoadingTime,
                        Documents.Count,
                        "?",
                        LoadingTime);
                });

                // Because the cache starts at 0, an empty list skips the query and shows the
                // all-complete text.
                if (Documents.Count != _completeRecordCount)
                {
                    var cnt = await LoadAsync(() => Session.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerDocument, Filter));
                    _completeRecordCount = cnt;
                }

                RunOnUiThread(() =>
                {
                    RecordsLoadingTime = _completeRecordCount == Documents.Count
                        ? string.Format(DocumentListViewResource.DocumentCountAllCompleteAndLoadingTime, Documents.Count, LoadingTime)
                        : string.Format(DocumentListViewResource.DocumentCountCompleteAndLoadingTime, Documents.Count, _completeRecordCount,
                            LoadingTime);
                });

                return;
            }

            RunOnUiThread(() =>
            {
                RecordsLoadingTime = Documents.Count == 1
                    ? string.Format(DocumentListViewResource.DocumentCountAndLoadingTimeSingle,
                        LoadingTime)
                    : string.Format(DocumentListViewResource.DocumentCountAndLoadingTime, Documents.Count, LoadingTime);
            });
        }

        /// <summary>
        /// Ignores null and non-document containers. The new item is appended at the end and
        /// becomes the only selection; it is not added to _hiddenItems.
        /// </summary>
        private void OnContainerAdded(JalrotorContainer newContainer)
        {
            if (!CheckContainer(newContainer))
                return;

            var newDocumentModel = new DocumentEditModel(new ContainerBinding(SessionId, newContainer));

            RunOnUiThread(() =>
            {
                Documents.Add(newDocumentModel);
                SelectedDocumentModels.Clear();
                SelectedDocumentModels.Add(newDocumentModel);
            });
            RefreshLoadingTimeString();

            OnPropertyChanged(nameof(SelectedItemsCount));
        }

        /// <summary>
        /// The index and selection state are read on the calling thread, while the row is replaced
        /// on the UI thread with a new edit model. If the row was selected, the selection collapses
        /// to just the replacement. Items that are only in _hiddenItems are not updated.
        /// </summary>
        private void OnContainerChanged(JalrotorContainer changedContainer)
        {
            if (!CheckContainer(changedContainer)) return;

            var documentModel = Documents.FirstOrDefault(d => d.Document.Container.Id == changedContainer.Id) ??
                                Documents.FirstOrDefault(d => d.Document.Container.Id == changedContainer.Id);

            if (documentModel == null)
                return;

            var isSelected = SelectedDocumentModels.Contains(documentModel);
            var index = Documents.IndexOf(documentModel);
            var newContainerBinding = new ContainerBinding(SessionId, changedContainer);

            RunOnUiThread(() =>
            {
                Documents[index] = new DocumentEditModel(newContainerBinding);

                if (isSelected)
                {
                    SelectedDocumentModels.Clear();
                    SelectedDocumentModels.Add(Documents[index]);
                }

                RefreshLoadingTimeString();

                OnPropertyChanged(nameof(SelectedItemsCount));
            });
        }

        /// <summary>
        /// Ignores null and non-document containers, then removes every row with that Id.
        /// </summary>
        private void OnContainerRemoved(JalrotorContainer removedContainer)
        {
            if (!CheckContainer(removedContainer))
                return;

            RemoveDocumentById(removedContainer.Id);
        }

        /// <summary>
        /// Collects every match, since duplicates with the same Id can exist, and removes them in
        /// reverse on the UI thread. The stash is purged too, so the item does not return when
        /// favorites are turned off. SelectedDocumentModels is not changed here.
        /// </summary>
        private void RemoveDocumentById(Guid documentId)
        {
            var documentEditModels = Documents
                .Where(d => d.Document?.Container != null && d.Document.Container.Id == documentId)
                .ToList();

            RunOnUiThread(() =>
            {
                for (var i = documentEditModels.Count - 1; i > -1; i--)
                    Documents.Remove(documentEditModels[i]);

                _hiddenItems.RemoveAll(d => d.Document?.Container != null && d.Document.Container.Id == documentId);

                RefreshLoadingTimeString();

                OnPropertyChanged(nameof(SelectedItemsCount));
            });
        }

        /// <summary>
        /// Events that are not about documents, or that carry Guid.Empty, are ignored. The
        /// container is refetched on the thread pool. If it is listed, a null result removes it and
        /// otherwise the row is replaced. If it is not listed, a non-null result adds it (and
        /// selects it), while a null result only purges a stashed copy. task.Result rethrows any
        /// fetch error.
        /// </summary>
        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeDocument || rightBindingObject.DataId == Guid.Empty) return;
            Task.Run(() => Session.ContainerHandler.GetContainer(rightBindingObject.DataId)).ContinueWith(task =>
            {
                // If we already have the document in the list
                if (Documents.Any(d => d.Document.Container.Id == rightBindingObject.DataId))
                {
                    if (task.Result == null)
                        RemoveDocumentById(rightBindingObject.DataId);
                    else
                        OnContainerChanged(task.Result);
                }
                else
                {
                    if (task.Result != null)
                        OnContainerAdded(task.Result);
                    else if (_hiddenItems.Any(d => d.Document?.Container != null && d.Document.Container.Id == rightBindingObject.DataId))
                        RemoveDocumentById(rightBindingObject.DataId);
                }
            }, CurrentContextOrDefaultScheduler());
        }

        /// <summary>
        /// For each listed row with the alert's DataId, it refetches the container and copies only
        /// HasTriggerAlert onto the existing container, so the row updates without being replaced.
        /// Errors thrown inside the try are logged rather than rethrown.
        /// </summary>
        private async void OnNotificationChanged(JalrotorNotifyTriggerAlert triggerAlert)
        {
            if (triggerAlert == null)
                return;

            try
            {
                var documentModel = Documents.Where(d => d.Document.Container.Id == triggerAlert.DataId).ToList();
                foreach (var model in documentModel)
                {
                    var container = await LoadAsync(() => Session.ContainerHandler.GetContainer(model.Document.Container.Id));
                    RunOnUiThread(() =>
                    {
                        model.Document.Container.HasTriggerAlert = container.HasTriggerAlert;
                    });
                }
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, nameof(OnDataRightsChanged) + "->", e, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
            }
        }

        /// <summary>
        /// Returns true only for a non-null container of type ContainerDocument.
        /// </summary>
        private static bool CheckContainer(JalrotorContainer container)
        {
            if (container == null)
                return false;

            return container.ContainerType == JalrotorContainerType.ContainerDocument;
        }

        /// <summary>
        /// Disposes every item in all three lists. An item that is both shown and selected, or both
        /// shown and stashed, has Dispose called on it more than once.
        /// </summary>
        protected override void DisposeModel()
        {
            if (Documents != null)
                foreach (var documentEditModel in Documents)
                    documentEditModel.Dispose();

            if (SelectedDocumentModels != null)
                foreach (var documentEditModel in SelectedDocumentModels)
                    documentEditModel.Dispose();

            if (_hiddenItems != null)
                foreach (var documentEditModel in _hiddenItems)
                    documentEditModel.Dispose();
        }
    }
}
