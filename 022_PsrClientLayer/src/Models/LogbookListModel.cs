/*
 * Loads logbook entries for a session through its LogbookHandler and exposes the entries, the
 * current selection and a per-day chart as observable collections. LoadAllLogbookEntries fetches
 * in the background. On the UI context it then replaces the entries, restores the selection and
 * refreshes the loading-time text, after which it groups entries by date and fills
 * LogbookChartItems on the UI context. Filter must be assigned before a load, for instance from
 * LoadListFilter, because its First value is written there. The view must call SelectionChanged
 * whenever the selection changes so that SelectedItemsCount is re-read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class LogbookListModel : PsrDataListModelBase
    {
        #region private members

        /// <summary>
        /// Reused across loads. It times only the handler call, and its value becomes LoadingTime.
        /// </summary>
        private readonly Stopwatch _watch;
        private readonly LogbookHandler _logbookHandler;
        private string _recordsLoadingTime;
        private bool _showAllLogbookEntries;
        private ListFilter _filter;
        private bool _isLoading;
        private long _loadingTime;

        #endregion

        #region properties

        public string RecordsLoadingTime
        {
            get { return _recordsLoadingTime; }
            set { SetProperty(ref _recordsLoadingTime, value); }
        }

        public AddRangeObservableCollection<LogbookEntryModel> LogbookEntryModels { get; }

        public AddRangeObservableCollection<LogbookChartItem> LogbookChartItems { get; }

        public AddRangeObservableCollection<LogbookEntryModel> SelectedLogbookEntryModels { get; }

        public bool ShowAllLogbookEntries
        {
            get { return _showAllLogbookEntries; }
            set
            {
                _showAllLogbookEntries = value;
                OnPropertyChanged();
            }
        }

        public ListFilter Filter
        {
            get { return _filter; }
            set { SetProperty(ref _filter, value); }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged();
            }
        }
        public long LoadingTime
        {
            get => _loadingTime;
            private set
            {
                _loadingTime = value;
                OnPropertyChanged();
            }
        }
        public string SelectedItemsCount
        {
            get
            {
                var countsSelected = SelectedLogbookEntryModels.Count;
                // An empty selection gives no text. A selection matching the entry count shows the
                // all-selected text even when that count is one, e.g. 1 of 1. Otherwise it shows
                // the one-entry text or the formatted count, e.g. 3 of 10.
                if (countsSelected < 1)
                    return string.Empty;
                if (countsSelected == LogbookEntryModels.Count)
                    return LogbookListViewResource.AllLogbookEntriesSelected;
                return countsSelected == 1 ? LogbookListViewResource.OneLogbookEntrySelected : string.Format(LogbookListViewResource.LogbookEntriesSelectedCount, countsSelected);
            }
        }
        #endregion
        public LogbookListModel(SessionId sessionId)
        {
            // The handler is looked up once from the session id and used for every load.
            _logbookHandler = HandlerManager.GetSession(sessionId).LogbookHandler;
            LogbookEntryModels = new AddRangeObservableCollection<LogbookEntryModel>();
            SelectedLogbookEntryModels = new AddRangeObservableCollection<LogbookEntryModel>();
            LogbookChartItems = new AddRangeObservableCollection<LogbookChartItem>();
            _watch = new Stopwatch();
        }

        public Task LoadAllLogbookEntries(Action loadingFinished)
        {
            IsLoading = true;

            return Task.Run(() => {
                // The record limit comes from options: the display-all count when
                // ShowAllLogbookEntries is set, otherwise the initial count.
                Filter.First = ShowAllLogbookEntries ? Session.OptionHandler.RecordCountWhenDisplayAll : Session.OptionHandler.InitialLoadedRecordCount;
                _watch.Restart();
                var list = _logbookHandler.GetLogbookEntrys(Filter);
                _watch.Stop();

                // Select is lazy, so the entry models are created only when the sequence is
                // enumerated in the next continuation.
                return list.Select(entry => new LogbookEntryModel(entry));
            }).ContinueWith(t =>
            {
                // On a faulted or cancelled load the busy flag is cleared and GetResult then
                // rethrows, so the later steps also see the failure.
                if (t.Status != TaskStatus.RanToCompletion)
                    IsLoading = false;
                var list = t.GetAwaiter().GetResult();
                // Selection is carried over by Id, because the old model objects are disposed and
                // replaced below.
                var selectedIds = SelectedLogbookEntryModels.Select(l => l.Id).ToList();

                foreach (var entry in LogbookEntryModels)
                {
                    entry.Dispose();
                }

                LogbookEntryModels.Clear();
                LogbookEntryModels.AddRange(list);
                LoadingTime = _watch.ElapsedMilliseconds;
                RefreshLoadingTimeString();

                IsLoading = false;
                SelectedLogbookEntryModels.Clear();
                SelectedLogbookEntryModels.AddRange(LogbookEntryModels.Where(l => selectedIds.Contains(l.Id)));

                // If none of the previously selected ids are in the new list, the first entry is
                // selected. An empty list leaves the selection empty.
                if (SelectedLogbookEntryModels.Count == 0)
                {
                    var firstEntry = LogbookEntryModels.FirstOrDefault();

                    if (firstEntry != null)
                        SelectedLogbookEntryModels.Add(firstEntry);
                }

                loadingFinished?.Invoke();

                return LogbookEntryModels;
            }, TaskScheduler.FromCurrentSynchronizationContext()).ContinueWith(t =>
            {
                var logbookEntryModels = t.GetAwaiter().GetResult();
                // Entries are grouped by the calendar date of TimeStamp. For example, two entries
                // at 09:00 and 17:00 on one day and one entry the next day give two chart items
                // with counts 2 and 1.
                var logbookChartItemsGroupedByDate = logbookEntryModels?.GroupBy(e => e.TimeStamp.Date).ToList();
                return logbookChartItemsGroupedByDate?.Select(g => new LogbookChartItem
                {
                    TimeStamp = g.Key,
                    Count = g.Count()
                }).ToList();

            }).ContinueWith((t) =>
                {
                    // Runs on the UI context because it changes a bound collection.
                    var logbookChartItemsGroupedByDate = t.GetAwaiter().GetResult();
                    LogbookChartItems.Clear();
                    if (logbookChartItemsGroupedByDate != null)
                    {
                        LogbookChartItems.AddRange(logbookChartItemsGroupedByDate);
                    }
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        public ListFilter LoadListFilter()
        {
            return Session.ListFilterHandler.GetLogbookListFilter(false);
        }
        public void SelectionChanged()
        {
            OnPropertyChanged(nameof(SelectedItemsCount));
        }

        /// <summary>
        /// Disposes every entry model and every selected model.
        /// </summary>
        protected override void DisposeModel()
        {
            foreach (var entry in LogbookEntryModels)
            {
                entry.Dispose();
            }

            foreach (var selectedItem in SelectedLogbookEntryModels)
            {
                selectedItem.Dispose();
            }
        }

        /// <summary>
        /// Called without awaiting. With complete counts enabled it first shows "?" as the total,
        /// then queries the total matching Filter. It shows the all-loaded text when that total
        /// equals the loaded count, and the loaded and total counts otherwise. Without that option
        /// only the loaded count and time are shown, with a singular text for exactly one entry.
        /// </summary>
        private async void RefreshLoadingTimeString()
        {
            if (Session.OptionHandler.ShowCompleteRecordsCount)
            {
                RunOnUiThread(() =>
                {
                    RecordsLoadingTime = string.Format(LogbookListViewResource.LogbookCountCompleteAndLoadingTime, LogbookEntryModels.Count, "?", LoadingTime);
                });

                var completeRecordCount = await LoadAsync(() => Session.LogbookHandler.GetLogbookCount(Filter));

                RunOnUiThread(() =>
                {
                    RecordsLoadingTime = completeRecordCount == LogbookEntryModels.Count
                        ? string.Format(LogbookListViewResource.LogbookCountAllCompleteAndLoadingTime, LogbookEntryModels.Count, LoadingTime)
                        : string.Format(LogbookListViewResource.LogbookCountCompleteAndLoadingTime, LogbookEntryModels.Count, completeRecordCount, LoadingTime);
                });
            }
            else
            {
                RunOnUiThread(() =>
                {
                    RecordsLoadingTime = LogbookEntryModels.Count == 1
                        ? string.Format(LogbookListViewResource.LogbookCountAndLoadingTimeSingle, LoadingTime)
                        : string.Format(LogbookListViewResource.LogbookCountAndLoadingTime, LogbookEntryModels.Count, LoadingTime);
                });
            }
        }
    }
}
