/*
 * Holds the list of Active Directory profiles shown to the user and a selection over that list.
 * LoadActiveDirectoryProfiles fetches and times the profiles without touching the collections, and
 * LoadActiveDirectoryProfilesFinished then swaps them in and restores the earlier selection by id.
 * The add, edit and remove events subscribed in the constructor, plus DeleteProfile, change the
 * collections on the UI thread. When nothing selected survives a change, the selection falls back
 * to the first profile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class ActiveDirectoryProfileListModel : PsrDataListModelBase
    {
        /// <summary>
        /// Created on the first load and reused after that; each load restarts it and copies its
        /// elapsed milliseconds into LoadingTime.
        /// </summary>
        private Stopwatch                        _watch;
        private bool                             _isLoading;
        private long                             _loadingTime;
        private bool                             _showActiveDirectoryProfiles;

        public ActiveDirectoryProfileListModel()
        {
            ProfileModels = new AddRangeObservableCollection<ActiveDirectoryProfileModel>();
            SelectedProfileModels = new AddRangeObservableCollection<ActiveDirectoryProfileModel>();
            // Because of the null-conditional calls, no live updates arrive if Aggregators is null
            // when the model is built.
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorActiveDirectoryProfile>(OnActiveDirectoryProfileAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorActiveDirectoryProfile>(OnActiveDirectoryProfileChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorActiveDirectoryProfile>(OnActiveDirectoryProfileRemoved);
        }


        public AddRangeObservableCollection<ActiveDirectoryProfileModel> ProfileModels { get; }

        public AddRangeObservableCollection<ActiveDirectoryProfileModel> SelectedProfileModels { get; }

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

        public bool CanAddActiveDirectoryProfiles
        {
            get => Session.OptionHandler.GetBoolOption("UserRightOptionCanAddActiveDirectoryProfiles", true, true, false);
        }

        /// <summary>
        /// Returns a new list and leaves ProfileModels unchanged, so the result must be passed to
        /// LoadActiveDirectoryProfilesFinished to take effect. The fetch limit is 1000 when
        /// ShowAllActiveDirectoryProfiles is set, and InitialLoadedRecordCount otherwise. A null
        /// result from the handler gives an empty list.
        /// </summary>
        public List<ActiveDirectoryProfileModel> LoadActiveDirectoryProfiles()
        {
            // Reset first so listeners do not see the previous duration while this load runs.
            LoadingTime = 0;
            if (_watch == null)
            {
                _watch = new Stopwatch();
            }
            _watch.Restart();
            try
            {
                var filter = new ListFilter
                             {
                                 First = ShowAllActiveDirectoryProfiles
                                             ? 1000
                                             : Session.OptionHandler.InitialLoadedRecordCount
                             };
                var profiles = Session?.ActiveDirectoryHandler.GetActiveDirectoryProfileList(filter);
                return profiles?.Select(p => new ActiveDirectoryProfileModel(p))
                                .ToList() ?? new List<ActiveDirectoryProfileModel>();
            }
            finally
            {
                // Runs even when the fetch throws, so LoadingTime still records how long the
                // failed call took.
                if (_watch != null && _watch.IsRunning)
                {
                    _watch.Stop();
                    LoadingTime = _watch.ElapsedMilliseconds;
                }
            }
        }

        /// <summary>
        /// The selected ids are read before the list is replaced, because RestoreSelection clears
        /// SelectedProfileModels. If the new list is empty, the old selection is left untouched.
        /// Example: with A and C selected, a new list [B, C] gives the selection [C].
        /// </summary>
        public void LoadActiveDirectoryProfilesFinished(List<ActiveDirectoryProfileModel> loadedActiveDirectoryProfiles)
        {
            var selectedIds = SelectedProfileModels.Select(p => p.Profile.Id)
                                                                 .ToList();
            ProfileModels.Clear();
            if (loadedActiveDirectoryProfiles != null)
            {
                ProfileModels.AddRange(loadedActiveDirectoryProfiles);
            }
            // TooManyActiveDirectoryProfiles depends on the new count, so its bindings must be
            // refreshed here.
            OnPropertyChanged(nameof(ShowAllActiveDirectoryProfiles));
            OnPropertyChanged(nameof(TooManyActiveDirectoryProfiles));
            if (ProfileModels.Count > 0)
            {
                RestoreSelection(selectedIds);
            }
        }

        /// <summary>
        /// Keeps the models whose ids were selected, in list order. If none match, it selects the
        /// first profile, and with an empty list the selection stays empty.
        /// </summary>
        private void RestoreSelection(ICollection<Guid> selectedIds)
        {
            SelectedProfileModels.Clear();
            SelectedProfileModels.AddRange(ProfileModels.Where(p => selectedIds.Contains(p.Profile.Id)));

            if (SelectedProfileModels.Count == 0)
            {
                var profile = ProfileModels.FirstOrDefault();
                if (profile != null)
                {
                    SelectedProfileModels.Add(profile);
                }
            }
        }

        public bool AreProfilesSelected()
        {
            return SelectedProfileModels.Count > 0;
        }

        public bool IsOneProfileSelected()
        {
            return SelectedProfileModels.Count == 1;
        }

        public bool DataAvailable()
        {
            return ProfileModels != null;
        }

        /// <summary>
        /// An empty id, or an id not in the list, does nothing. The deletion call runs on the
        /// calling thread before any UI change, so if it throws the list stays as it was.
        /// </summary>
        public void DeleteProfile(Guid profileId)
        {
            if (profileId == Guid.Empty)
            {
                return;
            }
            var profileModel = ProfileModels.FirstOrDefault(p => p.Profile.Id == profileId);
            if (profileModel?.Profile == null)
            {
                return;
            }

            Session?.ActiveDirectoryHandler.DeleteActiveDirectoryProfile(profileModel.Profile);
            RunOnUiThread(() =>
                          {
                              ProfileModels.Remove(profileModel);
                              UpdateSelectionIfNeeded(profileId);
                              // If this event comes back to OnActiveDirectoryProfileRemoved, that
                              // handler finds no matching model, because it was already removed,
                              // and returns.
                              CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, profileModel.Profile);
                          });
        }

        /// <summary>
        /// A newly added profile becomes the only selected profile, replacing any earlier
        /// selection.
        /// </summary>
        private void OnActiveDirectoryProfileAdded(JalrotorActiveDirectoryProfile newProfile)
        {
            if (newProfile == null)
            {
                return;
            }
            var profileModel = new ActiveDirectoryProfileModel(newProfile);

            RunOnUiThread(() =>
                          {
                              ProfileModels.Add(profileModel);
                              SelectedProfileModels.Clear();
                              SelectedProfileModels.Add(profileModel);
                          });
        }

        private void OnActiveDirectoryProfileChanged(JalrotorActiveDirectoryProfile changedProfile)
        {
            if (changedProfile == null)
            {
                return;
            }
            // The lookup runs before dispatching to the UI thread. An unknown id leaves the list
            // unchanged, but the selection is still checked.
            var profileModel = ProfileModels.FirstOrDefault(p => p.Profile.Id == changedProfile.Id);
            RunOnUiThread(() =>
                          {
                              profileModel?.ChangeProfile(changedProfile);
                              UpdateSelectionIfNeeded(changedProfile.Id);
                          });
        }

        private void OnActiveDirectoryProfileRemoved(JalrotorActiveDirectoryProfile removedProfile)
        {
            if (removedProfile == null)
            {
                return;
            }
            var profileModel = ProfileModels.FirstOrDefault(p => p.Profile.Id == removedProfile.Id);
            if (profileModel == null)
            {
                return;
            }
            // The id is copied into a local so the lambda captures it.
            var profileId = removedProfile.Id;
            RunOnUiThread(() =>
                          {
                              ProfileModels.Remove(profileModel);
                              UpdateSelectionIfNeeded(profileId);
                          });
        }

        /// <summary>
        /// Does nothing unless the id is among the selected profiles. Otherwise it rebuilds the
        /// selection from the current list, which drops a removed profile. Example: selection [X],
        /// X removed, list [Y, Z], new selection [Y].
        /// </summary>
        private void UpdateSelectionIfNeeded(Guid profileId)
        {
            if (SelectedProfileModels.All(p => p.Profile.Id != profileId))
            {
                return;
            }

            var selectedIds = SelectedProfileModels.Select(p => p.Profile.Id)
                                                                 .ToList();
            RestoreSelection(selectedIds);
        }

        /// <summary>
        /// True when the count reaches the initial load limit, meaning the capped load may have
        /// left profiles out. For example, a limit of 50 with 50 loaded gives true.
        /// </summary>
        public bool TooManyActiveDirectoryProfiles
        {
            get => ProfileModels.Count >= Session.OptionHandler.InitialLoadedRecordCount;
        }

        public bool ShowAllActiveDirectoryProfiles
        {
            get => _showActiveDirectoryProfiles;
            // LoadActiveDirectoryProfiles reads this flag when it builds the filter, so it only
            // affects the next load.
            set => SetProperty(ref _showActiveDirectoryProfiles, value, nameof(ShowAllActiveDirectoryProfiles));
        }


        protected override void DisposeModel()
        {
        }
    }
}
