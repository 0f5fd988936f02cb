/*
 * Keeps a bindable list of seal templates for a view in step with the server. Load fetches and
 * sorts the list on a worker thread and then, on the caller's context, fills Templates, restores
 * the selection, reapplies the favorites filter and rebuilds the record-count and loading-time
 * text. The favorites filter moves the full list into _hiddenItems and back again. Add, edit,
 * remove and right-change events from the session aggregator, subscribed in the constructor, patch
 * Templates, _hiddenItems and the selection without a full reload. Load has to be called on a
 * thread that has a synchronization context, because its continuation is scheduled there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;
using PsrClientLib;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class SealTemplatesListModel : PsrDataListModelBase
    {
        /// <summary>
        /// While ShowFavorites is on, this holds the full Templates snapshot taken when the filter
        /// was switched on, plus any non-favorite additions made since. It is emptied when the
        /// filter is switched off.
        /// </summary>
        private readonly List<JalrotorSealTemplate> _hiddenItems;
        private Stopwatch _watch;
        /// <summary>
        /// A copy of the last loaded list that the favorites filter does not touch; only
        /// TooManySealTemplates reads it.
        /// </summary>
        private readonly List<JalrotorSealTemplate> _sealTemplates;
        private ListFilter _filter;
        private string _recordsLoadingTime;
        /// <summary>
        /// Guards ToggleTemplatesAsFavorite against re-entry while a multi-item favorite task is
        /// still running.
        /// </summary>
        private bool _isProcessingFavourites;
        private bool _selectedTemplateTriggerAlert;
        private bool _showFavorites;
        private bool _isLoading;
        private long _loadingTime;
        private bool _showSealTemplates;

        public event EventHandler OnRefreshRequired;

        #region ctor

        /// <summary>
        /// A null filter becomes an empty ListFilter. If Aggregators is null, no subscriptions are
        /// made and the list only changes through Load. _isLoading is set directly, so no change
        /// notification is raised here.
        /// </summary>
        public SealTemplatesListModel(ListFilter filter = null)
        {
            _isLoading = true;
            _filter = filter ?? new ListFilter();
            Templates = new AddRangeObservableCollection<JalrotorSealTemplate>();
            SelectedSealTemplates = new AddRangeObservableCollection<JalrotorSealTemplate>();
            _hiddenItems = new List<JalrotorSealTemplate>();
            _sealTemplates = new List<JalrotorSealTemplate>();

            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorSealTemplate>(OnSealTemplateAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorSealTemplate>(OnSealTemplateChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorSealTemplate>(OnSealTemplateRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnSealTemplateRightsChanged);
        }

        #endregion

        #region functions

        public void Load(Action finished = null)
        {
            IsLoading = true;

            // Captured before Task.Run so the continuation runs back on the caller's context. It
            // throws if the calling thread has no synchronization context.
            var context = TaskScheduler.FromCurrentSynchronizationContext();

            Task.Run(LoadSealTemplates)
                .ContinueWith(r =>
                {
                    // Reading Result on a faulted task would rethrow, so a failed load passes null
                    // instead. That clears the list rather than keeping the old items.
                    LoadSealTemplatesFinished(r.IsFaulted ? null : r.Result);
                    // apply favorites filter if activated
                    ShowFavoritesChanged();
                    // Invoked only after the list, the selection and the favorites filter have all
                    // been applied.
                    finished?.Invoke();
                }, context);
        }
        
        /// <summary>
        /// Returns silently for an empty id, and also for an id that is not in Templates, including
        /// a template hidden by the favorites filter. The server delete runs first, and the local
        /// removal and remove event follow on the UI thread.
        /// </summary>
        public void DeleteSealTemplate(Guid sealTemplateId)
        {
            if (sealTemplateId == Guid.Empty)
                return;

            var template = Templates.FirstOrDefault(s => s.Id == sealTemplateId);
            if (template == null)
                return;

            Session.SealHandler.DeleteSealTemplate(sealTemplateId);
            
            PsrBindableBase.RunOnUiThread(() =>
            {
                Templates.Remove(template);
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, template);
            });
        }

        /// <summary>
        /// Only the first selected template is marked as read, even when several are selected.
        /// </summary>
        public void MarkAsRead()
        {
            var template = SelectedSealTemplates.FirstOrDefault();
            if (template == null)
                return;

            SelectedTemplateTriggerAlert = false;
            template.HasTriggerAlert = false;

            Session.TriggerHandler.SetNotifyTriggerAlertsReadByData(template.Id, true);
        }

        public void ToggleTemplatesAsFavorite()
        {
            if (SelectedSealTemplates == null)
                return;
            
            if (IsProcessingFavourites)
                return;

            IsProcessingFavourites = true;

            // With one selection, the flag is flipped locally after the server call and the guard
            // is released at once. With several, the guard stays set until the progress callback
            // fires, and local IsFavorite values are left unchanged; OnRefreshRequired lets the
            // owner reload them.
            if (SelectedSealTemplates.Count == 1)
            {
                var jalrotorSealTemplate = SelectedSealTemplates.FirstOrDefault();
                if (jalrotorSealTemplate == null)
                    return;

                if (jalrotorSealTemplate.IsFavorite)
                    Session.TagHandler.RemoveDataFavorite(jalrotorSealTemplate.Id);
                else
                    Session.TagHandler.AddDataFavorite(jalrotorSealTemplate.Id);
                jalrotorSealTemplate.IsFavorite = !jalrotorSealTemplate.IsFavorite;

                IsProcessingFavourites = false;
            }
            else
            {
                // run multiple data set favourite changes as progress task
                var tokenName = ProgressbarHelper.RegisterTokenNameAndShowProgressbar(
                    "MultiSetFavouriteSealTemplate",
                    SealTemplateListViewResource.ProgressMultiFavouriteTaskFinished,
                    PsrAction.ToggleFavorite,
                    PsrActionType.SealTemplate,
                    SessionId,
                    a =>
                    {
                        OnRefreshRequired?.Invoke(this, null);

                        IsProcessingFavourites = false;
                    });
                
                var selectedIds = SelectedSealTemplates.Select(d => d.Id).ToList();
                Session.TagHandler.UpdateDataFavorites(selectedIds, CurrentSession.User.Id, tokenName);
            }
        }

        /// <summary>
        /// A null selection yields false, because the lifted comparison of a null int? with 0 is
        /// false.
        /// </summary>
        public bool AreSealTemplatesSelected()
        {
            return SelectedSealTemplates?.Count > 0;
        }

        public bool IsOneSealTemplateSelected()
        {
            return SelectedSealTemplates?.Count == 1;
        }

        /// <summary>
        /// The view calls this after changing SelectedSealTemplates, because SelectedItemsCount is
        /// computed and raises no change notification of its own.
        /// </summary>
        public void SelectionChanged()
        {
            OnPropertyChanged("SelectedItemsCount");
        }

        /// <summary>
        /// Runs on the thread pool through Load. _watch is left in the field so that
        /// LoadSealTemplatesFinished can read the elapsed time.
        /// </summary>
        private List<JalrotorSealTemplate> LoadSealTemplates()
        {
            IsLoading = true;

            // measure the loading time
            _watch = new Stopwatch();
            _watch.Start();

            if (_filter == null)
                _filter = new ListFilter();

            // The page size is the option value for "display all" when ShowAllSealTemplates is
            // set, and the initial record count otherwise.
            _filter.First = ShowAllSealTemplates
                ? Session.OptionHandler.RecordCountWhenDisplayAll
                : Session.OptionHandler.InitialLoadedRecordCount;

            // A null result from the handler stays null and ends up clearing the list. Items are
            // ordered by DataName(), not by Name.
            var sealTemplates = Session.SealHandler.GetSealTemplateList(_filter)?
                .OrderBy(i => i.DataName())
                .ToList();

            _watch.Stop();

            return sealTemplates?.ToList();
        }

        /// <summary>
        /// Runs on the captured context. Selected ids are taken before the lists are cleared, so
        /// the selection can be matched against the new items by Id.
        /// </summary>
        private void LoadSealTemplatesFinished(List<JalrotorSealTemplate> loadedTemplates)
        {
            var selectedIds = SelectedSealTemplates.Select(s => s.Id).ToList();

            Templates.Clear();
            _sealTemplates.Clear();

            if (loadedTemplates != null)
            {
                Templates.AddRange(loadedTemplates);
                _sealTemplates.AddRange(loadedTemplates);
            }

            // trigger props update
            OnPropertyChanged("TooManySealTemplates");

            if (Templates.Any())
                RestoreSelection(selectedIds);

            // refresh records count and loading time
            if (_watch != null)
                LoadingTime = _watch.ElapsedMilliseconds;
            RefreshLoadingTimeString();

            IsLoading = false;
        }

        /// <summary>
        /// Matches by Id because reloaded items are new objects. For example, if A and B were
        /// selected and the reload returns B and C, only B stays selected. If nothing matches, the
        /// first template by Name is selected, which can differ from the first one shown, since the
        /// display order comes from DataName().
        /// </summary>
        private void RestoreSelection(List<Guid> selectedIds)
        {
            SelectedSealTemplates.Clear();
            SelectedSealTemplates.AddRange(Templates.Where(t => selectedIds.Contains(t.Id)));

            if (SelectedSealTemplates.Count == 0)
            {
                var firstTemplate = Templates.OrderBy(t => t.Name).FirstOrDefault();
                if (firstTemplate != null)
                    SelectedSealTemplates.Add(firstTemplate);
            }
        }

        /// <summary>
        /// Worked example: Templates holds A (a favorite), B and C. Turning the filter on puts A, B
        /// and C in _hiddenItems and leaves only A in Templates. Turning it off appends B and C,
        /// which are skipped if already present by Id, after A without re-sorting.
        /// </summary>
        private void ShowFavoritesChanged()
        {
            // store selection of templates to getting it back
            var selectedIds = SelectedSealTemplates.Select(t => t.Id).ToList();

            // Load also calls this, so a reload made while the filter is on takes a fresh snapshot
            // and filters it again.
            if (ShowFavorites)
            {
                _hiddenItems.Clear();

                _hiddenItems.AddRange(Templates);

                var favorites = Templates.Where(c => c.IsFavorite).ToList();
                Templates.Clear();
                Templates.AddRange(favorites);
            }
            else
            {
                var items = _hiddenItems
                    .Where(c => Templates.All(i => i.Id != c.Id))
                    .ToList();
                Templates.AddRange(items);

                _hiddenItems.Clear();
            }

            // restore selection
            RestoreSelection(selectedIds);

            RefreshLoadingTimeString();
        }

        private void RemoveTemplateById(Guid templateId)
        {
            // While the favorites filter is on, the item may only be in _hiddenItems, so it is
            // removed from there as well as from Templates.
            var listItems = Templates.Where(c => c.Id == templateId).ToList();
            // A template hidden by the filter is found only in _hiddenItems. Removing it from
            // Templates then does nothing, and the RemoveAll below takes it out of the hidden
            // list.
            if (listItems.Count == 0)
                listItems = _hiddenItems.Where(c => c.Id == templateId).ToList();


            PsrBindableBase.RunOnUiThread(() =>
            {
                // Iterates backwards over a separate list, so removing items never disturbs the
                // loop.
                for (var i = listItems.Count - 1; i >= 0; i--)
                    Templates.Remove(listItems[i]);
                _hiddenItems.RemoveAll(c => c.Id == templateId);
            });

            RefreshLoadingTimeString();
        }

        /// <summary>
        /// Declared async void, so callers do not wait for the server count, and exceptions do not
        /// reach them. Templates.Count counts only the visible items, so it counts favorites alone
        /// while the filter is on.
        /// </summary>
        private async void RefreshLoadingTimeString()
        {
            if (Session.OptionHandler.ShowCompleteRecordsCount)
            {
                // refreshing start value
                PsrBindableBase.RunOnUiThread(() =>
                {
                    // Shows "?" for the total until the server count arrives.
                    RecordsLoadingTime = string.Format(
                        SealTemplateListViewResource.SealTemplateCountCompleteAndLoadingTime,
                        Templates.Count, 
                        "?", 
                        LoadingTime);
                });

                var completeRecordCount = await this.LoadAsync(() =>
                    Session.DataHandler.GetRecordsCount(
                        JalrotorEntityObjectType.EntityObjectTypeSealTemplate,
                        _filter ?? new ListFilter()));

                // refreshing end value
                PsrBindableBase.RunOnUiThread(() =>
                {
                    // Example: with 50 loaded and 120 in total, the text shows 50, 120 and the
                    // time. If both counts are 50, the "all loaded" text is used instead.
                    RecordsLoadingTime = completeRecordCount == Templates.Count
                        ? string.Format(
                            SealTemplateListViewResource.SealTemplateCountAllCompleteAndLoadingTime,
                            Templates.Count,
                            LoadingTime)
                        : string.Format(
                            SealTemplateListViewResource.SealTemplateCountCompleteAndLoadingTime,
                            Templates.Count, 
                            completeRecordCount,
                            LoadingTime);
                });
            }
            else
            {
                PsrBindableBase.RunOnUiThread(() =>
                {
                    // Only exactly one item gets the singular text; zero uses the plural format.
                    RecordsLoadingTime = Templates.Count == 1
                        ? string.Format(SealTemplateListViewResource.SealTemplateCountAndLoadingTimeSingle, LoadingTime)
                        : string.Format(SealTemplateListViewResource.SealTemplateCountAndLoadingTime, Templates.Count, LoadingTime);
                });
            }
        }

        #endregion

        #region properties

        public string RecordsLoadingTime
        {
            get => _recordsLoadingTime;
            set => SetProperty(ref _recordsLoadingTime, value);
        }

        public string SelectedItemsCount
        {
            get
            {
                // Order matters. An empty selection gives an empty string, even for an empty list.
                // The "all selected" case is checked before case 1, so one selected item in a
                // one-item list shows the "all" text.
                switch (SelectedSealTemplates.Count)
                {
                    case 0:
                        return string.Empty;
                    case var _ when SelectedSealTemplates.Count == Templates.Count:
                        return SealTemplateListViewResource.AllTemplatesSelected;
                    case 1:
                        return SealTemplateListViewResource.OneTemplateSelected;
                    default:
                        return string.Format(SealTemplateListViewResource.TemplatesSelectedCount,
                            SelectedSealTemplates.Count);
                }
            }
        }

        public bool IsProcessingFavourites
        {
            get => _isProcessingFavourites;
            // Raises the notification on every assignment, even when the value has not changed,
            // unlike SetProperty.
            set
            {
                _isProcessingFavourites = value;
                OnPropertyChanged("IsProcessingFavourites");
            }
        }

        public AddRangeObservableCollection<JalrotorSealTemplate> Templates { get; }

        public AddRangeObservableCollection<JalrotorSealTemplate> SelectedSealTemplates { get; }

        public bool SelectedTemplateTriggerAlert
        {
            get => _selectedTemplateTriggerAlert;
            set => SetProperty(ref _selectedTemplateTriggerAlert, value);
        }

        public bool ShowFavorites
        {
            get => _showFavorites;
            set
            {
                // ShowFavoritesChanged runs on every assignment, whether or not the value changed.
                SetProperty(ref _showFavorites, value);
                ShowFavoritesChanged();
            }
        }
        
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        
        public long LoadingTime
        {
            get => _loadingTime;
            set => SetProperty(ref _loadingTime, value);
        }

        /// <summary>
        /// True when the last load reached the initial record limit. For example, with a limit of
        /// 100 and 100 loaded, it is true. It compares against InitialLoadedRecordCount even after
        /// a "display all" load.
        /// </summary>
        public bool TooManySealTemplates => _sealTemplates != null && _sealTemplates.Count >= Session.OptionHandler.InitialLoadedRecordCount;

        public bool ShowAllSealTemplates
        {
            get => _showSealTemplates;
            set
            {
                // Every assignment starts a full reload through Load.
                SetProperty(ref _showSealTemplates, value);
                Load();
            }
        }

        #endregion

        #region callbacks

        private void OnSealTemplateAdded(JalrotorSealTemplate template)
        {
            if (template == null)
                return;

            // A non-favorite added while the filter is on goes only to _hiddenItems, so it appears
            // when the filter is switched off.
            if (ShowFavorites && !template.IsFavorite)
            {
                _hiddenItems.Add(template);
                return;
            }

            // A new item is appended without re-sorting and becomes the only selected item.
            PsrBindableBase.RunOnUiThread(() =>
            {
                Templates.Add(template);
                SelectedSealTemplates.Clear();
                SelectedSealTemplates.Add(template);
            });

            RefreshLoadingTimeString();
        }

        /// <summary>
        /// Only templates currently in Templates are updated; an item held in _hiddenItems keeps
        /// its old instance.
        /// </summary>
        private void OnSealTemplateChanged(JalrotorSealTemplate template)
        {
            if (template == null)
                return;

            var sealTemplate = Templates.FirstOrDefault(p => p.Id == template.Id);
            if (sealTemplate == null)
                return;

            // The index and the selection state are captured before dispatching. Replacing the
            // item in place keeps its position in the list, and a selected item becomes the sole
            // selection as the new instance.
            var index = Templates.IndexOf(sealTemplate);
            var isSelected = SelectedSealTemplates.Contains(Templates[index]);

            PsrBindableBase.RunOnUiThread(() =>
            {
                Templates[index] = template;

                if (!isSelected)
                    return;

                SelectedSealTemplates.Clear();
                SelectedSealTemplates.Add(Templates[index]);
            });

            RefreshLoadingTimeString();
        }

        private void OnSealTemplateRemoved(JalrotorSealTemplate template)
        {
            if (template == null)
                return;

            RemoveTemplateById(template.Id);
        }
        
        private void OnSealTemplateRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeSealTemplate 
                || rightBindingObject.DataId == Guid.Empty)
                return;

            // The server lookup runs on the thread pool. A null result means the template is no
            // longer accessible. The continuation runs on the context of the thread that raised
            // the event.
            Task.Run(() => Session.SealHandler.GetSealTemplate(rightBindingObject.DataId))
                .ContinueWith(task =>
                {
                    // when the changed data is already in the client list
                    if (Templates.Any(c => c.Id == rightBindingObject.DataId))
                    {
                        // right is removed (do not need to check, if the id is still in the list) -> remove data from client
                        if (task.Result == null)
                            RemoveTemplateById(rightBindingObject.DataId);
                        // rights changed -> refresh
                        else
                            OnSealTemplateChanged(task.Result);
                    }
                    // when the data isn't in the client list
                    else
                    {
                        // right added -> handle the data as added
                        if (task.Result != null)
                            OnSealTemplateAdded(task.Result);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
