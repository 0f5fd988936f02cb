/*
 * Keeps the policy list shown in a list view, along with its selection and a status line of counts
 * and load time. Load fetches the policies on a worker task and sorts them by name.
 * LoadPoliciesFinished then runs on the captured synchronization context, where it refills the
 * bound collections, restores the selection by id and rebuilds the status text. Add, edit and
 * remove events from the session aggregator patch Policies in place through RunOnUiThread. The
 * fetch and the finishing step share _watch, and _policies mirrors only the last full load.
 */
using DevExpress.Mvvm;

using AlleRo;

using PsrClientLayer.Base;
using PsrClientLayer.Handler;

using AlleLio.Language;

using QuaveVia.PsrService;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Windows.Interop;

namespace PsrClientLayer.Models
{
    public class PoliciesListModel : PsrDataListModelBase
    {
        private Stopwatch? _watch;
        /// <summary>
        /// Holds a copy of the last load only, so add and remove events leave it unchanged and
        /// TooManyPolicies keeps describing the fetch size.
        /// </summary>
        private readonly List<JalrotorPolicy> _policies;
        private bool _showPolicies;
        private string? _recordsLoadingTime;
        private bool _isLoading;
        private long _loadingTime;

        #region Construction
        public PoliciesListModel()
        {
            // Starting as loading lets the view show its busy state before the first Load call.
            _isLoading = true;

            _policies = new List<JalrotorPolicy>();

            Policies = new AddRangeObservableCollection<JalrotorPolicy>();
            SelectedPolcies = new AddRangeObservableCollection<JalrotorPolicy>();

            // Subscribing here means events can arrive before the first load, so the handlers may
            // act on an empty Policies.
            RegisterEventAggregators();
        }
        #endregion

        #region Public
        /// <summary>
        /// The optional callback runs on the caller's context once the collections have been
        /// refilled.
        /// </summary>
        public void Load(Action? finished = null)
        {
            IsLoading = true;

            // The caller must be on a thread with a SynchronizationContext, or
            // FromCurrentSynchronizationContext throws InvalidOperationException.
            var scheduler = TaskScheduler.FromCurrentSynchronizationContext();

            Task.Run(() => LoadPolicies())
                .ContinueWith(r =>
                {
                    // A faulted fetch is passed on as null, which clears the list instead of
                    // letting r.Result rethrow the fault.
                    LoadPoliciesFinished(r.IsFaulted ? null : r.Result);
                    finished?.Invoke();
                }, scheduler);
        }
        public void DeletePolicy(Guid policyId)
        {
            // If the id is empty or not in the list, nothing happens and no server call is made.
            if (policyId == Guid.Empty)
            {
                return;
            }

            var policy = Policies.FirstOrDefault(p => p.Id == policyId);

            if (policy == null)
            {
                return;
            }

            // The server delete runs on the calling thread before the UI removal is queued.
            Session?.PolicyHandler.DeletePolicy(policy);

            RunOnUiThread(() =>
            {
                Policies.Remove(policy);

                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, policy);
            });
        }
        public JalrotorPolicy? GetFirstSelectedPolicy()
        {
            return PoliciesSelected() ? SelectedPolcies.FirstOrDefault() : null;
        }

        public bool PoliciesSelected()
        {
            return SelectedPolcies.Count > 0;
        }
        public bool IsOnePolicySelected()
        {
            return SelectedPolcies.Count == 1;
        }
        /// <summary>
        /// SelectedItemsCount is computed on every read, so the view must call this after each
        /// selection change for its text to refresh.
        /// </summary>
        public void SelectionChanged()
        {
            OnPropertyChanged(nameof(SelectedItemsCount));
        }
        #endregion

        #region Private
        /// <summary>
        /// Runs on the worker task started by Load. The timing therefore covers only the handler
        /// call and the sort.
        /// </summary>
        private List<JalrotorPolicy> LoadPolicies()
        {
            IsLoading = true;

            _watch = new Stopwatch();
            _watch.Start();

            var recordCount = ShowAllPolicies
                ? Session.OptionHandler.RecordCountWhenDisplayAll
                : Session.OptionHandler.InitialLoadedRecordCount;

            var loadedUsers = Session.PolicyHandler
                .GetPolicies(recordCount)
                ?.OrderBy(p => p.Name)
                .ToList();

            _watch.Stop();

            // If the handler returns null, this becomes an empty list.
            return loadedUsers?.ToList() ?? [];
        }
        private void LoadPoliciesFinished(List<JalrotorPolicy>? loadedPolicies)
        {
            // The ids are captured before clearing because reloaded items are new instances, and
            // only their Id can be matched.
            var selectedIds = SelectedPolcies.Select(p => p.Id).ToList();

            Policies.Clear();
            _policies.Clear();

            if (loadedPolicies != null)
            {
                Policies.AddRange(loadedPolicies);
                _policies.AddRange(loadedPolicies);
            }

            // TooManyPolicies is computed from _policies, so it has to be raised after the refill.
            OnPropertyChanged(nameof(TooManyPolicies));

            RestoreSelection(selectedIds);

            if (_watch != null)
            {
                LoadingTime = _watch.ElapsedMilliseconds;
            }

            RefreshLoadingTimeString();

            // This is cleared last so the busy state covers the whole refill.
            IsLoading = false;
        }
        private void RemovePolicyById(Guid removeId)
        {
            // Matches are collected before marshalling, and every entry with that id is removed.
            var listItems = Policies.Where(c => c.Id == removeId).ToList();

            RunOnUiThread(() =>
            {
                foreach (var listItem in listItems)
                {
                    Policies.Remove(listItem);
                }

                OnPropertyChanged(nameof(RecordsLoadingTime));
            });
        }
        private void RegisterEventAggregators()
        {
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorPolicy>(OnPolicyAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorPolicy>(OnPolicyChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorPolicy>(OnPolicyRemoved);
        }

        /// <summary>
        /// For example, if A and B were selected and the reload contains only B, the selection
        /// becomes B. If it contains neither, the first policy is selected. If the list is empty,
        /// the selection stays empty.
        /// </summary>
        private void RestoreSelection(IEnumerable<Guid> selectedIds)
        {
            SelectedPolcies.Clear();
            SelectedPolcies.AddRange(Policies.Where(p => selectedIds.Contains(p.Id)));

            if (SelectedPolcies.Any()) return;

            var first = Policies.FirstOrDefault();

            if (first != null)
            {
                SelectedPolcies.Add(first);
            }
        }
        #endregion

        #region ... properties
        /// <summary>
        /// For example, with an initial count of 100, a load of 100 gives true because more records
        /// may exist, while a load of 99 gives false.
        /// </summary>
        public bool TooManyPolicies => _policies != null && !(_policies.Count < Session.OptionHandler.InitialLoadedRecordCount);
        public bool ShowAllPolicies
        {
            get => _showPolicies;
            set
            {
                // Load runs even when the value did not change, so any assignment triggers a
                // reload.
                SetProperty(ref _showPolicies, value, nameof(ShowAllPolicies));
                Load();
            }
        }

        /// <summary>
        /// Async void means callers go on before the total count arrives, and the status text is
        /// updated twice.
        /// </summary>
        private async void RefreshLoadingTimeString()
        {
            if (Session.OptionHandler.ShowCompleteRecordsCount)
            {
                RunOnUiThread(() =>
                {
                    // The "?" is shown in place of the total while the count is fetched.
                    RecordsLoadingTime = string.Format(PoliciesListViewResource.PolicyCountCompleteAndLoadingTime, Policies.Count, "?", LoadingTime); ;
                });

                var completeRecordCount = await LoadAsync(() => Session.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypePolicy, new ListFilter()));

                RunOnUiThread(() =>
                {
                    // For example, with 100 loaded and 100 in total, the "all" format is used.
                    // With 100 loaded and 250 in total, both numbers are shown.
                    RecordsLoadingTime = completeRecordCount == Policies.Count
                        ? string.Format(PoliciesListViewResource.PolicyCountAllCompleteAndLoadingTime, Policies.Count, LoadingTime)
                        : string.Format(PoliciesListViewResource.PolicyCountCompleteAndLoadingTime, Policies.Count, completeRecordCount, LoadingTime);
                });
            }
            else
            {
                RunOnUiThread(() =>
                {
                    // The single-record format takes only the loading time.
                    RecordsLoadingTime = (Policies.Count == 1
                        ? string.Format(PoliciesListViewResource.PolicyCountAndLoadingTimeSingle, LoadingTime)
                        : string.Format(PoliciesListViewResource.PolicyCountAndLoadingTime, Policies.Count, LoadingTime));
                });
            }
        }

        public string? RecordsLoadingTime
        {
            get => _recordsLoadingTime;
            set => SetProperty(ref _recordsLoadingTime, value);
        }
        public string? SelectedItemsCount
        {
            get
            {
                var selectedCount = SelectedPolcies.Count;

                if (selectedCount < 1)
                {
                    return string.Empty;
                }

                // The all-selected check comes before the one-selected check, so a one-item list
                // with its item selected shows AllPoliciesSelected.
                if (selectedCount == Policies.Count)
                {
                    return PoliciesListViewResource.AllPoliciesSelected;
                }

                if (selectedCount == 1)
                {
                    return PoliciesListViewResource.OnePolicySelected;
                }

                return string.Format(PoliciesListViewResource.PoliciesSelectedCount, selectedCount);
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public AddRangeObservableCollection<JalrotorPolicy> Policies { get; }
        public AddRangeObservableCollection<JalrotorPolicy> SelectedPolcies { get; }
        public long LoadingTime
        {
            get => _loadingTime;
            set => SetProperty(ref _loadingTime, value);
        }

        #endregion

        #region Event handling
        /// <summary>
        /// The new policy is added at the end, not in name order, and becomes the only selected
        /// item.
        /// </summary>
        private void OnPolicyAdded(JalrotorPolicy? newPolicy)
        {
            if (newPolicy == null)
            {
                return;
            }

            RunOnUiThread(() =>
            {
                Policies.Add(newPolicy);
                SelectedPolcies.Clear();
                SelectedPolcies.Add(newPolicy);

                OnPropertyChanged(nameof(RecordsLoadingTime));
            });
        }
        private void OnPolicyChanged(JalrotorPolicy? changedPolicy)
        {
            if (changedPolicy == null)
            {
                return;
            }

            var policy = Policies.FirstOrDefault(p => p.Id == changedPolicy.Id);

            if (policy == null)
            {
                return;
            }

            var policyIndex = Policies.IndexOf(policy);
            // The index and selection state are read before marshalling, and the replacement goes
            // into the same slot so the row keeps its position.
            var wasSelected = SelectedPolcies.Contains(Policies[policyIndex]);

            RunOnUiThread(() =>
            {
                Policies[policyIndex] = changedPolicy;

                // A selected policy being replaced narrows any multi-selection to just that item.
                if (wasSelected)
                {
                    SelectedPolcies.Clear();
                    SelectedPolcies.Add(Policies[policyIndex]);
                }
            });
            // This rebuilds the status text, including the total count when that option is on.
            RefreshLoadingTimeString();
        }
        private void OnPolicyRemoved(JalrotorPolicy? removedPolicy)
        {
            if (removedPolicy == null)
            {
                return;
            }

            RemovePolicyById(removedPolicy.Id);
        }
        #endregion
    }
}
