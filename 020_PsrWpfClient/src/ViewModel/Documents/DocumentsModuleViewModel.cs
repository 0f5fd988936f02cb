/*
 * Manages the Documents module's tabs: a filter panel, a documents list tab and a dashboard tab.
 * Loading the module builds the filter view model and hands it two callbacks. FilterChanged runs
 * when a filter is applied. ListFilterLoadedFinished runs once the filter has loaded, and either
 * applies the last filter or opens an unloaded list tab. Every path that needs the list first
 * looks it up through GetDocumentsList, so an existing list tab is reused rather than duplicated.
 * The IsAutoApplyFilter and ForceDashboardDisplay flags decide whether a new or reused list tab is
 * brought to the front.
 */
namespace PsrWpfClient.ViewModel.Documents
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AlleRo;
    using PsrClientLayer.Enums;
    using PsrClientLayer.Models;
    using PsrClientLayer.Utils;
    using AlleLio.Language;
    using QuaveVia.PsrService;
    using PsrWpfClient.ExceptionHandling;
    using PsrWpfClient.Utils;
    using PsrWpfClient.ViewModel.Base;
    using PsrWpfClient.ViewModel.Common;
    using PsrWpfClient.ViewModel.Dashboard;

    /// <summary>  
    /// Documents module view model  
    /// </summary>  
    public class DocumentsModuleViewModel : BaseModuleViewModel
    {
        /// <summary>  
        /// Initializes a new instance of the <see cref="DocumentsModuleViewModel"/> class.  
        /// </summary>  
        /// <param name="mainWindowActions">The main window actions</param>  
        public DocumentsModuleViewModel(IMainWindowActions mainWindowActions)
            : base(mainWindowActions)
        {
        }

        /// <summary>  
        /// Gets the type of the module  
        /// </summary>  
        public override ModuleType ModuleName => ModuleType.Documents;

        /// <summary>  
        /// Gets the ListView basic Model  
        /// </summary>  
        /// <returns>List module view model base</returns>  
        public override PsrListViewModelBase GetListViewBaseModel()
        {
            // This can be null when no documents list tab is open, for example when only the
            // dashboard is showing.
            return this.GetDocumentsList();
        }

        #region protected method

        /// <summary>  
        /// Module has just been loaded for the first time.  
        /// </summary>  
        protected override void ModuleLoaded()
        {
            // The guard makes repeated calls harmless, so the filter view models are built and
            // initialized only once for each instance.
            if (this.IsLoaded)
            {
                return;
            }

            // FilterChanged is registered here as the callback, and every filtered list in this
            // module is rebuilt through it.
            this.ListFilterViewModel = new ListFilterViewModel(this, DocumentsModuleResource.DocumentFilter, this.FilterChanged, true, ModuleType.Documents);
            this.ListFilterViewModel.Model.FilterType = ListFilterType.ListFilterTypeContainerDocument;
            // ListFilterLoadedFinished is the completion callback, so the choice between
            // auto-applying the filter and opening an empty list happens after the filter has
            // loaded.
            this.ListFilterViewModel.Initialize(this.ListFilterLoadedFinished, false, true);

            this.ListFilterManagementViewModel = new ListFilterManagementViewModel(this.ListFilterViewModel, ModuleType.Documents);
            this.ListFilterManagementViewModel.Initialize();

            base.ModuleLoaded();
            this.IsLoaded = true;
        }

        /// <summary>  
        /// Show dashboard  
        /// </summary>  
        protected override void ShowDashboard()
        {
            var dashboardViewModel = new DashboardViewModel(this, new[] { JalrotorEntityObjectType.EntityObjectTypeDocument });
            // The dashboard is restricted to the document entity type, and its tab title comes
            // from the current session.
            this.AddDocument(DocumentDashboardModel.GetDisplayName(App.Client.SessionId), dashboardViewModel);
        }

        #region private methods

        private void ListFilterLoadedFinished()
        {
            // The view model may already have been released by Dispose when this callback arrives,
            // so the method stops here.
            if (this.ListFilterViewModel == null)
            {
                return;
            }

            if (global::PsrWpfClient.Utils.OptionWpfHelper.ApplyLastFilterAutomatically)
            {
                // The flag is raised only while the command runs, so FilterChanged can see that
                // the filter was applied automatically and not by the user.
                this.IsAutoApplyFilter = true;
                this.ListFilterViewModel.ApplyFilterCommand.Execute(null);
                this.IsAutoApplyFilter = false;
            }
            else
            {
                var documentList = this.GetDocumentsList();
                if (documentList == null)
                {
                    // IgnoreLoad is set so the tab opens without loading any documents until the
                    // user applies a filter.
                    documentList = new DocumentsListViewModel(this.ListFilterViewModel.Model.Filter as ContainerListFilter, this, this, this.MainWindowActions)
                    { IgnoreLoad = true };
                    // The tab becomes active only when no dashboard is forced and no other tab is
                    // open. It stays inactive if, for example, the dashboard was already added.
                    this.AddDocument(DocumentsModuleResource.AllDocuments, documentList, setActiveTab: !this.ForceDashboardDisplay && this.Documents.Count == 0);
                }
            }
        }

        /// <summary>  
        /// Show the existing list  
        /// </summary>  
        protected override void ShowList()
        {
            try
            {
                // If a list tab already exists, nothing is added, which keeps this to a single
                // documents list tab.
                var documentsListViewModel = this.GetDocumentsList();
                if (documentsListViewModel != null)
                {
                    return;
                }

                // With no list open, it falls back to the session's container filter for
                // documents.
                var filter = ListFilterHelper.GetContainerListFilter(App.Client.SessionId, JalrotorContainerType.ContainerDocument);
                documentsListViewModel = new DocumentsListViewModel(filter, this, this, this.MainWindowActions);
                this.AddDocument(DocumentsModuleResource.AllDocuments, documentsListViewModel);
            }
            catch (Exception ex)
            {
                // Any failure while building the filter or the list is reported to the user here
                // instead of being rethrown.
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        /// <summary>  
        /// Filter Changed  
        /// </summary>  
        /// <param name="filter">The filter</param>  
        /// <param name="parentOrganisationUnitIds">Parent OrganisationUnit Ids if any</param>  
        /// <param name="openInTab">true to open in a new tab</param>  
        private void FilterChanged(ListFilter filter, IList<Guid> parentOrganisationUnitIds, bool openInTab)
        {
            var containerListFilter = filter as ContainerListFilter;
            var documentsListViewModel = this.GetDocumentsList();
            // A new tab is created when the caller asks for one or when no list exists. Otherwise
            // the existing list is reused in place.
            if (openInTab || documentsListViewModel == null)
            {
                documentsListViewModel = new DocumentsListViewModel(containerListFilter, this, this, this.MainWindowActions);
                // Activation is suppressed only when both flags are set. If the filter was
                // auto-applied (true) and the dashboard is forced (true), the result is !true ||
                // !true = false, so the dashboard stays in front.
                this.AddDocument(DocumentsModuleResource.AllDocuments, documentsListViewModel, setActiveTab: !this.IsAutoApplyFilter || !this.ForceDashboardDisplay);
            }
            else
            {
                // The reused tab gets its default title back and its image cleared, then it is
                // re-initialized with the new filter.
                this.RenameDocument(documentsListViewModel, DocumentsModuleResource.AllDocuments);
                this.ChangeTabImage(documentsListViewModel, null);
                documentsListViewModel.Model.Filter = containerListFilter;
                documentsListViewModel.Initialize();
                if (!this.IsAutoApplyFilter || !this.ForceDashboardDisplay)
                {
                    this.SelectTab(documentsListViewModel);
                }
            }
        }

        #endregion private methods

        /// <summary>  
        /// Gets the documents list view model if exists  
        /// </summary>  
        /// <returns>documents list view model if exists</returns>  
        public DocumentsListViewModel GetDocumentsList()
        {
            if (this.Documents == null || this.Documents.Count == 0)
            {
                return null;
            }

            // An active documents list tab takes precedence. Otherwise the first one in tab order
            // is used, and the result is null if there is none.
            var documentsListViewModel = this.ActiveDocument?.Content as DocumentsListViewModel;
            if (documentsListViewModel == null)
            {
                documentsListViewModel = this.Documents.Select(d => d.Content).OfType<DocumentsListViewModel>().FirstOrDefault();
            }

            return documentsListViewModel;
        }

        #endregion protected method

        /// <summary>  
        /// Dispose the view model  
        /// </summary>  
        public void Dispose()
        {
            if (this.ListFilterViewModel != null)
            {
                this.ListFilterViewModel.Dispose();
                // Setting the field to null after disposing makes a second call skip it, and it
                // lets ListFilterLoadedFinished detect the released filter.
                this.ListFilterViewModel = null;
            }

            if (this.ListFilterManagementViewModel != null)
            {
                this.ListFilterManagementViewModel.Dispose();
                this.ListFilterManagementViewModel = null;
            }

            base.Dispose();
        }
    }
}
