/*
 * Keeps a role list for a view: roles are fetched through a filter on a background task, the full
 * loaded set is held privately, and a shown collection holds either all of them or only the
 * favourites, next to a selection collection. A reload runs in a fixed order: fetch and sort, then
 * replace the private list, then rebuild the shown list, then reselect by id, then refresh the
 * count and loading-time text. Add, edit, remove, data-right and trigger-alert events from the
 * session aggregators patch both lists on the UI thread and reuse the same rebuild and refresh
 * steps. Commands for favourites, read marks and role reactivation, destruction and deletion call
 * the session handlers and then update local state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;
using PsrClientLib;
using AlleRo;
using AlleLio.Language;
using QuaveVia.PsrService;
using PrisaRio;

namespace PsrClientLayer.Models
{
    public class RoleListModel : PsrDataListModelBase
    {
        /// <summary>
        /// Times only the fetch and sort in LoadRoles; its elapsed milliseconds become LoadingTime
        /// after the load continuation runs.
        /// </summary>
        private readonly Stopwatch _watch;
        private ListFilter _filter;
        /// <summary>
        /// The full loaded set, and the source that RoleModels is rebuilt from; RoleModels may hold
        /// only the favourites among these. Models are disposed when a reload replaces them or when
        /// a role is removed.
        /// </summary>
        private readonly List<RoleModel> _roleModels;
        /// <summary>
        /// Cached server-side total for the current filter; it is fetched again only when the shown
        /// count differs from it.
        /// </summary>
        private int _completeRecordCount;
        private string _recordsLoadingTime;
        private bool _isProcessingFavourites;
        private bool _showFavorites;
        private bool _isLoading;
        private long _loadingTime;
        private bool _selectedRoleTriggerAlert;
        private bool _showAllRoles;

        public event EventHandler OnRefreshRequired;

        public RoleListModel(ListFilter filter)
        {
            _filter = filter;
            RoleModels = new AddRangeObservableCollection<RoleModel>();
            SelectedRoleModels = new AddRangeObservableCollection<RoleModel>();
            _watch = new Stopwatch();
            RoleModels = new AddRangeObservableCollection<RoleModel>();
            _roleModels = new List<RoleModel>();
            // The subscriptions use a null-conditional call, so without aggregators the list gets
            // no live updates and changes only through LoadRoles and its own commands.
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorRole>(OnRoleAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorRole>(OnRoleChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorRole>(OnRoleRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorNotifyTriggerAlert>(OnNotificationChanged);
        }

        public string RecordsLoadingTime
        {
            get { return _recordsLoadingTime; }
            set { SetProperty(ref _recordsLoadingTime, value, "RecordsLoadingTime"); }
        }

        /// <summary>
        /// With 0 selected this returns empty. With 3 of 10 selected it returns the count text
        /// formatted with 3. When the shown list holds exactly one role and it is selected, the
        /// all-selected text is returned rather than the single-role text, because the equality
        /// check comes first.
        /// </summary>
        public string SelectedItemsCount
        {
            get
            {
                int count = SelectedRoleModels.Count;
                if (count < 1)
                {
                    return string.Empty;
                }
                if (count == RoleModels.Count)
                {
                    return RolesListViewResource.AllRolesSelected;
                }
                if (count != 1)
                {
                    return string.Format(RolesListViewResource.RolesSelectedCount, count);
                }
                return RolesListViewResource.OneRoleSelected;
            }
        }

        public bool IsProcessingFavourites
        {
            get { return _isProcessingFavourites; }
            set
            {
                _isProcessingFavourites = value;
                OnPropertyChanged("IsProcessingFavourites");
            }
        }

        public AddRangeObservableCollection<RoleModel> SelectedRoleModels { get; }

        public AddRangeObservableCollection<RoleModel> RoleModels { get; }

        /// <summary>
        /// Every assignment rebuilds the shown list, even one with an unchanged value; the current
        /// selection ids are passed along so the same roles stay selected where they are still
        /// shown.
        /// </summary>
        public bool ShowFavorites
        {
            get { return _showFavorites; }
            set
            {
                SetProperty(ref _showFavorites, value, "ShowFavorites");
                ShowFavoritesChanged(SelectedRoleModels.Select(r => r.Role.Id).ToList());
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value, "IsLoading"); }
        }

        public long LoadingTime
        {
            get { return _loadingTime; }
            private set { SetProperty(ref _loadingTime, value, "LoadingTime"); }
        }

        public bool SelectedRoleTriggerAlert
        {
            get { return _selectedRoleTriggerAlert; }
            set { SetProperty(ref _selectedRoleTriggerAlert, value, "SelectedRoleTriggerAlert"); }
        }

        /// <summary>
        /// The new value is passed straight to LoadRoles, so the record cap follows it. The
        /// returned task is discarded, so a load failure is not observed here.
        /// </summary>
        public bool ShowAllRoles
        {
            get { return _showAllRoles; }
            set
            {
                SetProperty(ref _showAllRoles, value, "ShowAllRoles");
                LoadRoles(null, value);
            }
        }

        /// <summary>
        /// True once the loaded count reaches the initial cap. For example, with a cap of 500 and
        /// 500 roles loaded, the server may hold more. The comparison always uses the initial cap,
        /// even while all roles are being displayed.
        /// </summary>
        public bool TooManyRoles
        {
            get { return _roleModels != null && _roleModels.Count >= Session.OptionHandler.InitialLoadedRecordCount; }
        }

        public bool CanAddRoles
        {
            get { return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddRole", true, true, false); }
        }

        /// <summary>
        /// Returns null instead of a Task when no filter is set, so callers awaiting the result
        /// must check for null. loadingFinished runs only after the lists, the selection and the
        /// loading flags are updated, or after the loading flag is cleared if the fetch fails.
        /// </summary>
        public Task LoadRoles(Action loadingFinished, bool? showAllRoles = null)
        {
            if (_filter == null)
            {
                return null;
            }
            if (showAllRoles.HasValue)
            {
                // First caps how many records the server returns: the display-all count or the
                // initial count.
                _filter.First = showAllRoles.Value ? Session.OptionHandler.RecordCountWhenDisplayAll : Session.OptionHandler.InitialLoadedRecordCount;
            }
            else
            {
                _filter.First = ShowAllRoles ? Session.OptionHandler.RecordCountWhenDisplayAll : Session.OptionHandler.InitialLoadedRecordCount;
            }
            // Set on the calling thread before the background work starts, so bindings show
            // loading at once.
            IsLoading = true;
            // The continuation uses TaskScheduler.FromCurrentSynchronizationContext, which throws
            // when the calling thread has no synchronization context. LoadRoles must therefore be
            // called from the UI thread, and the list updates below then run on it.
            return Task.Run(() =>
            {
                _watch.Restart();
                List<JalrotorRole> roles = Session.RoleHandler.GetRoleList(_filter);
                // The default string ordering puts null role names first.
                IOrderedEnumerable<JalrotorRole> orderedRoles = roles?.OrderBy(r => r?.RoleName);
                _watch.Stop();
                if (orderedRoles == null)
                {
                    // A null list from the handler produces a null result, which leaves the
                    // private list empty after the continuation.
                    return null;
                }
                return orderedRoles.Select(role => new RoleModel(false, role)).ToList();
            }).ContinueWith(t =>
            {
                List<RoleModel> loadedModels;
                try
                {
                    // GetResult rethrows the original exception rather than an AggregateException.
                    // The catch clears the loading flag and runs the callback before rethrowing,
                    // which faults the returned task.
                    loadedModels = t.GetAwaiter().GetResult();
                }
                catch
                {
                    IsLoading = false;
                    loadingFinished?.Invoke();
                    throw;
                }
                // The ids are captured before the old models are disposed and cleared, because the
                // selection still references those old instances.
                List<Guid> selectedIds = SelectedRoleModels.Select(r => r.Role.Id).ToList();
                foreach (RoleModel roleModel in _roleModels)
                {
                    roleModel.Dispose();
                }
                _roleModels.Clear();
                if (loadedModels != null)
                {
                    _roleModels.AddRange(loadedModels);
                }
                LoadingTime = _watch.ElapsedMilliseconds;
                // Rebuilds the shown list from the new models and reselects by the captured ids.
                ShowFavoritesChanged(selectedIds);
                OnPropertyChanged("TooManyRoles");
                IsLoading = false;
                loadingFinished?.Invoke();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public ListFilter LoadListFilter()
        {
            return Session.ListFilterHandler.GetRoleListFilter(false);
        }

        public ListFilter Filter
        {
            get { return _filter; }
        }

        public void ChangeFilter(ListFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }
            _filter = filter;
        }

        /// <summary>
        /// IsProcessingFavourites blocks re-entry while a toggle is in progress. One selected role
        /// is toggled synchronously. Several roles go to a batch server update whose completion
        /// callback clears the flag.
        /// </summary>
        public void ToggleSelectedRoleAsFavorite()
        {
            if (SelectedRoleModels == null)
            {
                return;
            }
            if (IsProcessingFavourites)
            {
                return;
            }
            IsProcessingFavourites = true;
            if (SelectedRoleModels.Count == 1)
            {
                RoleModel roleModel = SelectedRoleModels.FirstOrDefault();
                if (roleModel == null)
                {
                    return;
                }
                if (roleModel.Role.IsFavorite)
                {
                    Session.TagHandler.RemoveDataFavorite(roleModel.Role.Id);
                }
                else
                {
                    Session.TagHandler.AddDataFavorite(roleModel.Role.Id);
                }
                // The local flag is inverted only after the server call returns, so it mirrors the
                // call that was made.
                roleModel.Role.IsFavorite = !roleModel.Role.IsFavorite;
                IsProcessingFavourites = false;
                return;
            }
            // The token ties the batch update to a progress bar; its callback raises
            // OnRefreshRequired so a listener can reload, then clears the processing flag.
            int token = ProgressbarHelper.RegisterTokenNameAndShowProgressbar("MultiSetFavouriteRoles", RolesListViewResource.ProgressMultiFavouriteTaskFinished, PsrAction.ToggleFavorite, PsrActionType.Role, SessionId, args =>
            {
                OnRefreshRequired?.Invoke(this, null);
                IsProcessingFavourites = false;
            }, null, null, null, true);
            List<Guid> roleIds = SelectedRoleModels.Select(r => r.Role.Id).ToList();
            Session.TagHandler.UpdateDataFavorites(roleIds, CurrentSession.User.Id, token);
        }

        /// <summary>
        /// After the saved column layout is deleted, the same models are cleared and re-added, so
        /// bound views receive a reset and then re-add notifications.
        /// </summary>
        public void ResetGridOptions()
        {
            Session.OptionHandler.DeleteOption("RoleListGridColumns", CurrentSession.User.Id);
            List<RoleModel> roleModels = RoleModels.ToList();
            RoleModels.Clear();
            RoleModels.AddRange(roleModels);
        }

        /// <summary>
        /// The local alert flags are cleared before the server is told the alerts for this role
        /// were read.
        /// </summary>
        public void MarkAsRead()
        {
            RoleModel roleModel = GetFirstSelectedRoleModel();
            if (roleModel == null)
            {
                return;
            }
            SelectedRoleTriggerAlert = false;
            roleModel.Role.HasTriggerAlert = false;
            Session.TriggerHandler.SetNotifyTriggerAlertsReadByData(roleModel.Role.Id, true);
        }

        public bool AreRolesSelected()
        {
            return SelectedRoleModels.Count > 0;
        }

        public bool IsOneRoleSelected()
        {
            return SelectedRoleModels.Count == 1;
        }

        public bool AreActiveDirectoryRolesSelected()
        {
            if (AreRolesSelected())
            {
                return SelectedRoleModels.Any(r => r.Role.ActiveDirectoryProfileId.HasValue);
            }
            return false;
        }

        public RoleModel GetFirstSelectedRoleModel()
        {
            if (!AreRolesSelected())
            {
                return null;
            }
            return SelectedRoleModels.FirstOrDefault();
        }

        /// <summary>
        /// Acts only when the role is in the shown list; nothing local is changed here.
        /// </summary>
        public void ReactivateRole(Guid roleId)
        {
            if (roleId == Guid.Empty)
            {
                return;
            }
            if (RoleModels.FirstOrDefault(r => r.Role != null && r.Role.Id == roleId)?.Role == null)
            {
                return;
            }
            Session?.RoleHandler.ReactivateRole(roleId);
        }

        /// <summary>
        /// The server call runs first and synchronously; only after it returns is the model removed
        /// on the UI thread and a remove event published with the role.
        /// </summary>
        public void DestroyRole(Guid roleId)
        {
            if (roleId == Guid.Empty)
            {
                return;
            }
            RoleModel roleModel = RoleModels.FirstOrDefault(r => r.Role != null && r.Role.Id == roleId);
            if (roleModel?.Role == null)
            {
                return;
            }
            Session?.RoleHandler.DestroyRole(roleId);
            PsrBindableBase.RunOnUiThread(() =>
            {
                RoleModels.Remove(roleModel);
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, roleModel.Role);
            });
        }

        /// <summary>
        /// Same flow as DestroyRole, except the handler receives the role object instead of its id.
        /// </summary>
        public void DeleteRole(Guid roleId)
        {
            if (roleId == Guid.Empty)
            {
                return;
            }
            RoleModel roleModel = RoleModels.FirstOrDefault(r => r.Role != null && r.Role.Id == roleId);
            if (roleModel?.Role == null)
            {
                return;
            }
            Session?.RoleHandler.DeleteRole(roleModel.Role);
            PsrBindableBase.RunOnUiThread(() =>
            {
                RoleModels.Remove(roleModel);
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, roleModel.Role);
            });
        }

        /// <summary>
        /// jalrotorRole must not be null. It is dereferenced before any check. The local object is
        /// changed only after the server call returns.
        /// </summary>
        public void ChangeActiveDirectorySyncProperty(JalrotorRole jalrotorRole, bool newSyncState)
        {
            Session?.RoleHandler.ChangeActiveDirectoryJalrotorRoleSyncProperty(jalrotorRole.Id, newSyncState);
            PsrBindableBase.RunOnUiThread(() =>
            {
                jalrotorRole.ActiveDirectorySync = newSyncState;
                CurrentSession.Aggregators?.PublishEditEvent(SessionId, jalrotorRole);
            });
        }

        public void SelectionChanged()
        {
            OnPropertyChanged("SelectedItemsCount");
        }

        /// <summary>
        /// With the complete count enabled, "?" is shown first for the total, the total is fetched
        /// only when the shown count differs from the cached one, then the final text is set. With
        /// 120 shown of 150 the text gets 120 and 150; with 150 of 150 it uses the all-complete
        /// text. Because this method is async void, callers continue before the count arrives.
        /// </summary>
        private async void RefreshLoadingTimeString()
        {
            if (Session.OptionHandler.ShowCompleteRecordsCount)
            {
                PsrBindableBase.RunOnUiThread(() =>
                {
                    RecordsLoadingTime = string.Format(RolesListViewResource.RoleCountCompleteAndLoadingTime, RoleModels.Count, "?", LoadingTime);
                });
                if (RoleModels.Count != _completeRecordCount)
                {
                    int recordCount = await this.LoadAsync<int>(() => Session.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeRole, _filter), null, null);
                    _completeRecordCount = recordCount;
                }
                PsrBindableBase.RunOnUiThread(() =>
                {
                    RecordsLoadingTime = _completeRecordCount == RoleModels.Count
                        ? string.Format(RolesListViewResource.RoleCountAllCompleteAndLoadingTime, RoleModels.Count, LoadingTime)
                        : string.Format(RolesListViewResource.RoleCountCompleteAndLoadingTime, RoleModels.Count, _completeRecordCount, LoadingTime);
                });
                return;
            }
            PsrBindableBase.RunOnUiThread(() =>
            {
                // Without the complete count, one shown role uses the singular text and any other
                // count uses the plural text with the count.
                RecordsLoadingTime = RoleModels.Count == 1
                    ? string.Format(RolesListViewResource.RoleCountAndLoadingTimeSingle, LoadingTime)
                    : string.Format(RolesListViewResource.RoleCountAndLoadingTime, RoleModels.Count, LoadingTime);
            });
        }

        /// <summary>
        /// Reselects the shown models whose ids were selected before. If none match, for example a
        /// selected role hidden by the favourites filter, the first shown role is selected; an
        /// empty list leaves the selection empty.
        /// </summary>
        private void RestoreSelection(IEnumerable<Guid> selectedIds)
        {
            SelectedRoleModels.Clear();
            SelectedRoleModels.AddRange(RoleModels.Where(r => selectedIds.Contains(r.Role.Id)));
            if (SelectedRoleModels.Count == 0)
            {
                RoleModel firstRoleModel = RoleModels.FirstOrDefault();
                if (firstRoleModel != null)
                {
                    SelectedRoleModels.Add(firstRoleModel);
                }
            }
        }

        /// <summary>
        /// Shown list is the favourites subset or the whole private list; then selection,
        /// selected-count text and loading-time text are refreshed in that order.
        /// </summary>
        private void ShowFavoritesChanged(IEnumerable<Guid> selectedIds)
        {
            if (ShowFavorites)
            {
                List<RoleModel> favorites = _roleModels.Where(r => r.Role.IsFavorite).ToList();
                RoleModels.Clear();
                RoleModels.AddRange(favorites);
            }
            else
            {
                RoleModels.Clear();
                RoleModels.AddRange(_roleModels);
            }
            RestoreSelection(selectedIds);
            OnPropertyChanged("SelectedItemsCount");
            RefreshLoadingTimeString();
        }

        /// <summary>
        /// A non-favourite role added while only favourites are shown goes into the private list
        /// alone. Otherwise it is shown and becomes the only selection.
        /// </summary>
        private void OnRoleAdded(JalrotorRole jalrotorRole)
        {
            if (jalrotorRole == null)
            {
                return;
            }
            RoleModel roleModel = new RoleModel(false, jalrotorRole);
            if (ShowFavorites && !jalrotorRole.IsFavorite)
            {
                PsrBindableBase.RunOnUiThread(() => _roleModels.Add(roleModel));
                return;
            }
            PsrBindableBase.RunOnUiThread(() =>
            {
                _roleModels.Add(roleModel);
                RoleModels.Add(roleModel);
                SelectedRoleModels.Clear();
                SelectedRoleModels.Add(roleModel);
                OnPropertyChanged("SelectedItemsCount");
            });
            RefreshLoadingTimeString();
        }

        /// <summary>
        /// Matches are looked for in the shown list first and then in the private list, so roles
        /// hidden by the favourites filter are updated too. isSelected is computed on the calling
        /// thread while ChangeRole is queued for the UI thread.
        /// </summary>
        private void OnRoleChanged(JalrotorRole changedRole)
        {
            if (changedRole == null)
            {
                return;
            }
            List<RoleModel> roleModels = RoleModels.Where(r => r.Role.Id == changedRole.Id).ToList();
            if (roleModels.Count == 0)
            {
                roleModels = _roleModels.Where(r => r.Role.Id == changedRole.Id).ToList();
            }
            bool isSelected = false;
            foreach (RoleModel roleModel in roleModels)
            {
                PsrBindableBase.RunOnUiThread(() => roleModel.ChangeRole(changedRole));
                if (SelectedRoleModels.Contains(roleModel))
                {
                    isSelected = true;
                }
            }
            PsrBindableBase.RunOnUiThread(() =>
            {
                // When a changed role was selected, the selection is replaced by just the matched
                // models.
                if (isSelected)
                {
                    SelectedRoleModels.Clear();
                    SelectedRoleModels.AddRange(roleModels);
                }
                OnPropertyChanged("SelectedItemsCount");
            });
            RefreshLoadingTimeString();
        }

        private void OnRoleRemoved(JalrotorRole removedRole)
        {
            if (removedRole == null)
            {
                return;
            }
            RemoveRoleById(removedRole.Id);
        }

        /// <summary>
        /// Same lookup order as OnRoleChanged. Each match is removed from both lists and disposed;
        /// the backward loop walks the snapshot list.
        /// </summary>
        private void RemoveRoleById(Guid roleId)
        {
            List<RoleModel> roleModels = RoleModels.Where(r => r.Role.Id == roleId).ToList();
            if (roleModels.Count == 0)
            {
                roleModels = _roleModels.Where(r => r.Role.Id == roleId).ToList();
            }
            PsrBindableBase.RunOnUiThread(() =>
            {
                for (int i = roleModels.Count - 1; i >= 0; i--)
                {
                    RoleModels.Remove(roleModels[i]);
                    _roleModels.Remove(roleModels[i]);
                    roleModels[i].Dispose();
                }
                OnPropertyChanged("SelectedItemsCount");
            });
            RefreshLoadingTimeString();
        }

        /// <summary>
        /// Only role events with a non-empty id are handled. The role is fetched again: a shown
        /// role that comes back null is removed, a shown role that comes back is updated, and an
        /// unshown role that comes back is added.
        /// </summary>
        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeRole || rightBindingObject.DataId == Guid.Empty)
            {
                return;
            }
            Task.Run(() => Session.RoleHandler.GetRole(rightBindingObject.DataId)).ContinueWith(task =>
            {
                if (RoleModels.Any(r => r.Role.Id == rightBindingObject.DataId))
                {
                    if (task.Result == null)
                    {
                        RemoveRoleById(rightBindingObject.DataId);
                        return;
                    }
                    OnRoleChanged(task.Result);
                    return;
                }
                if (task.Result != null)
                {
                    OnRoleAdded(task.Result);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Because this is async void, the try block keeps exceptions from escaping; they are
        /// reported through the trace. Each matching shown role is fetched in turn, and only its
        /// alert flag is copied onto the local role.
        /// </summary>
        private async void OnNotificationChanged(JalrotorNotifyTriggerAlert triggerAlert)
        {
            try
            {
                if (triggerAlert == null)
                {
                    return;
                }
                foreach (RoleModel roleModel in RoleModels.Where(r => r.Role.Id == triggerAlert.DataId))
                {
                    JalrotorRole role = await this.LoadAsync<JalrotorRole>(() => Session.RoleHandler.GetRole(roleModel.Role.Id), null, null);
                    if (role == null)
                    {
                        continue;
                    }
                    PsrBindableBase.RunOnUiThread(() =>
                    {
                        roleModel.Role.HasTriggerAlert = role.HasTriggerAlert;
                    });
                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "RoleListModel->OnNotificationChanged->", ex, PsrTraceCategories.Role, EscalationLevels.ErrorMessage);
            }
        }

        /// <summary>
        /// Stops the stopwatch if a load is timing and disposes the models in the shown collection.
        /// </summary>
        protected override void DisposeModel()
        {
            if (_watch != null && _watch.IsRunning)
            {
                _watch.Stop();
            }
            foreach (RoleModel roleModel in RoleModels)
            {
                roleModel.Dispose();
            }
        }
    }
}
