/*
 * Backs a list view of a session's applications. It loads them through the session's application
 * handler using a ListFilter, wraps each one in an ApplicationListItem, and keeps a visible
 * collection plus a selection. Load fetches on a worker thread and applies the result on the
 * captured synchronization context, then restores the selection by id. A favourites mode moves the
 * full list into a hidden buffer and shows only favourites. Aggregator events for added, edited,
 * removed and rights-changed applications and for trigger alerts keep the list current without a
 * reload, and a status string reports the loaded count, total count and load time.
 */
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PsrLicenseLib;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.Base;

namespace PsrClientLayer.Models
{
    public class ApplicationsListModel : PsrDataListModelBase
    {
        /// <summary>
        /// Created and stopped by LoadApplications on the worker thread and read later by
        /// LoadApplicationsFinished on the UI context. It holds the duration of the last fetch and
        /// sort only, not item wrapping or UI updates.
        /// </summary>
        private Stopwatch _watch;
        /// <summary>
        /// Holds every item of the last full list while ShowFavorites is on, so switching it off
        /// can put the non-favourites back; it is emptied when the filter is switched off. The
        /// removal and edit handlers also look here when an id is not visible.
        /// </summary>
        private readonly List<ApplicationListItem> _hiddenItems;

        private string _recordsLoadingTime;

        private bool _isProcessingFavourites;
        private bool _isLoading;
        private ListFilter _filter;
        private bool _showAllApplications;
        private long _loadingTime;
        private bool _selectedApplicationTriggerAlert;
        private bool _showFavorites;
        private string _sortOrder;

        /// <summary>
        /// Raised from the multi-item favourite toggle's callback so the owner can reload, since
        /// that path does not update IsFavorite on the items itself.
        /// </summary>
        public event EventHandler OnRefreshRequired;

        public ApplicationsListModel(ListFilter filter)
        {
            // Subscribes the add, edit, remove, rights and trigger-alert handlers; each
            // subscription is skipped when the session has no aggregator.
            RegisterEventAggregators();
            Filter = filter;
            _hiddenItems = new List<ApplicationListItem>();
            Applications = new AddRangeObservableCollection<ApplicationListItem>();
            SelectedApplications = new ObservableCollection<ApplicationListItem>();
            // The list itself is sorted by name in LoadApplications; this value is only exposed
            // for binding.
            SortOrder = "Ascending";
        }

        #region Properties

        public string RecordsLoadingTime
        {
            get => _recordsLoadingTime;
            set => SetProperty(ref _recordsLoadingTime, value, nameof(RecordsLoadingTime));
        }

        /// <summary>
        /// The all-selected check comes before the single-item check, so with one application
        /// listed and selected the result is the all-selected text. Example: 3 of 10 selected gives
        /// the count format with 3, 10 of 10 gives the all-selected text, and 0 gives an empty
        /// string.
        /// </summary>
        public string SelectedItemsCount
        {
            get
            {
                int c = SelectedApplications.Count;

                if (c < 1) return string.Empty;

                if (c == Applications.Count)
                {
                    return ApplicationsListViewResource.AllApplicationsSelected;
                }

                if (c != 1)
                {
                    return string.Format(ApplicationsListViewResource.ApplicationsSelectedCount, c);
                }

                return ApplicationsListViewResource.OneApplicationSelected;
            }
        }

        public bool IsProcessingFavourites
        {
            get => _isProcessingFavourites;
            set
            {
                _isProcessingFavourites = value;
                OnPropertyChanged("IsProcessingFavourites");
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public AddRangeObservableCollection<ApplicationListItem> Applications { get; }

        public ObservableCollection<ApplicationListItem> SelectedApplications { get; }

        public ListFilter Filter
        {
            get => _filter;
            set
            {
                _filter = value;
                OnPropertyChanged(nameof(Filter));
            }
        }

        /// <summary>
        /// Changing it starts a reload whose task is discarded, so the setter returns before
        /// loading ends.
        /// </summary>
        public bool ShowAllApplications
        {
            get => _showAllApplications;
            set
            {
                _showAllApplications = value;
                OnPropertyChanged(nameof(ShowAllApplications));
                _ = Load();
            }
        }

        public long LoadingTime
        {
            get => _loadingTime;
            set
            {
                _loadingTime = value;
                OnPropertyChanged(nameof(LoadingTime));
            }
        }

        /// <summary>
        /// True once the list holds at least InitialLoadedRecordCount items, meaning the page cap
        /// may have cut it off. Example: a cap of 100 with 100 loaded gives true, and 99 gives
        /// false. Notified at the end of each load.
        /// </summary>
        public bool TooManyApplications => Applications != null &&
                                           !(Applications.Count < Session.OptionHandler.InitialLoadedRecordCount);

        public bool SelectedApplicationTriggerAlert
        {
            get => _selectedApplicationTriggerAlert;
            set
            {
                _selectedApplicationTriggerAlert = value;
                OnPropertyChanged(nameof(SelectedApplicationTriggerAlert));
            }
        }

        public bool ShowFavorites
        {
            get => _showFavorites;
            set
            {
                _showFavorites = value;
                OnPropertyChanged(nameof(ShowFavorites));

                // Re-applies the favourites filter to the current list at once.
                ShowFavoritesChanged();
            }
        }

        public bool IsOneApplicationSelected => SelectedApplications?.Count == 1;
        public bool IsApplicationSelected => SelectedApplications?.Count > 0;

        public string SortOrder
        {
            get => _sortOrder;
            set
            {
                _sortOrder = value;
                OnPropertyChanged("SortOrder");
            }
        }

        /// <summary>
        /// These rights are read from the option handler on every get; nothing in this class raises
        /// change notification for them.
        /// </summary>
        public bool CanAddSsoApplications => Session.OptionHandler.GetBoolOption(
            "UserRightOptionCanAddApplication", true, true, false);

        public bool CanAddRdpApplications => Session.OptionHandler.GetBoolOption(
            "UserRightOptionCanAddRdpApplications", true, true, false);

        public bool CanAddSshApplications => Session.OptionHandler.GetBoolOption(
            "UserRightOptionCanAddSshApplications", true, true, false);

        public bool CanAddWebApplications => Session.OptionHandler.GetBoolOption(
            "UserRightCanShareWebApps", true, true, false);

        public bool CanAddSamlApplications => Session.OptionHandler.GetBoolOption(
            "UserRightOptionCanAddSamlApplications", true, true, false);

        #endregion Properties
        /// <summary>
        /// Static, so a filter can be obtained before a model exists; it resolves the session by id
        /// through HandlerManager instead of using the model's own Session.
        /// </summary>
        public static ListFilter GetApplicationListFilter(SessionId sessionId, bool defaultFilter = false)
        {
            return HandlerManager.GetSession(sessionId).ListFilterHandler.GetApplicationListFilter(defaultFilter);
        }

        /// <summary>
        /// Sets IsLoading, optionally replaces Filter, then fetches on the thread pool. The
        /// continuation is scheduled with TaskScheduler.FromCurrentSynchronizationContext, so Load
        /// must be called on a thread that has a synchronization context, such as the UI thread,
        /// and the collections are updated there. If the fetch throws, IsLoading is cleared, the
        /// exception is rethrown so the returned task faults, and finished is not invoked.
        /// </summary>
        public Task Load(ListFilter filter = null, Action finished = null)
        {
            IsLoading = true;

            if (filter != null)
            {
                Filter = filter;
            }

            return Task.Run(() => LoadApplications())
                .ContinueWith(s =>
                    {
                        List<ApplicationListItem> applications;
                        try
                        {
                            applications = s.GetAwaiter().GetResult();
                        }
                        catch
                        {
                            IsLoading = false;
                            throw;
                        }
                        LoadApplicationsFinished(applications);
                        finished?.Invoke();
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        public ListFilter LoadListFilter()
        {
            return Session.ListFilterHandler.GetApplicationListFilter(false);
        }

        /// <summary>
        /// Deletes through the handler first, then removes the item and publishes the remove event
        /// on the UI thread. An empty id, or an id not in the visible list, does nothing, so an
        /// item held only in the favourites buffer is not deleted here.
        /// </summary>
        public void DeleteApplication(Guid applicationId)
        {
            if (applicationId == Guid.Empty) return;

            ApplicationListItem applicationItem =
                Applications.FirstOrDefault(a => a.Application != null && a.Application.Id == applicationId);

            if (applicationItem?.Application == null) return;

            Session.ApplicationHandler.DeleteApplication(applicationItem.Application);
            RunOnUiThread(() =>
            {
                Applications.Remove(applicationItem);
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, applicationItem.Application);
            });
        }

        public void ToggleSelectedApplicationsAsFavorite()
        {
            if (SelectedApplications == null) return;

            // Blocks a second toggle while one is still in progress.
            if (IsProcessingFavourites)
                return;

            IsProcessingFavourites = true;

            // A single item is toggled synchronously and flipped locally; several items go through
            // a progress-tracked batch update.
            if (SelectedApplications.Count == 1)
            {
                ApplicationListItem applicationListItem = SelectedApplications.FirstOrDefault();
                if (applicationListItem == null) return;

                if (applicationListItem.Application.IsFavorite)
                {
                    Session.TagHandler.RemoveDataFavorite(applicationListItem.Application.Id);
                }
                else
                {
                    Session.TagHandler.AddDataFavorite(applicationListItem.Application.Id);
                }

                // Flipped locally after the service call so the bound item shows the new state
                // without a reload.
                applicationListItem.Application.IsFavorite =
                    !applicationListItem.Application.IsFavorite;

                IsProcessingFavourites = false;
            }
            else
            {
                // The callback handed to the progress helper raises OnRefreshRequired and clears
                // IsProcessingFavourites, so the flag stays set until the helper invokes it.
                int progressTaskId = ProgressbarHelper.RegisterTokenNameAndShowProgressbar(
                    "MultiSetFavouriteApplications",
                    ApplicationsListViewResource.ProgressMultiFavouriteTaskFinished,
                    PsrAction.ToggleFavorite,
                    PsrActionType.Application,
                    SessionId,
                    a =>
                    {
                        OnRefreshRequired?.Invoke(this, null);
                        IsProcessingFavourites = false;
                    }, null, null, null, true);


                // Ids are copied into a list here, so later selection changes do not alter the
                // batch.
                List<Guid> applicationIds = SelectedApplications.Select(d => d.Application.Id).ToList();
                Session.TagHandler.UpdateDataFavorites(applicationIds,
                    CurrentSession.User.Id, progressTaskId);
            }
        }

        public void NotifyTriggerConfigChanged(Guid applicationId, bool hasTrigger)
        {
            // Only the visible list is searched, so an item held in the favourites buffer is left
            // unchanged.
            ApplicationListItem applicationListItem = Applications.FirstOrDefault(p => p.Application.Id == applicationId);
            if (applicationListItem == null) return;
            applicationListItem.Application.HasTrigger = hasTrigger;
        }

        public void CopyApplication(Guid applicationId, string applicationName)
        {
            // The duplicate is appended at the end of the visible list, not at its name-sorted
            // position, and the UI update is posted only after the service call returns.
            JalrotorApplication duplicatedApplication = Session.ApplicationHandler.DuplicateApplication(applicationId, applicationName);
            RunOnUiThread(() => { Applications.Add(CreateApplicationListItem(duplicatedApplication)); });
        }

        public void ResetGridOptions()
        {
            // Deletes the stored column layout for the current user and raises a change for
            // Applications so bindings to it are refreshed.
            Session.OptionHandler.DeleteOption("ApplicationsListGridColumns", CurrentSession.User.Id);
            OnPropertyChanged("Applications");
        }

        public void MarkTriggerAlertsAsRead(ApplicationListItem item)
        {
            if (item?.Application == null) return;

            MarkAsRead(item);
        }

        /// <summary>
        /// Uses the first organisation-unit group in Filter. Returns null when there is none or its
        /// FilterActive is unset, the current user id when that filter is inactive, and the
        /// selected unit id when it is active.
        /// </summary>
        public Guid? GetParentId()
        {
            ListFilterGroupOrganisationUnit organisationUnitFilter =
                Filter.FilterGroups?.FirstOrDefault(i => i is ListFilterGroupOrganisationUnit) as
                    ListFilterGroupOrganisationUnit;

            if (organisationUnitFilter?.OrganisationUnitFilter?.FilterActive == null)
            {
                return null;
            }

            if (!organisationUnitFilter.OrganisationUnitFilter.FilterActive.Value)
            {
                return CurrentSession.User.Id;
            }

            return organisationUnitFilter.OrganisationUnitFilter.SelectedOrganisationUnitId;
        }

        public bool HasSessionRecordingUserRight()
        {
            return Session.OptionHandler.GetBoolOption("UserRightOptionCanShowApplicationRecord", false, false, false);
        }

        public void OnApplicationEdited(JalrotorApplication container)
        {
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, container);
        }

        /// <summary>
        /// Returns the parent id of the first data binding whose parent is a group or a user, or
        /// null when there is no such binding or the lookup returns null.
        /// </summary>
        public Guid? GetParentId(Guid applicationId)
        {
            List<JalrotorDataBinding> datasBindings = Session.DataBindingHandler.GetDataBindingByData(applicationId);
            JalrotorDataBinding datasBinding =
                datasBindings?.FirstOrDefault(b =>
                    b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup ||
                    b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser);
            if (datasBinding == null) return null;

            return datasBinding.ParentDataId;
        }

        /// <summary>
        /// Call after the selection changes so bindings re-read the computed count text.
        /// </summary>
        public void SelectionChanged()
        {
            OnPropertyChanged("SelectedItemsCount");
        }

        public bool HasSamlLicense()
        {
            return CurrentSession.HasLicenseModule(Modules.SAMLMapToApplication, null);
        }

        /// <summary>
        /// Items are recreated on each load, so the selection is rebuilt by matching ids against
        /// the new items. When no id matches, including when the id list is empty, the first item
        /// is selected, so a non-empty list never ends up with nothing selected.
        /// </summary>
        private void RestoreSelection(IEnumerable<Guid> selectedIds)
        {
            SelectedApplications.Clear();
            foreach (Guid selectedId in selectedIds)
            {
                ApplicationListItem application =
                    Applications.FirstOrDefault(a => a.Application.Id == selectedId);
                if (application != null)
                {
                    SelectedApplications.Add(application);
                }
            }

            if (SelectedApplications.Count == 0)
            {
                ApplicationListItem item = Applications.FirstOrDefault();
                if (item != null)
                {
                    SelectedApplications.Add(item);
                }
            }
        }

        /// <summary>
        /// An explicit argument overrides ShowAllApplications when choosing the page size written
        /// to Filter.First. Example: with ShowAllApplications false and no argument, Filter.First
        /// becomes InitialLoadedRecordCount. Runs on the worker thread started by Load.
        /// </summary>
        private List<ApplicationListItem> LoadApplications(bool? showAllApplications = null)
        {
            if (Filter == null) return null;

            if (showAllApplications.HasValue)
            {
                Filter.First = showAllApplications.Value
                    ? Session.OptionHandler.RecordCountWhenDisplayAll
                    : Session.OptionHandler.InitialLoadedRecordCount;
            }
            else
            {
                Filter.First = ShowAllApplications
                    ? Session.OptionHandler.RecordCountWhenDisplayAll
                    : Session.OptionHandler.InitialLoadedRecordCount;
            }

            // Timing covers only the service call and the name sort; LoadApplicationsFinished
            // reads the result later.
            _watch = new Stopwatch();
            _watch.Start();
            List<JalrotorApplication> applications =
                Session.ApplicationHandler.GetApplicationList(Filter)
                    ?.OrderBy(a => a.Name)
                    .ToList();
            _watch.Stop();

            // A null result from the handler, like a null Filter, makes the finish step show an
            // empty list.
            if (applications == null) return null;
            return applications.Select(CreateApplicationListItem).ToList();
        }

        private void LoadApplicationsFinished(List<ApplicationListItem> applications)
        {
            // Selected ids are captured before the list is cleared because the old item objects
            // are replaced by new ones.
            List<Guid> applicationIdsToSelect = SelectedApplications.Where(a => a?.Application != null).Select(a => a.Application.Id)
                .ToList();

            Applications.Clear();
            if (applications != null)
            {
                Applications.AddRange(applications);
            }

            // Re-applying the favourites mode here filters the fresh list when ShowFavorites is on
            // and refills _hiddenItems from it.
            ShowFavoritesChanged();
            RestoreSelection(applicationIdsToSelect);
            if (_watch != null)
                LoadingTime = _watch.ElapsedMilliseconds;
            RefreshLoadingTimeString();

            IsLoading = false;
            // Notified last because TooManyApplications is computed from the final item count.
            OnPropertyChanged(nameof(TooManyApplications));
        }

        private static ApplicationListItem CreateApplicationListItem(JalrotorApplication application)
        {
            return new ApplicationListItem(application);
        }

        /// <summary>
        /// Clears the alert locally, on both the view flag and the item, before telling the trigger
        /// handler to mark the alerts read for that application.
        /// </summary>
        private void MarkAsRead(ApplicationListItem item)
        {
            if (item?.Application == null) return;
            SelectedApplicationTriggerAlert = false;
            item.Application.HasTriggerAlert = false;
            Session.TriggerHandler.SetNotifyTriggerAlertsReadByData(item.Application.Id, true);
        }

        /// <summary>
        /// When the mode is on, the whole list is copied into _hiddenItems and only favourites stay
        /// visible. When it is off, buffered items whose ids are not visible are appended after the
        /// current ones, so the earlier name order is not restored, and the buffer is emptied.
        /// Either way the selection is rebuilt by id.
        /// </summary>
        private void ShowFavoritesChanged()
        {
            List<Guid> applicationIdsToSelect = SelectedApplications.Where(a => a?.Application != null).Select(a => a.Application.Id)
                .ToList();

            if (ShowFavorites)
            {
                _hiddenItems.Clear();
                _hiddenItems.AddRange(Applications);

                List<ApplicationListItem> showItems =
                    Applications.Where(a => a.Application.IsFavorite).ToList();
                Applications.Clear();
                Applications.AddRange(showItems);
            }
            else
            {
                IEnumerable<ApplicationListItem> showItems =
                    _hiddenItems.Where(p => Applications.All(i => i.Application.Id != p.Application.Id));
                Applications.AddRange(showItems);
                _hiddenItems.Clear();
            }

            RestoreSelection(applicationIdsToSelect);
            OnPropertyChanged("SelectedItemsCount");
            RefreshLoadingTimeString();
        }

        private void RegisterEventAggregators()
        {
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorApplication>(OnApplicationAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorApplication>(OnApplicationChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorApplication>(OnApplicationRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorNotifyTriggerAlert>(OnNotificationChanged);
        }

        /// <summary>
        /// Searches the visible list first and falls back to the buffer only when nothing visible
        /// matches. Each removal is posted to the UI thread and removes the item from both lists.
        /// index is copied to a local because a for loop shares one variable across all iterations,
        /// and without the copy every closure would see its final value of -1.
        /// </summary>
        private void RemoveApplicationById(Guid removeId)
        {
            List<ApplicationListItem> listItems =
                Applications.Where(a => a.Application.Id == removeId).ToList();
            if (listItems.Count == 0)
            {
                listItems = _hiddenItems.Where(a => a.Application.Id == removeId).ToList();
            }

            for (int i = listItems.Count - 1; i >= 0; i--)
            {
                int index = i;
                RunOnUiThread(() =>
                {
                    Applications.Remove(listItems[index]);
                    _hiddenItems.Remove(listItems[index]);
                });
            }

            OnPropertyChanged("SelectedItemsCount");
            RefreshLoadingTimeString();
        }

        /// <summary>
        /// Declared async void, so callers do not wait for it and the status text can change after
        /// they return. With complete counts enabled, it first shows the loaded count with a
        /// question mark for the total, then awaits the total from the data handler for the same
        /// Filter. Example: 100 loaded of 250 gives the partial format with 100, 250 and the time,
        /// while 250 of 250 gives the all-loaded format.
        /// </summary>
        private async void RefreshLoadingTimeString()
        {
            if (Session.OptionHandler.ShowCompleteRecordsCount)
            {
                RunOnUiThread(() =>
                {
                    RecordsLoadingTime = string.Format(
                        ApplicationsListViewResource.ApplicationCountCompleteAndLoadingTime,
                        Applications.Count, "?", LoadingTime);
                });

                int completeRecordCount = await LoadAsync(() =>
                    Session.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeApplication, Filter));

                RunOnUiThread(() =>
                {
                    RecordsLoadingTime = completeRecordCount == Applications.Count
                        ? string.Format(
                            ApplicationsListViewResource.ApplicationCountAllCompleteAndLoadingTime,
                            Applications.Count, LoadingTime)
                        : string.Format(
                            ApplicationsListViewResource.ApplicationCountCompleteAndLoadingTime,
                            Applications.Count, completeRecordCount, LoadingTime);
                });
            }
            else
            {
                // Without complete counts, exactly one item uses the singular format, which takes
                // only the time.
                RunOnUiThread(() =>
                {
                    RecordsLoadingTime = Applications.Count == 1
                        ? string.Format(
                            ApplicationsListViewResource.ApplicationCountAndLoadingTimeSingle,
                            LoadingTime)
                        : string.Format(
                            ApplicationsListViewResource.ApplicationCountAndLoadingTime,
                            Applications.Count, LoadingTime);
                });
            }
        }

        /// <summary>
        /// The new item is appended at the end and becomes the only selection; the UI work is
        /// posted before the status refresh starts.
        /// </summary>
        private void OnApplicationAdded(JalrotorApplication application)
        {
            if (application == null) return;

            var newItem = CreateApplicationListItem(application);
            RunOnUiThread(() =>
            {
                Applications.Add(newItem);
                SelectedApplications.Clear();
                SelectedApplications.Add(newItem);
                OnPropertyChanged("SelectedItemsCount");
            });

            RefreshLoadingTimeString();
        }

        /// <summary>
        /// Matching items keep their identity and only receive the new Application object, so
        /// bindings to the item survive. Visible items are searched first, then the buffer. If any
        /// matched item was selected, the selection is reset to exactly the matched items.
        /// </summary>
        private void OnApplicationChanged(JalrotorApplication application)
        {
            if (application == null) return;

            List<ApplicationListItem> itemsToReplace =
                Applications.Where(i => i.Application.Id == application.Id).ToList();
            if (itemsToReplace.Count == 0)
            {
                itemsToReplace = _hiddenItems.Where(i => i.Application.Id == application.Id).ToList();
            }

            bool restoreSelection = false;
            foreach (ApplicationListItem listItem in itemsToReplace)
            {
                RunOnUiThread(() => { listItem.Application = application; });
                if (SelectedApplications.Contains(listItem))
                {
                    restoreSelection = true;
                }
            }

            if (restoreSelection)
            {
                RunOnUiThread(() =>
                {
                    SelectedApplications.Clear();
                    foreach (var listItem in itemsToReplace)
                    {
                        SelectedApplications.Add(listItem);
                    }
                });
            }

            RunOnUiThread(() => { OnPropertyChanged("SelectedItemsCount"); });
            RefreshLoadingTimeString();
        }

        private void OnApplicationRemoved(JalrotorApplication application)
        {
            if (application == null) return;
            RemoveApplicationById(application.Id);
        }

        /// <summary>
        /// Ignores events for other entity types or for an empty id.
        /// </summary>
        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeApplication ||
                rightBindingObject.DataId == Guid.Empty)
            {
                return;
            }

            // Captured on the thread raising the event, so the continuation runs in that context,
            // or on the default scheduler when there is none.
            TaskScheduler taskScheduler = CurrentContextOrDefaultScheduler();

            // The continuation checks only the visible list: for a listed id, a null result
            // removes the entry and any other result updates it through OnApplicationChanged. An
            // unlisted id is added only when a result exists.
            Task.Run(() => new JalrotorApplication()).ContinueWith(task =>
            {
                if (Applications.Any(a => a.Application.Id == rightBindingObject.DataId))
                {
                    // Modify application
                    if (task.Result == null)
                    {
                        RemoveApplicationById(rightBindingObject.DataId);
                        return;
                    }

                    OnApplicationChanged(task.Result);
                    return;
                }

                // Add new application
                if (task.Result != null)
                {
                    OnApplicationAdded(task.Result);
                }
            },
                taskScheduler);
        }

        /// <summary>
        /// Exceptions from an async void method cannot reach a caller, so failures are caught and
        /// sent to PsrTrace. For each visible item matching the alert's data id, the application is
        /// fetched again and only its HasTriggerAlert flag is copied onto the existing item on the
        /// UI thread.
        /// </summary>
        private async void OnNotificationChanged(JalrotorNotifyTriggerAlert triggerAlert)
        {
            try
            {
                if (triggerAlert == null) return;

                foreach (ApplicationListItem item in Applications.Where(a =>
                    a.Application.Id == triggerAlert.DataId))
                {
                    JalrotorApplication application =
                        await LoadAsync(() => Session.ApplicationHandler.GetApplication(item.Application.Id));

                    RunOnUiThread(() => { item.Application.HasTriggerAlert = application.HasTriggerAlert; });
                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, nameof(OnNotificationChanged) + "->", ex);
            }
        }

        protected override void DisposeModel()
        {
        }
    }
}
