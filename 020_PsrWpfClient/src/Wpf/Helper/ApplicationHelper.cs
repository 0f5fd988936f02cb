/*
 * Links passwords (containers) and applications in both directions and keeps the ribbon galleries
 * and context menus for those links current. On the password side it lists, starts, unlinks and
 * creates applications for the selected password; on the application side it does the same with
 * passwords for the selected application. The selection is read from the active document tab
 * through GetCurrentContainers and GetCurrentApplications, either a list view model's selection or
 * an edit view model's single item. Refreshes go from the delayed UpdateXFromActiveViewModelAsync
 * entry points to UpdatePassword or UpdateApplication, which hold a per-side semaphore, trim the
 * context menu back to its five fixed entries and rebuild the link entries through
 * LoadViewForPasswordModule or LoadViewForApplicationModule. Link, unlink and create actions end
 * by calling the same update methods, and the commands' CanExecute checks combine active tab
 * state, the cached IsOne…Selected flags and user-right options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using PsrWpfClient.ViewModel.Applications;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Formulars;
using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.Utils;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Wpf.Commands;
using System.Windows;
using AlleLio;
using PsrSsoIpcLib;
using System.Timers;

namespace PsrWpfClient.Wpf.Helper
{
    // Controller helper for Application ViewModels
    public class ApplicationHelper : PsrBindableBase
    {
        #region Constructor

        /// <summary>
        /// The constructor builds the two fixed context menus, starts loading user-right options
        /// for the model's session and subscribes to application edit events. documentOperations is
        /// checked for null because every selection lookup goes through its active tab. model is
        /// stored without a check, so a null model fails with a NullReferenceException when
        /// SessionId is read for the option list.
        /// </summary>
        public ApplicationHelper(BaseModuleModel model, IDocumentOperations documentOperations)
        {
            // Each semaphore has one slot, so UpdateApplication and UpdatePassword calls on the
            // same side run one after another and their Clear, RemoveAt and Add steps on the
            // shared collections never interleave.
            _updateApplicationSemaphore = new SemaphoreSlim(1, 1);
            _updatePasswordSemaphore = new SemaphoreSlim(1, 1);

            _documentOperations = documentOperations ?? throw new ArgumentNullException(nameof(documentOperations));
            _model = model;

            // These user-right keys are loaded for the session; CanCreateApplication and
            // CanCreatePassword later read options from this list by key.
            _options = new LazyLoadingOptionList(new List<string>() {"UserRightOptionCanAddApplication",
                "UserRightOptionCanAddRdpApplications",
                "UserRightOptionCanAddSshApplications",
                "UserRightOptionCanAddPassword"
            }, _model.SessionId);
            // Loading is started but not awaited, so the constructor returns at once and the
            // option checks in the commands' CanExecute read whatever the list holds at that
            // moment.
            _options.LoadAsync();

            // OnApplicationChanged then updates, in place, password-side gallery entries whose
            // application was edited elsewhere. The null-conditional skips the subscription when
            // the session has no aggregators.
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorApplication>(OnApplicationChanged);

            // UpdatePassword clears this collection before each reload, and
            // CreateExternalLinkApplication finds its entries by the application id stored as
            // CommandParameter.
            ApplicationExternalLinkItems = new(); //Create supported link on fly on LoadViewForPasswordModule

            // The password-side menu starts with five fixed entries at indices 0 to 4; the empty
            // ContextMenuItem at index 2 has no command. UpdatePassword removes everything from
            // index 5 up before appending link entries, so changing the number of fixed entries
            // also requires changing that bound. Reading the command properties here creates their
            // lazily built commands.
            ContextMenuItemsPasswordModule = new ObservableCollection<ContextMenuItem>
            {
                new ContextMenuItem(PasswordListViewResource.SearchApplication, ConnectWithApplicationsCommand,
                    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageSearchMulti)),
                new(PasswordListViewResource.NewSsoApplication, ConnectWithNewApplicationCommand,
                    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageAddCombi)),
                new(),
                new(PasswordListViewResource.StartAllApplications, StartWithAllApplicationsCommand,
                    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageApplicationMulti)),
                new(PasswordListViewResource.ResetApplications, DisconnetApplicationsCommand,
                    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageDeleteCombi))
            };

            // The application-side menu uses the same five-entry layout, and UpdateApplication
            // trims it back to indices 0 to 4 with the same bound.
            ContextMenuItemsApplicationModule = new ObservableCollection<ContextMenuItem>
            {
                new ContextMenuItem(ApplicationsListViewResource.ConnectWithPasswords, ConnectWithPasswordsCommand,
                    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageSearchMulti)),
                new(ApplicationsListViewResource.ConnectWithNewPassword, ConnectWithNewPasswordCommand,
                    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImagePasswordAdd)),
                new(),
                new(ApplicationsListViewResource.StartWithPassword, StartWithPasswordCommand,
                    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageStartWithPassword)),
                new(ApplicationsListViewResource.DisconnectPasswords, DisconnectPasswordsCommand,
                    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageDeleteCombi))
            };
        }
        #endregion

        #region Members
        /// <summary>
        /// Source of the session id and of the link add, link remove and load calls used throughout
        /// the helper.
        /// </summary>
        internal readonly BaseModuleModel _model;
        internal readonly IDocumentOperations _documentOperations;
        private LazyLoadingOptionList _options;

        /// <summary>
        /// One-shot timers for delayed refreshes. Each scheduling call stops the previous timer
        /// first, so an update still pending from an earlier call is cancelled when a new one is
        /// scheduled before it fires.
        /// </summary>
        private System.Timers.Timer _updatePasswordTimer;
        private System.Timers.Timer _updateApplicationTimer;
        /// <summary>
        /// One-slot semaphores that guard UpdatePassword and UpdateApplication. They are awaited
        /// with WaitAsync, so a waiting refresh does not block the UI thread.
        /// </summary>
        private SemaphoreSlim _updatePasswordSemaphore;
        private SemaphoreSlim _updateApplicationSemaphore;
        #endregion Members

        #region Methods
        /// <summary>
        /// Opens a search dialog limited to the entity type of T and passes the chosen items, cast
        /// to T, to searchResult. The entity type is read from a throwaway T built by Activator
        /// through its parameterless constructor, so T must have one. The completion callback both
        /// delivers the result and tears the dialog down, so a null result still closes and
        /// disposes the dialog.
        /// </summary>
        internal static void ShowSearch<T>(Action<List<T>> searchResult, bool multiSelect, string dialogTitle) where T: JalrotorData
        {
            JalrotorEntityObjectType objectType = Activator.CreateInstance<T>().DataType();
            var dialog = new WpfUiWindowDialogService("ShowSearch");

            // The variable is declared before it is assigned so the callback lambda can capture it
            // and dispose the very view model being built; the null check covers a callback raised
            // before the assignment finishes.
            DataSearchViewModel searchViewModel = null;
            searchViewModel = new DataSearchViewModel(new List<JalrotorEntityObjectType>() { objectType },
                datas => {
                    // A null list skips searchResult, but the view model and dialog are still
                    // disposed and closed below.
                    if (datas != null)
                    {
                        // Cast<T> throws InvalidCastException if the search returns an item that
                        // is not a T.
                        searchResult?.Invoke(datas.Cast<T>().ToList());
                    }
                    searchViewModel?.Dispose();
                    dialog.Close();
                    dialog.Dispose();
                }, null, false, multiSelect, true);

            // Applications of the Saml type are left out of every search opened here, so they can
            // never be picked for linking or starting.
            searchViewModel.SetIgnoredApplicationTypes(new JalrotorApplicationType[] { JalrotorApplicationType.MtoApplicationSaml });
            //if allow to search existing only - default param on true
            searchViewModel.Initialize(false, true);

            // Shown with the application UI scale and the dialog options that DataSearchViewModel
            // supplies.
            dialog.Show(dialogTitle, searchViewModel, OptionWpfHelper.ApplicationUiScale, DataSearchViewModel.GetSearchDialogOptions());
        }

        /// <summary>
        /// Returns the passwords the user is working on: the selection of a password list tab, or a
        /// one-element list with the container of an open password edit tab. Returns null with no
        /// active tab, with a tab of another kind, or when the edit tab holds no container.
        /// </summary>
        internal List<JalrotorContainer> GetCurrentContainers()
        {
            var activeTab = _documentOperations.GetActiveTab();
            if (activeTab == null)
            {
                return null;
            }

            if (activeTab.Content is PasswordListViewModel vmp)
            {
                // A null Model or SelectedPasswords makes the whole result null, while an existing
                // but empty selection gives an empty list.
                return vmp.Model?.SelectedPasswords?.Select(p => p.Password).Select(p => p)?.ToList();
            }
            // The is { } pattern null-checks the container and binds it in one step, so the
            // one-element list never holds null.
            return (activeTab.Content as PasswordEditViewModel)?.Model?.Password?.Container is { } container ? new List<JalrotorContainer> { container } : null;
        }

        /// <summary>
        /// Returns the applications the user is working on: the selection of an application list
        /// tab, or a one-element list with the application of an open application edit tab. Returns
        /// null in every other case.
        /// </summary>
        internal List<JalrotorApplication> GetCurrentApplications()
        {
            var activeTab = _documentOperations.GetActiveTab();
            if (activeTab == null)
            {
                return null;
            }

            if (activeTab.Content is ApplicationsListViewModel vm)
            {
                return vm.Model?.SelectedApplications?.Select(x => x.Application)?.ToList();
            }

            // Model.Application is the edit model's binding object; its Application property is
            // the underlying JalrotorApplication returned here.
            return (activeTab.Content as ApplicationEditViewModel)?.Model?.Application?.Application is {} app
                ? new List<JalrotorApplication> { app }
                : null;
        }

        /// <summary>
        /// Application search titled with the SearchApplication text; kept separate so the command
        /// lambdas need no type argument.
        /// </summary>
        internal static void ShowApplicationSearch(Action<List<JalrotorApplication>> searchResult, bool multiSelect)
        {
            ShowSearch(searchResult, multiSelect, PasswordListViewResource.SearchApplication);
        }

        /// <summary>
        /// Application side: the user picks passwords with multi-select, and
        /// LinkSelectedApplicationsToPasswords links them to the applications selected when the
        /// search completes.
        /// </summary>
        internal void ConnectWithPasswords()
        {
            ShowSearch<JalrotorContainer>(LinkSelectedApplicationsToPasswords, true, ApplicationsListViewResource.ConnectWithPasswords);
        }

		/// <summary>
		/// Runs a progress task that links every application to every unprotected password, then
		/// refreshes both panels. Example: 2 applications and 3 passwords, one of them protected,
		/// give 2 × 2 = 4 AddApplicationLink calls. Protected passwords are dropped in a first pass
		/// with no message to the user.
		/// </summary>
		internal Task LinkApplicationsToPasswordTask(List<JalrotorApplication> applications, List<JalrotorContainer> passwords)
		{
			return RunProgressTask(PasswordListViewResource.LinkApplicationsTaskName, PsrAction.Link, PsrActionType.Application,
				task =>
				{
					task.SetProgressInfo(PasswordListViewResource.LinkApplicationsLoadingPasswords);
					List<JalrotorContainer> passwordsToProcess = new List<JalrotorContainer>();
					// First pass keeps the passwords that are not protected for this session.
					task.Foreach(passwords, (pw, pwHandle) =>
					{
						if (!pw.IsProtected(_model.SessionId))
						{
							passwordsToProcess.Add(pw);
						}
					});

					task.SetProgressInfo(PasswordListViewResource.LinkApplicationsTaskName);
					// The inner loop runs through the application's handle, so progress is
					// reported per application and per password within it.
					task.Foreach(applications, (application, appHandle) =>
						{
							appHandle.Foreach(passwordsToProcess, (password, pwHandle) =>
							{
								// Each password and application pair gets its own model call,
								// password id first and application id second.
								_model.AddApplicationLink(password.Id, application.Id);
							});
						});
				},
				new ProgressBehaviour()
				{
					ProgressInfoFormatString = PasswordListViewResource.LinkApplicationsTaskName + ": {0}",
					FinishedAction = async errors =>
					{
						try
						{
							//UpdateApplicatios dont work when data get changed
							if (!TaskManager.AllowNewTasks)
							{
								return;
							}
							// Null-conditionals let a null or empty list pass a null id or
							// application. UpdatePassword with a null id only clears the
							// password-side link entries, and UpdateApplication with null empties
							// the application gallery.
							await UpdatePassword(passwords?.FirstOrDefault()?.Id);
							await UpdateApplication(applications?.FirstOrDefault());
							// Sends RefreshData through IpcSender for the current user name and
							// database name, handed to AsyncHelper.ExecuteFuncAsync instead of
							// being called inline.
							Action action = () => { PsrSsoIpcLib.IpcSender.RefreshData(CurrentSession.User.UserName, CurrentSession.DatabaseName); };
							AsyncHelper.ExecuteFuncAsync(action);
						}
						catch (Exception exc)
						{
							// Errors from the refresh or the IPC call are shown to the user and
							// not rethrown.
							ExceptionNotificationHelper.ShowMessage(exc, true);
						}
					}
				});
		}

		/// <summary>
		/// Update passwords panel on application side when user reload or change data
		/// </summary>
		/// <param name="delayTime"></param>
		public void UpdateApplicationFromActiveViewModelAsync(int delayTime)
		{
            // Stopping the old timer means rapid calls collapse into one refresh after the last
            // delay. A delay of 0 runs the refresh at once on the calling thread instead of
            // through a timer.
            _updateApplicationTimer?.Stop();

            if (delayTime == 0)
			{
                UpdateApplicationFromActiveViewModel(null, null);
                return;
            }            

            // A one-shot timer (AutoReset false) fires once per scheduling. Elapsed is raised on a
            // thread-pool thread, because no SynchronizingObject is set, so the update is handed to
            // the UI thread, which owns the bound collections.
            _updateApplicationTimer = new System.Timers.Timer(delayTime) { AutoReset = false };
            _updateApplicationTimer.Elapsed += (s, e) => PsrBindableBase.RunOnUiThread(() => UpdateApplicationFromActiveViewModel(s, e));
            _updateApplicationTimer.Start();
        }

        /// <summary>
        /// Update Applicatios panel on password side when user reload or change data
        /// </summary>
        /// <param name="delayTime"></param>
		public void UpdatePasswordFromActiveViewModelAsync(int delayTime = 0)
        {
            // delayTime defaults to 0, so a call without arguments refreshes at once; otherwise it
            // works the same way as the application-side method above.
            _updatePasswordTimer?.Stop();            

            if (delayTime == 0)
            {
                UpdatePasswordFromActiveViewModel(null, null);
                return;
            }

            // A one-shot timer; its Elapsed handler hands the update to the UI thread.
            _updatePasswordTimer = new System.Timers.Timer(delayTime) { AutoReset = false };
            _updatePasswordTimer.Elapsed += (s, e) => PsrBindableBase.RunOnUiThread(() => UpdatePasswordFromActiveViewModel(s, e));
            _updatePasswordTimer.Start();
        }

        /// <summary>
        /// Update passwords panel on application side when user reload or change data
        /// </summary>
        private async void UpdateApplicationFromActiveViewModel(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Uses the first application of the active tab. With no tab, no selection or a tab of
            // another kind it returns without touching the panel, so the previous gallery stays as
            // it was.
            var application = GetCurrentApplications()?.FirstOrDefault();
            if (application == null)
            {
                return;
            }
            await UpdateApplication(application);
        }

        /// <summary>
        /// Update Applicatios panel on password side when user reload or change data
        /// </summary>
        private async void UpdatePasswordFromActiveViewModel(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Uses the first password of the active tab and passes on only its id; without a
            // password the panel is left unchanged.
            var container = GetCurrentContainers()?.FirstOrDefault();
            if (container == null)
            {
                return;
            }
            await UpdatePassword(container.Id);
        }

		/// <summary>
		/// Update Applicatios panel on password side when user reload or change data
		/// </summary>
		/// <param name="dataId"></param>
		/// <returns></returns>
		private async Task UpdatePassword(Guid? dataId)
        {
            // When TaskManager allows no new tasks the refresh is skipped before the semaphore is
            // taken, so nothing is cleared either.
            if (!TaskManager.AllowNewTasks)
            {
                return;
            }

            // No timeout: a second caller waits here until the running refresh releases the slot
            // in finally.
            await _updatePasswordSemaphore.WaitAsync();
            
            try
            {
				//clear bevor update
				ApplicationExternalLinkItems?.Clear();

				// Walks backwards down to index 5 so RemoveAt never shifts an entry still to be
				// visited. With 7 items it removes indices 6 and 5 and keeps the five fixed
				// entries 0 to 4; with five or fewer items the loop body does not run.
				var itemCount = ContextMenuItemsPasswordModule.Count;
				for (int ix = itemCount -1; ix > 4; ix--)
				{
					ContextMenuItemsPasswordModule.RemoveAt(ix);
				}

				// Rebuilds gallery, menu and external link entries for dataId; a null id leaves
				// only the fixed menu entries and the OpenUrl gallery item.
				await LoadViewForPasswordModule(dataId);
				// Computed after the reload so commands that read IsOnePasswordSelected see the
				// state of the current tab.
				IsOnePasswordSelected = CheckIsOnePasswordSelected();
				
            }
            finally
            {
                // Released in finally so an exception during the reload cannot leave later
                // refreshes waiting forever.
                _updatePasswordSemaphore.Release();
            }
                             
        }

		/// <summary>
		/// Update passwords panel on application side when user reload or change data
		/// </summary>
		/// <param name="application"></param>
		/// <returns></returns>
		private async Task UpdateApplication(JalrotorApplication application)
		{
			// As in UpdatePassword, a disallowed task state skips the refresh before any
			// collection is touched.
			if (!TaskManager.AllowNewTasks)
			{
				return;
			}

            await _updateApplicationSemaphore.WaitAsync();
            try
            {
				//clear bevor update
				var itemCount = ContextMenuItemsApplicationModule.Count;
				// Same backward trim as in UpdatePassword. ApplicationExternalLinkItems is left
				// alone here because only the password side fills it.
				for (int ix = itemCount - 1; ix > 4; ix--)
				{
					ContextMenuItemsApplicationModule.RemoveAt(ix);
				}

				await LoadViewForApplicationModule(application);
				// Derived from the active tab after the reload, for the commands that read
				// IsOneApplicationSelected.
				IsOneApplicationSelected = CheckIsOneApplicationSelected();
			}
            finally
            {
                // Released in finally so a failed reload does not leave later refreshes waiting.
                _updateApplicationSemaphore.Release();
            }
			
		}

		/// <summary>
		/// loading applications for selected passwords on password side
		/// </summary>
		/// <param name="dataId"></param>
		/// <returns></returns>
		private async Task<List<JalrotorApplication>> GetApplicationsForContainer(Guid dataId)
        {
            // One active data-binding filter limits the query to applications that have a
            // ChildBinding to the password with dataId. Unlike the container query below, no First
            // value is set.
            var filter = new ListFilter
            {
                SaveFilter = false,

                FilterGroups = new List<ListFilterGroup>()
                {
                    new ListFilterGroupDataBinding()
                    {
                        BindingFilters = new List<ListFilterObjectDataBinding>()
                        {
                            new ListFilterObjectDataBinding()
                            {
                                FilterActive = true,
                                ObjektType = JalrotorEntityObjectType.EntityObjectTypeApplication,
                                BindingsType = ListFilterObjectBindingType.ChildBinding,
                                ObjectId = dataId
                            }
                        }
                    }
                }
            };

            // Load all applications linked with selected password
            var result = await _model.LoadAsync(() => _model.GetApplicatios(filter));

            // Get all supported Applications
            return result.OrderBy(x => x.Name).ToList();
        }

        /// <summary>
        /// loading passwords for selected applications on application side
        /// </summary>
        /// <param name="dataId"></param>
        /// <returns></returns>
        private async Task<List<JalrotorContainer>> GetContainersForApplication(Guid dataId)
        {
            // Same filter shape as for applications, but it selects passwords with a ParentBinding
            // to the application with dataId and passes First = 100 with the filter.
            var filter = new ContainerListFilter
            {
                SaveFilter = false,
                First = 100,

                FilterGroups = new List<ListFilterGroup>()
                {
                    new ListFilterGroupDataBinding()
                    {
                        BindingFilters = new List<ListFilterObjectDataBinding>()
                        {
                            new ListFilterObjectDataBinding()
                            {
                                FilterActive = true,
                                ObjektType = JalrotorEntityObjectType.EntityObjectTypePassword,
                                BindingsType = ListFilterObjectBindingType.ParentBinding,
                                ObjectId = dataId
                            }
                        }
                    }
                }
            };

            // Load all container linked with selected application
            var result = await _model.LoadAsync(() =>
            {
                // Here the sort by DataName runs inside the LoadAsync delegate; DataName is used
                // because containers from older data can lack a container name, as noted in
                // DisconnectPasswords.
                return _model.GetContainers(JalrotorContainerType.ContainerPassword, filter)
                    .OrderBy(x => x.DataName()).ToList();
            });

            return result;
        }

        /// <summary>
        /// Update menu with passwords allocated to selected application
        /// </summary>
        /// <param name="application"></param>
		private async Task LoadViewForApplicationModule(JalrotorApplication application)
        {
			// The outer try traces any failure as a client error and swallows it, so
			// UpdateApplication continues normally and then releases its semaphore.
			try
            {

                // The whole application gallery is rebuilt on every call; unlike the password
                // gallery it has no permanent entry.
                StartGalleryApplicationModule.Clear();

                if (application != null)
                {
                    List<JalrotorContainer> items = null;
                    try
                    {
                        if (application.ApplicationType != JalrotorApplicationType.MtoApplicationSaml) //connot connect 2 password with one application
                        {
                            // For Saml applications items stays null, so they end at the connect
                            // entry below without a server query.
                            items = await GetContainersForApplication(application.Id);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Load errors are traced in the Wcf category and handled like an
                        // application with no links, so the user sees the connect entry instead of
                        // an error.
                        PsrTrace.ReportMessage(null, "Exception on LoadViewForApplicationModule", ex, PsrTraceCategories.Wcf, EscalationLevels.ErrorMessage);
                    }

                    if (items == null || items.Count == 0)
                    {
						// With no links the gallery holds one ConnectWithPasswords entry and the
						// context menu keeps only its five fixed entries.
						StartGalleryApplicationModule.Add(RibbonHelper.CreateGalleryItem(ApplicationsListViewResource.ConnectWithPasswords,
														    ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageSearchMulti), ConnectWithPasswordsCommand, ""));

						return;
                    }

					// An empty entry comes before the linked passwords; it lies above index 4, so
					// UpdateApplication removes it together with them.
					ContextMenuItemsApplicationModule.Add(new ContextMenuItem());

                    foreach (var item in items)
                    {
						// Each linked password appears twice, as a gallery item and as a context
						// menu item, both bound to QuickStartGalleryCommandApplicationModule with
						// the container id as a string. QuickStartGaleryExecuteApplicationModule
						// looks up the gallery entry by that value.
						var gallery = RibbonHelper.CreateGalleryItem(item.DataName(),
							ImageResourceHelper.GetImageSource(item.GetImageName()),
							QuickStartGalleryCommandApplicationModule, Convert.ToString(item.Id));
						// HighlightElement marks link entries; HasPasswordLinks and
						// DisconnectPasswords select entries by this flag.
						gallery.HighlightElement = true;
						// Item keeps the container so that starting and disconnecting can read it
						// back from the gallery entry.
						gallery.Item = item;

						StartGalleryApplicationModule.Add(gallery);

						ContextMenuItemsApplicationModule.Add(new ContextMenuItem(item.DataName(), QuickStartGalleryCommandApplicationModule,
							ImageResourceHelper.GetImageSource(item.GetImageName()))
						{ CommandParameter = Convert.ToString(item.Id)});
				}
            }
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "LoadViewForApplicationModule->", e, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
            }
        }

		/// <summary>
		/// Update menu with applications allocated to selected password
		/// </summary>
		/// <param name="containerId"></param>
		public async Task LoadViewForPasswordModule(Guid? containerId)
        {
            try
            {
                // Created only while the gallery is empty; the removal below drops only
                // highlighted entries, the ones added per linked application.
                if (StartGalleryPasswordModule.Count == 0)
                {
                    StartGalleryPasswordModule.Add(RibbonHelper.CreateGalleryItem(GalleryActionsEditViewResource.OpenUrl,
                        ImageResourceHelper.GetImageSource(ImageResourceHelper.ImageWebMulti), QuickStartGalleryCommandPasswordModule, "OpenUrl"));
                }


                // ToList takes a snapshot first, so removing from the collection during the loop
                // does not disturb the enumeration.
                foreach (var startItem in StartGalleryPasswordModule.Where(s => s.HighlightElement).ToList())
                {
                    StartGalleryPasswordModule.Remove(startItem);
                }

                // With a null id only the cleanup above happens, and ApplicationsExisting keeps
                // its earlier value.
                if (containerId != null)
                {

					List<JalrotorApplication> items = null;
                    try
                    {
                        items = await GetApplicationsForContainer(containerId.Value);
                    }
                    catch (Exception ex)
                    {
                        // Load errors are traced in the Wcf category and handled like a password
                        // with no linked applications.
                        PsrTrace.ReportMessage(null, "Exception on LoadViewForPasswordModule", ex, PsrTraceCategories.Wcf, EscalationLevels.ErrorMessage);
                    }

                    // Returns before the empty entry and before ApplicationsExisting is assigned,
                    // so the flag is written only when at least one application was found.
                    if (items == null || items.Count == 0)
                    {
                        return;
                    }

					// An empty entry comes before the linked applications; it sits above index 4,
					// so UpdatePassword removes it with them.
					ContextMenuItemsPasswordModule.Add(new ContextMenuItem());

                    foreach (var item in items)
                    {
                        // Gallery entry for a linked application, marked as a link and carrying
                        // the application for the start and unlink code.
                        var gallery = RibbonHelper.CreateGalleryItem(item.DataName(),
							ImageResourceHelper.GetImageSource(item.GetImageName()),
						    QuickStartGalleryCommandPasswordModule, Convert.ToString(item.Id));
                        gallery.HighlightElement = true;
                        gallery.Item = item;

                        StartGalleryPasswordModule.Add(gallery);

						// Context menu twin of the gallery entry, with the same command and
						// application id.
						ContextMenuItemsPasswordModule.Add(new ContextMenuItem(item.DataName(),QuickStartGalleryCommandPasswordModule,
							ImageResourceHelper.GetImageSource(item.GetImageName()))
								{ CommandParameter = Convert.ToString(item.Id)});



						// A third entry per application goes into ApplicationExternalLinkItems.
						// CommandParameter holds the id that CreateExternalLinkApplication looks
						// it up by, and Tag holds the ApplicationType it maps to a link type.
						ApplicationExternalLinkItems.Add(new ContextMenuItem(item.DataName(), CreateExternalLinkApplicationCommand,
							ImageResourceHelper.GetImageSource(item.GetImageName()))
						{ CommandParameter = Convert.ToString(item.Id), Tag = item.ApplicationType });

					}

					ApplicationsExisting = items.Count > 0;
				}
			}
            catch (Exception e)
            {
                // Any other failure is traced as a client error and swallowed.
                PsrTrace.ReportMessage(null, "LoadViewForPasswordModule->", e, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
            }

		}

        /// <summary>
        /// Start application for password by click on ribbon
        /// </summary>
        /// <param name="obj"></param>
        private void QuickStartGaleryExecutePasswordModule(object obj)
        {
            // Non-string or empty parameters are ignored. StartApp opens the application search to
            // link applications, and OpenUrl opens the password's URL; every other value is taken
            // as an application id and looked up in the gallery.
            if (!(obj is string param) || string.IsNullOrEmpty(param)) return;

            switch (param)
            {
                case "StartApp":
                    ShowApplicationSearch(LinkSelectedPasswordsToApplications, true);
                    return;
                case "OpenUrl":
                    OpenUrl();
                    return;
            }

            try
            {

                // The match works because each linked application's gallery entry was created with
                // its id string in LoadViewForPasswordModule.
                var startItem = StartGalleryPasswordModule.FirstOrDefault(i => i.Parameter == param);
                if (startItem == null)
                {
                    return;
                }

                var password = GetCurrentContainers()?.FirstOrDefault();
                if (password == null)
                {
                    return;
                }

                // Starts the application from the gallery entry, filled from the first selected
                // password.
                PasswordApplicationHelper.StartApplication(startItem.Item as JalrotorApplication, password, _documentOperations, _model.SessionId);
            }
            catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc, true);
            }
        }

        /// <summary>
        /// Start Application from Popup menu
        /// </summary>
        /// <param name="obj"></param>
        private void QuickStartGaleryExecuteApplicationModule(object obj)
        {
            // No keyword dispatch here: every nonempty parameter is treated as a container id and
            // looked up in the application gallery.
            if (!(obj is string param) || string.IsNullOrEmpty(param)) return;

            try
            {
                // The application comes from the active tab and the password from the gallery
                // entry's Item.
                var selectedItem = GetCurrentApplications()?.FirstOrDefault();
				if (selectedItem == null)
				{
					return;
				}

				var startItem = StartGalleryApplicationModule.FirstOrDefault(i => i.Parameter == param);
                if (startItem == null)
                {
                    return;
                }

				PasswordApplicationHelper.StartApplication(selectedItem, startItem.Item as JalrotorContainer, _documentOperations, _model.SessionId);

            }
            catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc, true);
            }
        }

        /// <summary>
        /// Check if Applications can be linked to selected password
        /// </summary>
        /// <returns></returns>
        private bool CanLinkApplications()
        {
            // In a password list any selection counts, so several passwords can be linked at once.
            // In an edit tab the password must already be saved, shown by IsNewPassword not being
            // true and a non-empty id.
            var activeTab = _documentOperations.GetActiveTab();
            if (activeTab == null)
            {
                return false;
            }

            if (activeTab.Content is PasswordListViewModel vm)
            {
                return vm.Model?.PasswordsSelected() == true;
            }

            // Each null-conditional step that finds null makes the whole expression false.
            return (activeTab.Content as PasswordEditViewModel) is { } model &&
                model.Model?.IsNewPassword != true &&
                model.Model?.Password?.Container is { } container &&
                container.Id != Guid.Empty;
        }

        /// <summary>
        /// Check if passwords can be linked to selected application
        /// </summary>
        /// <returns></returns>
        private bool CanLinkPasswords()
        {
            // In an application list tab the result depends on whether the list holds any
            // applications. In an edit tab the application must be saved, have a non-empty id and
            // not be of the Saml type.
            var activeTab = _documentOperations.GetActiveTab();
            if (activeTab == null)
            {
                return false;
            }

            if (activeTab.Content is ApplicationsListViewModel vm)
            {
                return vm.Model?.Applications?.Any() == true;
            }

            return (activeTab.Content as ApplicationEditViewModel) is { } model &&
                model.Model?.IsNewApplication != true &&
                model.Model?.Application?.Application is { } application &&
                application.Id != Guid.Empty &&
                application.ApplicationType != JalrotorApplicationType.MtoApplicationSaml; //Can not connect 2 containers with one SAML application
        }

        /// <summary>
        /// Link Applications to selected password
        /// </summary>
        /// <param name="applications"></param>
        private async void LinkSelectedPasswordsToApplications(List<JalrotorApplication> applications)
        {
            // Callback of the application search on the password side. The chosen applications are
            // linked to the passwords selected when the search completes, not when it was opened.
            try
            {
                var passwords = GetCurrentContainers();
                // A null selection or an empty search result links nothing.
                if (passwords == null || applications == null || applications.Count == 0)
                {
                    return;
                }

                await LinkApplicationsToPasswordTask(applications, passwords);
            }
            catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc, true);
            }
        }

        /// <summary>
        /// Trys to open URL for selected password
        /// </summary>
        private void OpenUrl()
        {
            // Only the first selected password and its first URL item are used.
            var password = GetCurrentContainers()?.FirstOrDefault();
            // UrlItem could be with null value for old owners
            var url = password?.Items?.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUrl)?.GetValueAsString();
            if (string.IsNullOrWhiteSpace(url))
                return;

            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute) && !url.ToLower().Contains("http"))
                url = "http://" + url;
            try
            {
                // The password is passed along with the URL and the session id.
                WebBrowserHelper.OpenUrlInWebBrowser(url, _model.SessionId, password);
            }
            catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc, true);
            }
        }
		#endregion Methods

		#region Properties

		/// <summary>
		/// True only for an application edit tab on an unsaved application; list tabs and no tab
		/// give false.
		/// </summary>
		private bool CheckIsNewApplication()
        {
            return (_documentOperations.GetActiveTab()?.Content as ApplicationEditViewModel)?.Model?.IsNewApplication == true;
        }

        private bool IsSelectedApplicationSaml()
        {
            // In an edit tab this checks that one application. In a list tab it is true if any
            // selected application is Saml, so one Saml item in a mixed selection disables every
            // command that uses this check.
            var documents = _documentOperations.GetActiveTab();
			var editWM = documents?.Content as ApplicationEditViewModel;
            var applicationsListWM = documents?.Content as ApplicationsListViewModel;

			if (editWM != null)
            {
                return editWM.Model?.Application?.ApplicationType == JalrotorApplicationType.MtoApplicationSaml;
            }
            if (applicationsListWM != null)
			{
				return applicationsListWM.Model.SelectedApplications.Any(a => a.Application.ApplicationType == JalrotorApplicationType.MtoApplicationSaml);
			}

			return false;
        }

        private bool CheckIsNewPassword()
        {
            // True only for a password edit tab on an unsaved password.
            return (_documentOperations.GetActiveTab()?.Content as PasswordEditViewModel)?.Model?.IsNewPassword == true;
        }

		/// <summary>
		/// Check if only one password on password side or one password in detail view is selected
		/// </summary>
		/// <returns></returns>
		private bool CheckIsOnePasswordSelected()
        {
            // An edit tab always counts as one password, saved or new; the commands pair this with
            // CheckIsNewPassword where it matters.
            var activeTab = _documentOperations.GetActiveTab();
            if (activeTab == null)
            {
                return false;
            }

            if (activeTab.Content is PasswordListViewModel vm)
            {
                return vm.Model.IsOnePasswordSelected();
            }
			if (activeTab.Content is PasswordEditViewModel detailView)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Check if one application is selected on application side
		/// </summary>
		/// <returns></returns>
		private bool CheckIsOneApplicationSelected()
		{
            // True for exactly one application in a list selection, or for an edit tab that holds
            // an application; a null list from GetCurrentApplications compares unequal to 1.
            return GetCurrentApplications()?.Count == 1;
		}

		/// <summary>
		/// Create application and connect it to password on Ribbon
		/// </summary>
		/// <param name="applicationType"></param>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		private void NewApplication(JalrotorApplicationType applicationType)
        {
            try
			{
                // The new application is created for the first selected password only.
                var selectedPassword = GetCurrentContainers()?.FirstOrDefault();
				if (selectedPassword == null)
				{
					return;
				}

                // A password with protected items gets no new application; a warning is shown and
                // nothing opens.
                if (_model.ProtectedItemExisting(selectedPassword))
                {
                    JalrotorMessageBoxHelper.ShowDialog(PasswordListViewResource.ApplicationErrorProtectedItems,
                        PasswordListViewResource.PasswordProtect,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The caption becomes both title arguments of AddDocument below; the Web case
                // leaves it null.
                string caption = null;
                switch (applicationType)
                {
                    case JalrotorApplicationType.MtoApplicationSso:
                        caption = PasswordListViewResource.NewSsoApplication;
                        break;
                    case JalrotorApplicationType.MtoApplicationRdp:
                        caption = PasswordListViewResource.NewRdpApplication;
                        break;
                    case JalrotorApplicationType.MtoApplicationSsh:
                        caption = PasswordListViewResource.NewSshApplication;
                        break;
                    case JalrotorApplicationType.MtoApplicationWeb:
                        break;
					case JalrotorApplicationType.MtoApplicationSaml:
						caption = PasswordListViewResource.NewSamlApplication;
						break;
					default:
                        // The exception is caught by this method's own catch and shown to the
                        // user.
                        throw new ArgumentOutOfRangeException(nameof(applicationType), applicationType, null);
                }

                // The callback given to the view model refreshes the password-side panel for this
                // password on the UI thread; errors in that refresh are shown to the user.
                var vm = new ApplicationEditViewModel(selectedPassword.Id, applicationType, _documentOperations,
                    () => { PsrBindableBase.RunOnUiThread(async () =>
                    {
						try
						{
							await UpdatePassword(selectedPassword.Id);
						}
                        catch (Exception ex)
                        {
                            ExceptionNotificationHelper.ShowMessage(ex, true);
                        }
                    }); });

                // A view model that failed during construction is disposed and never added as a
                // document.
                if (vm.ExceptionOnCreation)
                {
                    vm.Dispose();
                    return;
                }

                _documentOperations.AddDocument(caption, caption, vm);
            }
            catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc, true);
            }
        }

        /// <summary>
        /// Start all connected applications in menu
        /// </summary>
        private void StartAllApplications()
        {
            // Starts every gallery entry whose Item is an application and skips the others. Each
            // start has its own try, so one failing application does not stop the rest.
            foreach (var item in StartGalleryPasswordModule)
            {
                try
                {
                    if (!(item.Item is JalrotorApplication application))
                    {
                        continue;
                    }

                    var password = GetCurrentContainers()?.FirstOrDefault();
                    if (password == null)
                    {
                        return;
                    }
                    PasswordApplicationHelper.StartApplication(application, password, _documentOperations, _model.SessionId);

                }
                catch (Exception exc)
                {
                    ExceptionNotificationHelper.ShowMessage(exc, true);
                }
            }
        }

        /// <summary>
        /// Remove selected applications from selected password
        /// </summary>
        private void UnlinkApplications()
        {
            // The dialog offers every highlighted gallery entry, that is every application linked
            // to the first selected password; only the ids the user confirms are unlinked.
            var password = GetCurrentContainers()?.FirstOrDefault();
            if (password == null)
            {
                return;
            }

            var applicationsSelected = StartGalleryPasswordModule.Where(s => s.HighlightElement).ToList().Select(application => application.Item as JalrotorApplication).ToList();

            var items = new List<MultiSelectDeleteDataBinding>();
            foreach (var application in applicationsSelected)
            {
                items.Add(new MultiSelectDeleteDataBinding(application.Id, application.Name));
            }

            // The title is formatted with the password's DataName.
            MultiSelectDeleteViewModel.ShowItemsDelete(string.Format(PasswordListViewResource.ApplicationLinksDeleteTitle, password.DataName()),
                items,
                async itemIds =>
                {
                    try
                    {
                        // A null or empty id list means nothing was chosen, so no links are
                        // removed and no refresh runs.
                        if (itemIds == null || itemIds.Count <= 0)
                        {
                            return;
                        }

                        // RemoveApplicationLinks is run through LoadAsync with object as the type
                        // argument because it has no result, so the lambda returns null.
                        await _model.LoadAsync<object>(() =>
                        {
                            _model.RemoveApplicationLinks(password.Id, itemIds);

                            return null;
                        });
                        // The refresh afterwards drops the unlinked applications from the gallery,
                        // the menu and the external link items.
                        await UpdatePassword(password.Id);
                    }
                    catch (Exception exc)
                    {
                        ExceptionNotificationHelper.ShowMessage(exc, true);
                    }
                }, null);
        }

		/// <summary>
		/// Remove selected passwords from selected application
		/// </summary>
		private void DisconnectPasswords()
		{
            // Application-side counterpart of UnlinkApplications: it offers the highlighted
            // passwords of the first selected application.
            var application = GetCurrentApplications()?.FirstOrDefault();
            if (application == null)
            {
                return;
            }

            var passwordsSelected = StartGalleryApplicationModule.Where(x => x.HighlightElement).Select(x => x.Item as JalrotorContainer).ToList();
			var items = new List<MultiSelectDeleteDataBinding>();
			foreach (var password in passwordsSelected)
			{
				// JalrotorContainer items could not be displayed as Name or as ContainerName because old system data have containers without value of container name
				items.Add(new MultiSelectDeleteDataBinding(password.Id, password.DataName()));
			}

			MultiSelectDeleteViewModel.ShowItemsDelete(string.Format(ApplicationsListViewResource.PasswordLinksDisconnectTitle, application.DataName()),
				items,
				async passwordIds =>
				{
					try
					{
						if (passwordIds == null || passwordIds.Count <= 0)
						{
							return;
						}

						await _model.LoadAsync<object>(() =>
						{
							// The argument shape is the reverse of UnlinkApplications: many
							// password ids and a one-element list with the application id.
							_model.RemoveApplicationLinks(passwordIds, new List<Guid>(){ application.Id });

							return null;
						});
						// Refreshes the application-side panel so the disconnected passwords
						// disappear.
						await UpdateApplication(application);
					}
					catch (Exception exc)
					{
						ExceptionNotificationHelper.ShowMessage(exc, true);
					}
				}, null);
		}

		/// <summary>
		/// Shows dialog with application list to start application with selected password
		/// </summary>
		private void StartApplications()
        {
            try
            {
                // Multi-select application search; the chosen applications are started with the
                // first selected password.
                ShowSearch<JalrotorApplication>(StartApplicationsWithSelectedPassword, true, PasswordListViewResource.StartApplication);
			}
            catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc, true);
            }
        }       

		/// <summary>
		/// Start application and fill it with data from password
		/// One suitable and fillable application needs to be selected
		/// </summary>
		/// <param name="containers">Password list</param>
		/// <param name="applications">Application list</param>
		private void StartApplicationsWithPasswords(List<JalrotorContainer> containers, List<JalrotorApplication> applications)
		{
			try
			{
				//health check with Error window
				CurrentSession.HealthStatusService.CheckServerStatus();

				if (applications == null || applications.Count == 0)
				{
					//ignore by start - start empty is not available (connect with password doesnt work in that case)
					return;
				}

				if (containers == null || containers.Count == 0)
				{
					//ignore by start - start empty is not available (connect with application doesnt work)
					return;
				}


				// Each container is checked for protected items before its applications start. The
				// first protected container shows a warning and ends the whole loop, so containers
				// after it are not started while those before it already were.
				foreach (var container in containers)
                {
					if (_model.ProtectedItemExisting(container))
					{
						JalrotorMessageBoxHelper.ShowDialog(PasswordListViewResource.ApplicationErrorProtectedItems,
							PasswordListViewResource.PasswordProtectionTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
						return;
					}

					// Each start has its own catch so one failing application does not stop the
					// rest. Example: 2 passwords and 3 applications give up to 6 StartApplication
					// calls.
					foreach (var application in applications)
					{
						try
						{
							PasswordApplicationHelper.StartApplication(application, container, _documentOperations, _model.SessionId);

						}
						catch (Exception exc)
						{
							ExceptionNotificationHelper.ShowMessage(exc, true);
						}
					}
				}
            }
			catch (Exception exc)
			{
				ExceptionNotificationHelper.ShowMessage(exc, true);
			}
		}

        #region DistinctmModels

        /// <summary>
        /// Start application with selected password on password side
        /// </summary>
        /// <param name="applications"></param>
        private void StartApplicationsWithSelectedPassword(List<JalrotorApplication> applications)
        {
            // Wraps the first selected password in a list so it shares the loop with the
            // multi-password path.
            var password = GetCurrentContainers()?.FirstOrDefault();
            StartApplicationsWithPasswords(new List<JalrotorContainer>() { password }, applications);
        }

		/// <summary>
		/// Start selected application with selected password on application side
		/// </summary>
		/// <param name="password"></param>
		private void StartSelectedApplicationWithPassword(JalrotorContainer password)
		{
            // Pairs the password chosen in the search with the first application of the active
            // tab.
            var application = GetCurrentApplications()?.FirstOrDefault();
			StartApplicationsWithPasswords(new List<JalrotorContainer>() { password }, new List<JalrotorApplication>() { application });
		}

		/// <summary>
		/// Creates external link for application with password
		/// </summary>
		/// <param name="applicationId"></param>
		private void CreateExternalLinkApplication(string applicationId)
		{
			// applicationId is the string form of the application's Guid, as stored in
			// CommandParameter; new Guid below throws FormatException for any other string.
			if (string.IsNullOrWhiteSpace(applicationId))
			{
				return;
			}

            // Reads the application type from the Tag of the matching external link entry; an id
            // with no entry yields no value and ends here.
            var app = ApplicationExternalLinkItems.FirstOrDefault(a => (string)a.CommandParameter == applicationId)?.Tag as JalrotorApplicationType?;
            if (!app.HasValue)
            {
                return;
            }

			var password = GetCurrentContainers()?.FirstOrDefault();
			if (password == null)
			{
				return;
			}

            ExternalLinkTypes? appType = null;
			// Only the Rdp, Ssh and Sso types set a link type here.
			switch (app.Value)
			{
				case JalrotorApplicationType.MtoApplicationRdp:
					appType = ExternalLinkTypes.Rdp;
					break;
				case JalrotorApplicationType.MtoApplicationSsh:
					appType = ExternalLinkTypes.Ssh;
					break;
				case JalrotorApplicationType.MtoApplicationSso:
					appType = ExternalLinkTypes.Sso;
					break;
				default:
					break;
			}
			Guid appId = new Guid(applicationId);
			Guid pswId = password.Id;
			ExternalLinkTypes? openType = ExternalLinkTypes.Password;

			// CreateExternalLink gets the application's link type and id together with the
			// Password open type and the password's id.
			string link = ExternalLinkHelper.CreateExternalLink(appType.GetValueOrDefault(), appId, openType, pswId);
			// An empty or blank link shows no dialog.
			if (string.IsNullOrWhiteSpace(link))
			{
				return;
			}

			// The dialog title is the Header of the same external link entry, which holds the
			// application's DataName.
			ExternalLinkCreationViewModel.ShowLinkSelectionDialog(ApplicationExternalLinkItems.FirstOrDefault((a) => (string)a.CommandParameter == applicationId)?.Header, link);

		}

        #endregion


        #endregion Distinct

        #region Ribbon

        #region DependentProperties

        /// <summary>
        /// Check if option is enabled to create specified application type
        /// </summary>
        /// <param name="applicationType">Specified application type</param>
        /// <returns>True if creation of specified application type can be allowed</returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        private bool CanCreateApplication(JalrotorApplicationType applicationType)
        {
            string optionKey = null;
            // Maps each application type to the user-right key it needs; any other type throws
            // ArgumentOutOfRangeException.
            switch (applicationType)
            {
                case JalrotorApplicationType.MtoApplicationSso:
                    optionKey = "UserRightOptionCanAddApplication";
                    break;
                case JalrotorApplicationType.MtoApplicationRdp:
                    optionKey = "UserRightOptionCanAddRdpApplications";
                    break;
                case JalrotorApplicationType.MtoApplicationSsh:
                    optionKey = "UserRightOptionCanAddSshApplications";
                    break;
                case JalrotorApplicationType.MtoApplicationWeb:
                    optionKey = "UserRightCanShareWebApps";
                    break;
                case JalrotorApplicationType.MtoApplicationSaml:
                    optionKey = "UserRightOptionCanAddSamlApplications";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(applicationType), applicationType, null);
            }
            // Creation is allowed only with a nonempty key whose option is true.
            return !string.IsNullOrEmpty(optionKey) && _options.GetBoolOption(optionKey);
        }

        /// <summary>
        /// Check if option is enabled to create password
        /// </summary>
        /// <returns>True if option is enabled</returns>
        private bool CanCreatePassword() 
        {
            // Same option list as the application rights, loaded in the constructor.
            return _options.GetBoolOption("UserRightOptionCanAddPassword");
        }
        #endregion DependentProperties

        /// <summary>
        /// Check if application is linked with password Ribbon/Menu properties
        /// </summary>
        /// <returns></returns>
        public bool HasApplicationLinks()
        {
            // In the password gallery only link entries are highlighted, so any highlighted entry
            // means the current password has linked applications.
            return StartGalleryPasswordModule.FirstOrDefault(i => i.HighlightElement) != null;
        }

        /// <summary>
        /// Check if password is linked with application Ribbon/Menu properties
        /// </summary>
        /// <returns></returns>
        public bool HasPasswordLinks()
        {
            // In the application gallery only link entries are highlighted, so any highlighted
            // entry means the current application has linked passwords.
            return StartGalleryApplicationModule.FirstOrDefault(i => i.HighlightElement) != null;
        }

		/// <summary>
		/// Update gallery of passwords and start commands to apdated application
		/// </summary>
		/// <param name="application"></param>
		private void OnApplicationChanged(JalrotorApplication application)
		{
			// Only password-side gallery entries with this application's id get the new object and
			// caption. Context menu and external link entries keep their old text until the next
			// reload.
			if (application == null)
			{
				return;
			}

			foreach (var startItem in StartGalleryPasswordModule.Where(g => g.Item is JalrotorApplication).Where(startItem => ((JalrotorApplication)startItem.Item).Id == application.Id))
			{
				startItem.Item = application;
				startItem.Caption = application.Name;
			}
		}

        #region BarItem

        #region Properties

        /// <summary>
        /// Password-side gallery: the OpenUrl entry plus one highlighted entry per linked
        /// application.
        /// </summary>
        public AddRangeObservableCollection<BarItemBinding> StartGalleryPasswordModule { get; } = new AddRangeObservableCollection<BarItemBinding>();
        /// <summary>
        /// Application-side gallery: either one ConnectWithPasswords entry or one highlighted entry
        /// per linked password.
        /// </summary>
        public AddRangeObservableCollection<BarItemBinding> StartGalleryApplicationModule { get; } = new AddRangeObservableCollection<BarItemBinding>();
        public ObservableCollection<ContextMenuItem> ApplicationExternalLinkItems { get; }

        /// <summary>
        /// Settable, but UpdatePassword trims whatever instance it finds here, so a replacement
        /// must start with the same five fixed entries.
        /// </summary>
        public ObservableCollection<ContextMenuItem> ContextMenuItemsPasswordModule { get; set; }

        /// <summary>
        /// Same rule as the password-side menu: UpdateApplication keeps indices 0 to 4 of whatever
        /// instance it finds here.
        /// </summary>
        public ObservableCollection<ContextMenuItem> ContextMenuItemsApplicationModule { get; set; }

        /// <summary>
        /// Flag if any application is linked with selected password
        /// </summary>
        public bool ApplicationsExisting
        {
            get => _applicationsExisting;
            // Set in LoadViewForPasswordModule only when at least one linked application was
            // loaded.
            set => SetProperty(ref _applicationsExisting, value);
        }
        /// <summary>
        /// Flag if one and only one password is selected on password side or one password detail view is currently open
        /// </summary>
        public bool IsOnePasswordSelected
        {
            get => _isOnePasswordSelected;
            set => SetProperty(ref _isOnePasswordSelected, value);
        }

		/// <summary>
		/// Flag if one and only one application is selected on application side
		/// </summary>
		public bool IsOneApplicationSelected
        {
            get => _isOneApplicationSelected;
            set => SetProperty(ref _isOneApplicationSelected, value);
        }

        #endregion Rcommon Ribbon/Menu BarItem

        #region StartGalleryPasswordModule/ContextMenuItemsPasswordModule

        private bool _applicationsExisting;

        private bool _isOnePasswordSelected;

        private bool _isOneApplicationSelected;

        #endregion RStartGalleryPasswordModule/ContextMenuItemsPasswordModule

        #region Commands

        #region StartGalleryPasswordModule

        private PsrDelegateCommand<object> _quickStartGalleryCommandPasswordModule;
        /// <summary>
        /// Created on first read and reused, so the constructor's menus and the link entries added
        /// later share one command instance.
        /// </summary>
        public PsrDelegateCommand<object> QuickStartGalleryCommandPasswordModule =>
            _quickStartGalleryCommandPasswordModule ?? (_quickStartGalleryCommandPasswordModule = new PsrDelegateCommand<object>(QuickStartGaleryExecutePasswordModule, 
            CanExecuteQuickStartGalleryPasswordModule));

        #endregion StartGalleryPasswordModule

        #region StartGalleryApplicationModule

        private PsrDelegateCommand<object> _quickStartGalleryCommandApplicationModule;
        public PsrDelegateCommand<object> QuickStartGalleryCommandApplicationModule =>
            _quickStartGalleryCommandApplicationModule ?? (_quickStartGalleryCommandApplicationModule = new PsrDelegateCommand<object>(QuickStartGaleryExecuteApplicationModule, 
            CanExecuteQuickStartGalleryApplicationModule));


        private bool CanExecuteQuickStartGalleryPasswordModule(object obj)
        {
            // A non-string parameter becomes null and disables the command.
            var param = obj as string;
            if (string.IsNullOrEmpty(param)) return false;

            // Only StartApp depends on the selection; OpenUrl and application ids stay enabled,
            // and their checks happen when they run.
            return param switch
            {
                "StartApp" => CanLinkApplications(),
                _ => true
            };
        }

        private bool CanExecuteQuickStartGalleryApplicationModule(object obj)
        {
            var param = obj as string;
            // Every nonempty string is enabled; the gallery lookup on execution decides whether
            // anything starts.
            if (string.IsNullOrEmpty(param)) return false;

            return true;
        }

        #endregion StartGalleryApplicationModule

        #region ContextMenuItemsPasswordModule

        private PsrDelegateCommand _disconnectApplicationsCommand;
        /// <summary>
        /// Requires highlighted application entries and no unsaved password in the active tab.
        /// </summary>
        public PsrDelegateCommand DisconnetApplicationsCommand =>
            _disconnectApplicationsCommand ?? (_disconnectApplicationsCommand = new PsrDelegateCommand(UnlinkApplications,
            () => HasApplicationLinks() && !CheckIsNewPassword()));

        private PsrDelegateCommand _startAllApplicationsCommand;
        /// <summary>
        /// Same condition as unlinking: links must exist and the password must be saved.
        /// </summary>
        public PsrDelegateCommand StartWithAllApplicationsCommand =>
            _startAllApplicationsCommand ?? (_startAllApplicationsCommand = new PsrDelegateCommand(StartAllApplications,
            () => HasApplicationLinks() && !CheckIsNewPassword()));

        private PsrDelegateCommand _startWithApplicationCommand;
        /// <summary>
        /// Enabled for exactly one selected password, or a saved one in an edit tab.
        /// </summary>
        public PsrDelegateCommand StartWithApplicationCommand =>
            _startWithApplicationCommand ?? (_startWithApplicationCommand = new PsrDelegateCommand(StartApplications,
            () => CheckIsOnePasswordSelected() && !CheckIsNewPassword()));

        [SuppressMessage("ReSharper", "UnusedParameter.Global")]
        private PsrDelegateCommand<JalrotorApplicationType> _connectWithNewApplicationCommand;
        /// <summary>
        /// The command parameter is the application type to create. CanExecute also checks the user
        /// right for that type and reads the cached IsOnePasswordSelected flag, which
        /// UpdatePassword sets, instead of checking the tab again.
        /// </summary>
        public PsrDelegateCommand<JalrotorApplicationType> ConnectWithNewApplicationCommand =>
            _connectWithNewApplicationCommand ?? (_connectWithNewApplicationCommand = new PsrDelegateCommand<JalrotorApplicationType>(NewApplication, 
            (s) => IsOnePasswordSelected && CanCreateApplication(s) && !CheckIsNewPassword()));

        private PsrDelegateCommand _connectWithApplicationsCommand;
        /// <summary>
        /// Runs the application search and links the result to the current passwords.
        /// </summary>
        public PsrDelegateCommand ConnectWithApplicationsCommand =>
            _connectWithApplicationsCommand ?? (_connectWithApplicationsCommand = new PsrDelegateCommand(
                () => { ShowApplicationSearch(LinkSelectedPasswordsToApplications, true); }, () => CanLinkApplications() && !CheckIsNewPassword()));

		[SuppressMessage("ReSharper", "UnusedParameter.Local")]
		private PsrDelegateCommand<string> _createExternalLinkApplicationCommand;
		/// <summary>
		/// Enabled whenever the cached IsOnePasswordSelected flag is set, whatever the parameter
		/// is.
		/// </summary>
		public PsrDelegateCommand<string> CreateExternalLinkApplicationCommand =>
			_createExternalLinkApplicationCommand ?? (_createExternalLinkApplicationCommand = new PsrDelegateCommand<string>(CreateExternalLinkApplication,
            (s) => IsOnePasswordSelected, false));

		#endregion ContextMenuItemsPasswordModule

		#region ContextMenuItemsApplicationModule


		private PsrDelegateCommand _connectWithPasswordsCommand;
        /// <summary>
        /// Disabled for unsaved applications and for any Saml application in the selection;
        /// IsSelectedApplicationSaml adds the Saml check for list selections, which
        /// CanLinkPasswords does not cover.
        /// </summary>
        public PsrDelegateCommand ConnectWithPasswordsCommand =>
		_connectWithPasswordsCommand ?? (_connectWithPasswordsCommand = new PsrDelegateCommand(ConnectWithPasswords,
            () => CanLinkPasswords() && !CheckIsNewApplication() && !IsSelectedApplicationSaml()));

		private PsrDelegateCommand _connectWithNewPasswordCommand;
        /// <summary>
        /// Requires exactly one application through the cached flag, the add-password right, a
        /// saved application and no Saml in the selection.
        /// </summary>
        public PsrDelegateCommand ConnectWithNewPasswordCommand =>
		_connectWithNewPasswordCommand ?? (_connectWithNewPasswordCommand = new PsrDelegateCommand(ConnectWithNewPassword,
            () => IsOneApplicationSelected && CanCreatePassword() && !CheckIsNewApplication() && !IsSelectedApplicationSaml()));

		private PsrDelegateCommand _disconnectPasswordsCommand;
        /// <summary>
        /// Requires highlighted password entries and a saved application.
        /// </summary>
        public PsrDelegateCommand DisconnectPasswordsCommand =>
		_disconnectPasswordsCommand ?? (_disconnectPasswordsCommand = new PsrDelegateCommand(DisconnectPasswords,
            () => HasPasswordLinks() && !CheckIsNewApplication()));

		private PsrDelegateCommand _startWithPasswordCommand;
        /// <summary>
        /// No selection check of its own; StartSelectedApplicationWithPassword takes the first
        /// current application when the search returns.
        /// </summary>
        public PsrDelegateCommand StartWithPasswordCommand =>
		_startWithPasswordCommand ?? (_startWithPasswordCommand = new PsrDelegateCommand(StartWithPassword, () => !CheckIsNewApplication() && !IsSelectedApplicationSaml()));

		#endregion ContextMenuItemsApplicationModule

		#endregion Commands

		#region Distinct

		#region PasswordModel

		/// <summary>
		/// Create a new password and connect it with the selected application
		/// </summary>
		/// <exception cref="JalrotorException"></exception>
		[SuppressMessage("ReSharper", "UnusedParameter.Global")]
        private async void ConnectWithNewPassword()
		{
            try
            {
                // The new password is linked to the first selected application only.
                var selectedItem = GetCurrentApplications()?.FirstOrDefault();
                if (selectedItem == null)
                {
                    return;
                }

                if (selectedItem.ApplicationType == JalrotorApplicationType.MtoApplicationSaml)
                {
					// Thrown inside the try, so the catch below shows it to the user.
					throw new JalrotorException("SAML application must not be connected with password", JalrotorExceptionCode.PsrCanNotConnect2ContainersWithOneApplication);
                }
				
                // A separate PasswordListModel is used only to check the add-password right and to
                // load formulars.
                var model = new PasswordListModel(null);
                if (!model.CanAddPasswords)
                {
                    var sett = App.Client.LoadSettings();
                    string auswahlText = sett.Language == "" ? PasswordListViewResource.AllPasswords.ToLower() : PasswordListViewResource.AllPasswords;
                    JalrotorMessageBoxHelper.ShowDialog(string.Format(JalrotorMessageBoxViewResource.CanNotAddRecords, auswahlText), JalrotorMessageBoxViewResource.Warning, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
                    return;
                }

                    var formulars = await model.LoadAsync(model.GetFormulars);

                    // Without any formular a warning is shown and no password is created.
                    if (formulars == null || formulars.Count == 0)
                    {
                        JalrotorMessageBoxHelper.ShowDialog(PasswordsModuleResource.NoFormulars, PasswordsModuleResource.NoFormularsTitle,
                            MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
                        return;
                    }

                JalrotorContainer baseContainer = null;
                // With a single formular no selection dialog is shown.
                if (formulars.Count == 1)
                {
                    baseContainer = model.GetFormulars().FirstOrDefault();
                }
                else
                {
                    // Otherwise the user picks in a dialog; the callback stores the choice and
                    // closes the dialog, and the using blocks dispose both dialog service and view
                    // model after ShowDialog returns.
                    using (var dialogService = new WpfUiWindowDialogService("ConnectWithNewPassword"))
                    using (var fvm = new FormularSelectionViewModel(formulars,
                        (container, saveAsDefault, optionGroup) =>
                        {
                            baseContainer = container;
                            dialogService.Close();
                        }))
                    {
                        dialogService.ShowDialog(PasswordsModuleResource.FormularSelect, fvm, OptionWpfHelper.ApplicationUiScale, new DialogOptions(800, 450, 800, 450));
                    }
                }
				

                // Closing the dialog without a choice leaves baseContainer null and ends here.
                if (baseContainer is null)
                {
                    return;
                }

                // Refresh of the application-side panel, run on the UI thread from the save
                // callback below.
                Action action = async () => {
                    try
                    {
                        await UpdateApplication(selectedItem);
                    }
                    catch (Exception ex)
                    {
                        ExceptionNotificationHelper.ShowMessage(ex, true);
                    }
                };

                var passwordVM = new PasswordEditViewModel(baseContainer.Id, true, _documentOperations, (guid) =>
                {
                    // A null or empty id means no password was saved, so no link is added.
                    if (guid == null || guid == Guid.Empty)
                    {
                        return;
                    }

					// The link is added on the callback's thread; only the refresh is handed to
					// the UI thread.
					_model.AddApplicationLink(guid.Value, selectedItem.Id);
					PsrBindableBase.RunOnUiThread(action);

				
                });

                _documentOperations?.AddDocument(PasswordEditModel.GetDisplayName(null), PasswordEditModel.GetDisplayHeader(null), passwordVM);

			}
			catch (Exception exc)
            {
                ExceptionNotificationHelper.ShowMessage(exc, true);
            }

		}

		#endregion PasswordModel

		#region ApplicationModel
		/// <summary>
		/// Create connection between selected password and a selected application on application side
		/// </summary>
		/// <param name="passwords"></param>
		private async void LinkSelectedApplicationsToPasswords(List<JalrotorContainer> passwords)
		{
			try
			{
                // Application-side counterpart of LinkSelectedPasswordsToApplications: passwords
                // come from the search, applications from the active tab when the search
                // completes.
                var applications = GetCurrentApplications();
				// A null password list or no current application links nothing.
				if (passwords == null || applications == null || applications.Count == 0)
				{
					return;
				}
				await LinkApplicationsToPasswordTask(applications, passwords);
			}
			catch (Exception exc)
			{
				ExceptionNotificationHelper.ShowMessage(exc, true);
			}
		}

		/// <summary>
		/// Start the selected application with a password chosen in the search
		/// </summary>
		[SuppressMessage("ReSharper", "UnusedParameter.Global")]
        private void StartWithPassword()
		{
			// Single-select password search. ShowSearch calls back only with a non-null list, and
			// an empty list starts nothing.
			ShowSearch<JalrotorContainer>((x) =>
            {
                var selectedItem = x.FirstOrDefault();
                if (selectedItem != null)
                {
                    StartSelectedApplicationWithPassword(selectedItem);
                }
			}, false, ApplicationsListViewResource.StartWithPassword);
		}

#endregion ApplicationModel

#endregion Distinct

#endregion Ribbon
    }
}
#endregion
