using TorsaRo;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using PsrClientLayer.Base;
using ListFilter = QuaveVia.PsrService.ListFilter;

namespace PsrClientLayer.Models
{
    /// <summary>
	/// Model for the entity list of all system tasks.
	/// </summary>
	public class SystemTaskListModel : PsrDataListModelBase
    {
        #region Fields
        
        /// <summary>
        /// A local list of all loaded system taks.
        /// </summary>
        private readonly List<SystemTaskBindingObject> _systemTasks;
        /// <summary>
        /// Loading time of the currently active list.
        /// </summary>
		private Stopwatch _watch;
        /// <summary>
        /// String of the records count and the list loading time.
        /// </summary>
        private string _recordsLoadingTime;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SystemTaskListModel()
        {
            SystemTasks = new AddRangeObservableCollection<SystemTaskBindingObject>();
            SelectedSystemTasks = new AddRangeObservableCollection<SystemTaskBindingObject>();
            ReportQueryConfigs = new List<JalrotorReportQueryConfig>();
            _systemTasks = new List<SystemTaskBindingObject>();

            // subscribe for add/remove/edit system tasks in aggregator
            CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskOfflineViewExport>(OnSystemTaskAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskOfflineViewExport>(OnSystemTaskChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskOfflineViewExport>(OnSystemTaskRemoved);

            CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskReport>(OnSystemTaskAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskReport>(OnSystemTaskChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskReport>(OnSystemTaskRemoved);

            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorReportQueryConfig>(OnReportAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorReportQueryConfig>(OnReportChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorReportQueryConfig>(OnReportRemoved);

            CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskActiveDirectorySync>(OnSystemTaskAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskActiveDirectorySync>(OnSystemTaskChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskActiveDirectorySync>(OnSystemTaskRemoved);

            CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskDiscoverService>(OnSystemTaskAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskDiscoverService>(OnSystemTaskChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskDiscoverService>(OnSystemTaskRemoved);

            CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskDesasterHtmlWebViewerExport>(OnSystemTaskAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskDesasterHtmlWebViewerExport>(OnSystemTaskChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskDesasterHtmlWebViewerExport>(OnSystemTaskRemoved);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Create a default offline viewer filter.
        /// </summary>
        /// <returns>The default offline viewer filter.</returns>
        private ContainerListFilter CreateOfflineViewerFilter()
        {
            ContainerListFilter filter = new ContainerListFilter
            {
                FilterGroups = new List<ListFilterGroup>(),
            };

            ListFilterGroupOrganisationUnit ouFilterGroup = new ListFilterGroupOrganisationUnit
            {
                OrganisationUnitFilter = new ListFilterObjectOrganisationUnit
                {
                    FilterActive = false
                },
                Expanded = true
            };
            filter.FilterGroups.Add(ouFilterGroup);

            ListFilterGroupForm formFilterGroup = new ListFilterGroupForm
            {
                FormFilters = new List<ListFilterObjectForm>(),
                Expanded = true,
            };

            // Every form is offered as an inactive filter entry. When there is no session or the
            // result is null, the form group stays empty.
            List<JalrotorContainer> forms = Session?.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter(), null);
            if (forms != null)
            {
                foreach (JalrotorContainer form in forms)
                {
                    formFilterGroup.FormFilters.Add(new ListFilterObjectForm { Form = form, FilterActive = false });
                }
            }
            filter.FilterGroups.Add(formFilterGroup);

            ListFilterGroupContent contentFilterGroup = new ListFilterGroupContent
            {
                SearchList = new List<ListFilterObjectContent>(),
                Expanded = true,
            };
            // One empty, inactive content entry is added so the group always has an entry to edit.
            contentFilterGroup.SearchList.Add(new ListFilterObjectContent { FilterActive = false });
            filter.FilterGroups.Add(contentFilterGroup);

            ListFilterGroupTag tagFilterGroup = new ListFilterGroupTag
            {
                TagList = new List<ListFilterObjectTag>(),
                Expanded = true,
            };
            // An empty tag entry comes first, followed by the last used filter tags, all inactive.
            tagFilterGroup.TagList.Add(new ListFilterObjectTag { FilterActive = false });
            foreach (TagBinding lastUsedFilterTag in SingletonTagsList.GetInstance(SessionId).GetLastUsedFilterTags)
            {
                tagFilterGroup.TagList.Add(new ListFilterObjectTag { Tag = lastUsedFilterTag.Tag, FilterActive = false });
            }
            filter.FilterGroups.Add(tagFilterGroup);

            return filter;
        }

        /// <summary>
        /// Add a report to the list of all reports when a new one is created.
        /// </summary>
        /// <param name="reportQueryConfig">New Report query config.</param>
        private void OnReportAdded(JalrotorReportQueryConfig reportQueryConfig)
        {
            // Events from this session arrive as well, so an id that is already present is skipped
            // to avoid a duplicate entry.
            if (reportQueryConfig == null || ReportQueryConfigs.Any(r => r.Id == reportQueryConfig.Id)) // have to check if this config already exists, because we also get events from the own session
            {
                return;
            }

            ReportQueryConfigs.Add(reportQueryConfig);
        }

        /// <summary>
        /// Change a report in the list of all reports when editing a report.
        /// </summary>
        /// <param name="reportQueryConfig">Changed Report query config.</param>
        private void OnReportChanged(JalrotorReportQueryConfig reportQueryConfig)
        {
            if (reportQueryConfig == null)
            {
                return;
            }

            var index = ReportQueryConfigs.FindIndex(r => r.Id == reportQueryConfig.Id);
            if (index >= 0)
            {
                ReportQueryConfigs[index] = reportQueryConfig;
            }
        }

        /// <summary>
        /// Remove a report in the list of all reports when deleting a report.
        /// </summary>
        /// <param name="reportQueryConfig">Removed Report query config.</param>
        private void OnReportRemoved(JalrotorReportQueryConfig reportQueryConfig)
        {
            if (reportQueryConfig == null)
            {
                return;
            }

            JalrotorReportQueryConfig socketQueryConfig = ReportQueryConfigs.FirstOrDefault(r => r.Id == reportQueryConfig.Id);
            if (socketQueryConfig != null)
            {
                ReportQueryConfigs.Remove(socketQueryConfig);
            }
        }

        /// <summary>
		/// Add the new system tasks into the local list and also in the ui list on the ui thread.
		/// </summary>
		/// <param name="systemTask">Added system task.</param>
		private void OnSystemTaskAdded(SystemTaskBase systemTask)
        {
            if (systemTask == null)
            {
                return;
            }

            SystemTaskBindingObject newTaskBindingObject = new SystemTaskBindingObject(systemTask);
            RunOnUiThread(() =>
            {
                // An added task is appended at the end and becomes the only selected task. It is
                // not re-sorted by name, unlike a full load.
                SystemTasks.Add(newTaskBindingObject);
                SelectedSystemTasks.Clear();
                SelectedSystemTasks.Add(newTaskBindingObject);
            });

            UpdateRecordsLoadingTimeAsync();
        }

        /// <summary>
        /// Update the system tasks in the local list and also in the ui list on the ui thread.
        /// </summary>
        /// <param name="systemTask">Changed system task.</param>
        private void OnSystemTaskChanged(SystemTaskBase systemTask)
        {
            if (systemTask == null)
            {
                return;
            }

            SystemTaskBindingObject existingBindingObject = SystemTasks.FirstOrDefault(p => p.SystemTask.Id == systemTask.Id);
            if (existingBindingObject == null)
            {
                return;
            }

            // The index and the selection state are captured before the UI-thread delegate runs,
            // so the replacement lands at the position the task had when the event arrived.
            int indexToNotify = SystemTasks.IndexOf(existingBindingObject);
            bool isSelected = SelectedSystemTasks.Contains(SystemTasks[indexToNotify]);
            RunOnUiThread(() =>
            {
                // The entry is replaced by a new binding object rather than updated in place, so
                // the collection raises a replace notification. A selection that pointed at the
                // old object must then be re-pointed, which is why the selection is cleared and
                // refilled.
                SystemTasks[indexToNotify] = new SystemTaskBindingObject(systemTask);
                if (isSelected)
                {
                    SelectedSystemTasks.Clear();
                    SelectedSystemTasks.Add(SystemTasks[indexToNotify]);
                }
            });

            UpdateRecordsLoadingTimeAsync();
        }

        /// <summary>
        /// Remove the system tasks in the local list and also in the ui list on the ui thread.
        /// </summary>
        /// <param name="systemTask">Removed system task.</param>
        private void OnSystemTaskRemoved(SystemTaskBase systemTask)
        {
            if (systemTask == null)
            {
                return;
            }
            RemoveSystemTaskById(systemTask.Id);
        }

        /// <summary>
        /// Remove the system tasks with the given Id in the local list and also in the ui list on the ui thread.
        /// </summary>
        /// <param name="systemTaskId">Id of the system task that should be removed.</param>
        private void RemoveSystemTaskById(Guid systemTaskId)
        {
            // All entries with the id are collected first, so duplicates are removed too. The
            // UI-thread delegate then works on this snapshot and not on the live collection.
            List<SystemTaskBindingObject> taskBindingObjects = SystemTasks.Where(s => s.SystemTask.Id == systemTaskId).ToList();
            if (taskBindingObjects.Count == 0)
            {
                return;
            }

            RunOnUiThread(() =>
            {
                foreach (SystemTaskBindingObject taskBindingObject in taskBindingObjects)
                {
                    SystemTasks.Remove(taskBindingObject);
                }
            });

            UpdateRecordsLoadingTimeAsync();
        }

        /// <summary>
        /// Get the count of system task objects from the database async and update the records loading time.
        /// </summary>
        private async void UpdateRecordsLoadingTimeAsync()
        {
            try
            {
                // The option is read off the UI thread. Only the text written inside RunOnUiThread
                // is explicitly marshalled to the UI thread.
                bool? showCompleteRecordsCount = await LoadAsync(() => Session?.OptionHandler.ShowCompleteRecordsCount);
                if (showCompleteRecordsCount == null)
                {
                    return;
                }
                else if (showCompleteRecordsCount.Value)
                {
                    RunOnUiThread(() =>
                    {
                        RecordsLoadingTime = string.Format(SystemTaskListViewResource.SystemTaskCountCompleteAndLoadingTime, SystemTasks.Count, "?", LoadingTime);
                    });

                    int? recordsCount = await LoadAsync(() => Session?.DataHandler.GetRecordsCount(JalrotorEntityObjectType.EntityObjectTypeSystemTask, this.Filter));
                    // The count label is first shown with "?" on the UI thread, then replaced once
                    // the server count arrives. When the server count equals the loaded count, the
                    // shorter "all loaded" text is used; otherwise both numbers are shown.
                    // Example: 50 loaded of 120 total gives the text with 50 and 120.
                    RecordsLoadingTime = recordsCount == this.SystemTasks.Count
                        ? string.Format(SystemTaskListViewResource.SystemTaskCountAllCompleteAndLoadingTime, SystemTasks.Count, LoadingTime)
                        : string.Format(SystemTaskListViewResource.SystemTaskCountCompleteAndLoadingTime, SystemTasks.Count, recordsCount, LoadingTime);
                }
                else
                {
                    RecordsLoadingTime = SystemTasks.Count == 1
                        ? string.Format(SystemTaskListViewResource.SystemTaskCountAndLoadingTimeSingle, LoadingTime)
                        : string.Format(SystemTaskListViewResource.SystemTaskCountAndLoadingTime, SystemTasks.Count, LoadingTime);
                }
            }
            catch(Exception exception)
            {
                PsrTrace.ReportMessage(null, "UpdateRecordsLoadingTimeAsync failed", exception, PsrTraceCategories.Database, EscalationLevels.ErrorMessage);
            }
        } // UpdateRecordsLoadingTimeAsync

        /// <summary>
        /// Clear lists.
        /// </summary>
        protected override void DisposeModel()
        {
            // Binding objects are disposed before the list is cleared, since nothing holds them
            // afterwards.
            foreach (SystemTaskBindingObject systemTask in this.SystemTasks)
            {
                systemTask.Dispose();
            }
            this.SystemTasks.Clear();
            this.ReportQueryConfigs.Clear();
        }

        /// <summary>
        /// Any tasks currently selected?
        /// </summary>
        /// <returns>True if any system task is selected.</returns>
        public bool AreSystemTasksSelected()
        {
            return SelectedSystemTasks.Count > 0;
        }

        /// <summary>
        /// Delete multiple system tasks.
        /// </summary>
        /// <param name="taskIds">List of tasks that shall be deleted.</param>
        /// <param name="progressToken">Token for the progress bar.</param>
        public void DeleteSystemTasks(List<Guid> taskIds, int progressToken)
        {
            Session?.SystemTaskHandler.DeleteSystemTasks(taskIds, progressToken);
        }

        /// <summary>
        /// Delete a given system task.
        /// </summary>
        /// <param name="systemTaskId">Id of task that should be deleted.</param>
		public void DeleteSystemTask(Guid systemTaskId)
        {
            if (systemTaskId == Guid.Empty)
            {
                return;
            }
            // The tasks are looked up by id in the displayed list. An empty id or an unknown id
            // does nothing.
            SystemTaskBindingObject systemTaskModel = SystemTasks.FirstOrDefault(s => s.SystemTask?.Id == systemTaskId);
            if (systemTaskModel?.SystemTask == null)
            {
                return;
            }
            Session?.SystemTaskHandler.DeleteSystemTask(systemTaskModel.SystemTask);
            // The remove event is published locally after the server delete. Its handler then
            // removes the row from this list as well.
            CurrentSession.Aggregators?.PublishRemoveEvent(this.SessionId, systemTaskModel.SystemTask);
        }

        /// <summary>
        /// Get the first selected system task.
        /// </summary>
        /// <returns>First selected system task, null if none selected.</returns>
        public SystemTaskBindingObject GetFirstSelectedSystemTaskModel()
        {
            if (!AreSystemTasksSelected())
            {
                return null;
            }
            return SelectedSystemTasks.FirstOrDefault();
        }

        /// <summary>
        /// Get a new system task object from the server, according to the given type.
        /// </summary>
        /// <param name="taskType">Type of new system task object.</param>
        /// <returns>New system task object.</returns>
        public SystemTaskBase GetNewSystemTask(JalrotorSystemTaskType taskType)
        {
            SystemTaskBase newSystemTask = Session?.SystemTaskHandler.GetNewSystemTask(taskType);
            if (newSystemTask != null)
            {
                // The time stamp is set on the client using local time.
                newSystemTask.TimeStamp = DateTime.Now;
            }

            // offline viewer setup
            if (newSystemTask is SystemTaskOfflineViewExport offlineViewer)
            {
                SystemTaskOfflineViewExport.TaskSettings viewerSettings = offlineViewer.Settings;
                viewerSettings.IsNewExport = true;
                // When there is no session, the organisation unit is set to Guid.Empty.
                viewerSettings.OrganisationUnit = Session?.CurrentUserId ?? Guid.Empty;
                viewerSettings.EncryptedOrganisationUnitPrivateKey = JalrotorEncryption.EncryptWithPublicKey(Session?.RightHandler.GetServerPublicKey(), Session?.CurrentUserKey.GetRsa().PrivateKey);
                // A new default filter is built each time, so later edits do not affect other
                // exports.
                viewerSettings.Filter = CreateOfflineViewerFilter();
            }

            return newSystemTask;
        }

        /// <summary>
        /// Get a list with all report query configs.
        /// </summary>
        /// <returns>List with all report query configs.</returns>
        public IList<JalrotorReportQueryConfig> GetReportQueryConfigs()
        {
            return Session?.ReportQueryConfigHandler.GetReportQueryConfigList(new ListFilter());
        }

        /// <summary>
		/// Get the list of all system tasks.
		/// </summary>
		/// <returns>List of all system tasks.</returns>
		public IList<SystemTaskBindingObject> GetSystemTasks()
        {
            // A new stopwatch is created for every load. LoadSystemTasksFinished reads its elapsed
            // time after this method has stopped it.
            _watch = new Stopwatch();
            _watch.Start();

            List<SystemTaskBindingObject> systemTasks = new List<SystemTaskBindingObject>();

            // all?
            int? firstNumber = this.ShowAllSystemTasks ? Session?.OptionHandler.RecordCountWhenDisplayAll : Session?.OptionHandler.InitialLoadedRecordCount;

            // set count
            if (this.Filter == null)
            {
                this.Filter = new ListFilter();
            }
            // When there is no session or the option is unset, First becomes 0. The same filter is
            // reused later for the server record count, so the count and the list query match.
            this.Filter.First = firstNumber ?? 0;

            // The tasks are sorted by name on the client; a null task sorts by a null key instead
            // of throwing.
            List<SystemTaskBase> systemTaskList = Session?.SystemTaskHandler
                .GetSystemTaskList(this.Filter)?.OrderBy(t => t?.Name)
                .ToList();
            if (systemTaskList != null)
            {
                systemTasks.AddRange(systemTaskList.Select(task => new SystemTaskBindingObject(task)));
            }
            _watch.Stop();
		    	
            return systemTasks;
        }

        /// <summary>
        /// Exactly one task selected?
        /// </summary>
        /// <returns>True if one task is selected.</returns>
        public bool IsOneSystemTaskSelected()
        {
            return SelectedSystemTasks.Count == 1;
        }

        /// <summary>
        /// OnSystemTaskChanged will request a refresh on the ui thread. The queue will wait for this to happen and thus dead lock. To avoid dead lock, invoke this function async after the queue has finished.
        /// </summary>
        /// <param name="editedSystemTasks">List of edited tasks.</param>
        public void PublishEditEventAfterQueueBecauseQueueRunsOnOtherThreadAndThatBreaksEverythingElse(List<SystemTaskBase> editedSystemTasks)
        {
            foreach (SystemTaskBase systemTask in editedSystemTasks)
            {
                CurrentSession.Aggregators?.PublishEditEvent(this.SessionId, systemTask);
            }
            // The selection is restored by id after the edit events, because those events replace
            // the binding objects in SystemTasks.
            this.RestoreSelection(editedSystemTasks.Select(s => s.Id));
        }

        /// <summary>
        /// Queue selected system tasks.
        /// </summary>
        /// <returns>List of all queued system tasks.</returns>
        public List<SystemTaskBase> QueueSelectedSystemTasks()
        {
            List<SystemTaskBase> systemTasks = SelectedSystemTasks.Select(s => s.SystemTask).ToList();
            // The tasks are queued in reverse order of the selection. The returned list keeps the
            // selection order.
            for (int i = systemTasks.Count - 1; i >= 0; i--)
            {
                SystemTaskBase systemTask = systemTasks[i];
                Session?.SystemTaskHandler.QueueSystemTaskNow(systemTask.Id);
            }

            return systemTasks;
        }

        /// <summary>
        /// Reset the grid.
        /// </summary>
        public void ResetGridOptions()
		{
	        Session?.OptionHandler.DeleteOption("SystemTaskListGridColumns", CurrentSession.User.Id);
            
            // update UI
            List<SystemTaskBindingObject> items = SystemTasks.ToList();
            SystemTasks.Clear();
            // The items are removed and re-added unchanged, which raises fresh collection
            // notifications so the grid rebuilds after its column options are deleted.
            SystemTasks.AddRange(items);
		}

        /// <summary>
        /// Restore the selection after list has been updated.
        /// </summary>
        /// <param name="selectedIds">List of IDs that are still in the list.</param>
        public void RestoreSelection(IEnumerable<Guid> selectedIds)
        {
            SelectedSystemTasks.Clear();
            // Only ids still present in the list are selected. If none remain, the first row is
            // selected; an empty list ends with no selection.
            SelectedSystemTasks.AddRange(SystemTasks.Where(st => selectedIds.Contains(st.SystemTask.Id)));

            // alternative: select the first item
            if (SelectedSystemTasks.Count == 0)
            {
                SystemTaskBindingObject firstItem = SystemTasks.FirstOrDefault();
                if (firstItem != null)
                {
                    SelectedSystemTasks.Add(firstItem);
                }
            }
        } // RestoreSelection

        /// <summary>
        /// Call the loading methods here that we get from the model after the query itself.
        /// </summary>
        /// <param name="loadedSystemTasks">List of loaded system tasks.</param>
        public void LoadSystemTasksFinished(List<SystemTaskBindingObject> loadedSystemTasks)
        {
            // The local list is the source for TooManySystemTasks, so it is replaced before that
            // property is raised. A null argument leaves it empty.
            this._systemTasks.Clear();
            if (loadedSystemTasks != null)
            {
                this._systemTasks.AddRange(loadedSystemTasks);
            }

            OnPropertyChanged(nameof(this.TooManySystemTasks));
            // If no load has started yet, the previous LoadingTime is kept.
            if (_watch != null)
            {
                this.LoadingTime = _watch.ElapsedMilliseconds;
            }
            UpdateRecordsLoadingTimeAsync();
        }

        /// <summary>
        /// Enough system tasks to show the hint "Only showing first n tasks"?
        /// </summary>
        /// <returns>True when more than maximum allowed system tasks were retrieved.</returns>
        public bool TooManySystemTasks => this._systemTasks != null && this._systemTasks.Count >= Session?.OptionHandler.InitialLoadedRecordCount;

        /// <summary>
        /// Informs the UI about the change in selection.
        /// </summary>
        public void SelectionChanged()
        {
            OnPropertyChanged("SelectedItemsCount");
        } // SelectionChanged

        #endregion

        #region Properties
        private ListFilter _filter;

        /// <summary>
        /// Record(s) loaded in x milliseconds.
        /// </summary>
        public string RecordsLoadingTime
		{
			get
			{
                return _recordsLoadingTime;
            }
            private set
            {
                SetProperty(ref _recordsLoadingTime, value);
            }
		} // RecordsLoadingTime

        /// <summary>
        /// Text representing the amount of selected items of the data grid.
        /// </summary>
        public string SelectedItemsCount
        {
            get
            {
                int selectedItemsCount = SelectedSystemTasks.Count;
                if (selectedItemsCount < 1)
                {
                    return string.Empty;
                }
                // When all tasks are selected, the "all selected" text is used even if there is
                // only one task.
                if (selectedItemsCount == SystemTasks.Count)
                {
                    return SystemTaskListViewResource.AllTasksSelected;
                }
                return selectedItemsCount == 1
                    ? SystemTaskListViewResource.OneTaskSelected
                    : string.Format(SystemTaskListViewResource.TasksSelectedCount, selectedItemsCount);
            }

        } // SelectedItemsCount

        /// <summary>
		/// List of all system tasks.
		/// </summary>
		public AddRangeObservableCollection<SystemTaskBindingObject> SystemTasks { get; }

        /// <summary>
        /// List of all report query configs.
        /// </summary>
        public List<JalrotorReportQueryConfig> ReportQueryConfigs { get; }

        /// <summary>
        /// List of selected system tasks.
        /// </summary>
        public AddRangeObservableCollection<SystemTaskBindingObject> SelectedSystemTasks { get; }

        public ListFilter Filter
        {
            get
            {
                return this._filter;
            }
            set
            {
                this._filter = value;
                OnPropertyChanged(nameof(this.Filter));
            }
        }

        #region ShowAllSystemTasks
        /// <summary>
        /// Flag to load all systems tasks and not just a limited count.
        /// </summary>
        private bool _showSystemTasks;
        public bool ShowAllSystemTasks
        {
            get
            {
                return this._showSystemTasks;
            }
            set
            {
                SetProperty(ref _showSystemTasks, value);
            }
        }
        #endregion

        #region LoadingTime

		private long _loadingTime;

		public long LoadingTime
		{
			get
			{
				return this._loadingTime;
			}
			set
			{
				this._loadingTime = value;
				this.OnPropertyChanged(nameof(this.LoadingTime));
			}
		}

		#endregion
		#endregion
	}
}
