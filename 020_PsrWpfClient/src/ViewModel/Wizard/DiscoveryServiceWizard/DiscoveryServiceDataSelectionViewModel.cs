/*
 * A wizard page view model that lets the user pick one discovery system task and then link each
 * discovered container to a password entry. Its data source is fixed at construction: either a
 * list filter or a given set of discovered item ids. Initialize loads the system tasks. Choosing a
 * task, or having the only task picked automatically, loads that task's container tree through the
 * property setter. The search-password command attaches a password to a tree node. Initialization,
 * task loading and model config changes each end in CheckIfPageIsFinished, which reports readiness
 * to the wizard through FinishedAction.
 */
using DevExpress.Xpf.Core;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using BridaTix.Interfaces;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.DiscoveryService;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrWpfClient.ViewModel.Wizard.DiscoveryServiceWizard
{
    public class DiscoveryServiceDataSelectionViewModel : PsrViewModelBase, IBaseWizardPage
    {
        /// <summary>
        /// Ids used as the data source when no filter is used; may be null only in filter mode, as
        /// the constructor enforces.
        /// </summary>
        private readonly List<Guid> _discoveredItemIds;
        private readonly IDocumentOperations _documentOperations;
        /// <summary>
        /// Replaced with a new search view model each time the password search dialog is opened.
        /// </summary>
        private DataSearchViewModel _searchContainerViewModel;
        private PsrDelegateCommand _openQuickViewCommand;
        private PsrDelegateCommand<DiscoveredContainerTreeBindingBase> _searchPasswordCommand;

        /// <summary>
        /// One dialog service is reused for every password search; the search callback closes it
        /// and Dispose releases it.
        /// </summary>
        private readonly WpfUiWindowDialogService _dialogWindow = new("_dialogWindow");

        public DiscoveryServiceDataSelectionViewModel(DiscoveryServiceConversionWizardModel model, bool useFilterForDataSelection, List<Guid> discoveredItemIds, IDocumentOperations documentOperations)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));

            // Without the filter these ids are the only source of data, so they are required; in
            // filter mode they may be null.
            if (!useFilterForDataSelection && discoveredItemIds == null)
            {
                throw new ArgumentNullException(nameof(discoveredItemIds));
            }
            UseFilterForDataSelection = useFilterForDataSelection;
            _discoveredItemIds = discoveredItemIds;
            _documentOperations = documentOperations ?? throw new ArgumentNullException(nameof(documentOperations));

            if (UseFilterForDataSelection)
            {
                // FilterChanged is passed as the change callback, so any edit to the filter
                // reloads the system task list.
                ListFilterViewModel = new ListFilterViewModel(documentOperations as IBaseModuleActions, DynamicConversionWizardViewResource.DataSelectionListFilterTitle, FilterChanged, false, ModuleType.DiscoveryService);
                ListFilterViewModel.Model.FilterType = ListFilterType.ListFilterTypeDiscoveryService;
            }

            // Paired with the unsubscribe in Dispose; each model config change re-evaluates
            // whether the page is finished.
            Model.ConfigChanged += Model_ConfigChanged;
        }

        public DiscoveryServiceConversionWizardModel Model { get; }
        public ListFilterViewModel ListFilterViewModel { get; }
        public bool UseFilterForDataSelection { get; }

        public KeyValuePair<Guid, string>? SelectedDiscoveredContainerSystemTask
        {
            get => Model.SelectedDiscoveredContainerSystemTask;
            set
            {
                // The boxed nullable pairs are compared by key and value, so reselecting the same
                // task returns early and does not reload the containers.
                if (Equals(Model.SelectedDiscoveredContainerSystemTask, value))
                {
                    return;
                }
                Model.SelectedDiscoveredContainerSystemTask = value;
                RaisePropertyChanged();
                LoadDiscoveredContainerInfos();
            }
        }

        public void Initialize(Dictionary<string, Type> properties)
        {
            try
            {
                if (UseFilterForDataSelection)
                {
                    // In filter mode loading is deferred to the filter's initialization callback,
                    // which calls LoadSystemTasks with null, so properties is ignored here.
                    ListFilterViewModel?.Initialize(() => LoadSystemTasks(null), false, true);
                }
                else
                {
                    LoadSystemTasks(properties);
                }
            }
            catch (Exception exception)
            {
                // Errors are shown to the user; the finally block still evaluates page completion
                // either way.
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
            finally
            {
                CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// This is async void, so callers do not wait for it: Initialize's finally checks
        /// completion before the load ends, and this method's own finally checks again afterwards.
        /// Exceptions are caught here so they cannot escape the async void method.
        /// </summary>
        public async void LoadSystemTasks(Dictionary<string, Type> properties)
        {
            try
            {
                Model.IsLoading = true;
                IEnumerable<SystemTaskDiscoverService> systemTasks = null;
                if (UseFilterForDataSelection)
                {
                    systemTasks = await Model.LoadAsync(() => Model.GetSystemTasksOfDiscoveredContainers(ListFilterViewModel.Model.Filter).OfType<SystemTaskDiscoverService>());
                }
                else if (properties != null && properties.Count > 0)
                {
                    systemTasks = await Model.LoadAsync(() => Model.GetSystemTasksOfDiscoveredContainers(_discoveredItemIds).OfType<SystemTaskDiscoverService>());
                }
                if (systemTasks == null)
                {
                    Model.DiscoveredContainersSystemTasks.Clear();
                    return;
                }
                var dispContainerSystemTasks = new Dictionary<Guid, string>();
                foreach (var systemTask in systemTasks)
                {
                    // A task id seen twice keeps its first entry, since dictionary keys must be
                    // unique.
                    if (dispContainerSystemTasks.ContainsKey(systemTask.Id))
                    {
                        continue;
                    }
                    // Any failure while resolving the credential container is swallowed, so one
                    // task falls back to this placeholder name instead of aborting the whole list.
                    var credentialContainerName = DynamicConversionWizardViewResource.UnknownCredentialContainer;
                    try
                    {
                        credentialContainerName = Model.GetCredentialContainerForDiscoveryTask(systemTask).DataName();
                    }
                    catch (Exception) { }
                    // For example, a task named "Scan A" whose container is "Vault" is shown as
                    // "Scan A (Vault)".
                    var systemTaskNamePrefix = $"{systemTask.DataName()} ({credentialContainerName})";
                    dispContainerSystemTasks.Add(systemTask.Id, systemTaskNamePrefix);
                }
                // Entries are ordered by their display text, not by id.
                Model.DiscoveredContainersSystemTasks.SetRange(dispContainerSystemTasks.OrderBy(i => i.Value));
                // With exactly one task it is selected automatically, and the setter then loads
                // its containers.
                if (Model.DiscoveredContainersSystemTasks.Count == 1)
                {
                    SelectedDiscoveredContainerSystemTask = Model.DiscoveredContainersSystemTasks.FirstOrDefault();
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
            finally
            {
                Model.IsLoading = false;
                CheckIfPageIsFinished();
            }
        }

        private async void LoadDiscoveredContainerInfos()
        {
            try
            {
                Model.IsLoading = true;
                IList<DiscoveredContainerTreeBindingBase> discoveredContainerInfos;
                // The source mirrors LoadSystemTasks: the current filter, or else the ids given at
                // construction.
                if (UseFilterForDataSelection)
                {
                    discoveredContainerInfos = await Model.LoadAsync(() => Model.GetDiscoveredContainerInfos(ListFilterViewModel.Model.Filter));

                }
                else
                {
                    discoveredContainerInfos = await Model.LoadAsync(() => Model.GetDiscoveredContainerInfos(_discoveredItemIds));
                }
                // A null result empties the tree rather than keeping the previous task's
                // containers.
                if (discoveredContainerInfos == null)
                {
                    Model.DiscoveredItemInfos.Clear();
                    return;
                }
                Model.DiscoveredItemInfos.SetRange(discoveredContainerInfos);
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
            finally
            {
                Model.IsLoading = false;
            }
        }

        /// <summary>
        /// All arguments are ignored; LoadSystemTasks reads the current filter from
        /// ListFilterViewModel itself.
        /// </summary>
        private void FilterChanged(ListFilter listFilter, IList<Guid> parentOrganisationUnitIds, bool openInTab)
        {
            LoadSystemTasks(null);
        }

        private void OpenQuickView()
        {
            // Only the first selected item is previewed; with nothing selected the command does
            // nothing.
            var discoveredInfo = Model.SelectedDiscoveredInfos.FirstOrDefault();
            if (discoveredInfo == null)
            {
                return;
            }
            // The cast assumes the discovered container is a JalrotorDiscoveredAccountSource; any
            // other type throws InvalidCastException here.
            var discoveredInfoItem = DiscoveryServiceListModel.GetDynamicBindingItem((JalrotorDiscoveredAccountSource)discoveredInfo.DiscoveredContainer, null);
            var discoveryServiceQuickViewModel = new DiscoveryServicePreviewViewModel(_documentOperations, true);
            discoveryServiceQuickViewModel.ChangeData(discoveredInfoItem);
            QuickViewHelper.ShowQuickViewDialog(discoveryServiceQuickViewModel, DiscoveryServiceListViewResource.QuickViewHeaderText);
        }

        private void Model_ConfigChanged(object sender, EventArgs e) => CheckIfPageIsFinished();

        private void SearchPassword(DiscoveredContainerTreeBindingBase treeBindingBase)
        {
            if (treeBindingBase == null)
            {
                return;
            }

            // Local function handed to the search view model; it captures treeBindingBase so the
            // chosen password is applied to the node the command was invoked on.
            void SearchCompletedCallback(IEnumerable<JalrotorData> jalrotorDatas)
            {
                _dialogWindow?.Close();

                // Only the first search result is used; an empty result closes the dialog and
                // leaves the node unchanged.
                var selectedPassword = jalrotorDatas.FirstOrDefault();
                if (selectedPassword == null)
                {
                    return;
                }

                // A password already listed for this node is reused, so the same container id is
                // not added twice.
                var connectableContainer = treeBindingBase.ConnectableContainers.FirstOrDefault(i => i.ContainerId == selectedPassword.Id);
                if (connectableContainer != null)
                {
                    treeBindingBase.ConnectedContainer = connectableContainer;
                    return;
                }

                // The session's read right on the password is stored on the new entry before it is
                // appended and connected.
                var hasRightForPasswordRetrieval = selectedPassword.CheckRights(Model.SessionId, QuaveVia.PsrService.Rights.RightRead);
                var newConnectableContainer = new DiscoveredConnectableContainer(selectedPassword.Id, selectedPassword.DataName(), hasRightForPasswordRetrieval);
                treeBindingBase.ConnectableContainers.Add(newConnectableContainer);
                treeBindingBase.ConnectedContainer = newConnectableContainer;
            }
            _searchContainerViewModel = new DataSearchViewModel(JalrotorEntityObjectType.EntityObjectTypePassword,
                                                                SearchCompletedCallback,
                                                                openInTab: true,
                                                                showGroupSearch: false,
                                                                searchImmediately: false);

            _searchContainerViewModel.Initialize();
            // The view model is created with searchImmediately false, so the search is started
            // explicitly before the dialog is shown.
            _searchContainerViewModel.Search();
            _dialogWindow?.ShowDialog(PasswordResetEditViewResource.SearchPassword, _searchContainerViewModel, OptionWpfHelper.ApplicationUiScale, DataSearchViewModel.GetSearchDialogOptions());
        }
        /// <summary>
        /// The command is created once on first access and reused afterwards.
        /// </summary>
        public PsrDelegateCommand OpenQuickViewCommand => _openQuickViewCommand ??= new PsrDelegateCommand(OpenQuickView);

        public PsrDelegateCommand<DiscoveredContainerTreeBindingBase> SearchPasswordCommand => _searchPasswordCommand ??= new PsrDelegateCommand<DiscoveredContainerTreeBindingBase>(SearchPassword);

        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        /// <summary>
        /// Navigation needs no work on this page; readiness is driven by loads and config changes.
        /// </summary>
        public void PageEnter(bool fromPreviousPage)
        {
        }

        public void PageLeave(bool goToPreviousPage)
        {
        }

        public void CheckIfPageIsFinished()
        {
            if (FinishedAction == null)
            {
                return;
            }
            // The page is finished only when a task with a non-empty id is selected, at least one
            // item is loaded, and every root node is linked to a container other than the custom
            // placeholder id. Only root nodes are checked, so with two roots and one unlinked the
            // result is false.
            var isFinished = SelectedDiscoveredContainerSystemTask.HasValue && SelectedDiscoveredContainerSystemTask.Value.Key != Guid.Empty && Model.DiscoveredItemInfos.Count > 0 && Model.DiscoveredItemInfos.OfType<DiscoveredContainerTreeBindingRoot>().All(c => c.ConnectedContainer != null && c.ConnectedContainer.ContainerId != DiscoveredContainerTreeBindingBase.CustomConnectedContainerGuid);
            FinishedAction.Invoke(this, isFinished);
        }

        public override void Dispose()
        {
            // Removes the handler added in the constructor so the model no longer calls back into
            // this page.
            Model.ConfigChanged -= Model_ConfigChanged;
            _dialogWindow?.Dispose();
        }
    }
}
