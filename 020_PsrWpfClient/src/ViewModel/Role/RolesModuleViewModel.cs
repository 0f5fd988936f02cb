/*
 * Runs the roles module: on its first load it builds the list filter and filter management view
 * models, then reacts once the filter has finished loading. It either re-applies the last filter
 * or opens a roles list tab. Later filter changes either open a new roles list tab or refilter and
 * reinitialize the existing one. The dashboard is opened on request and disposed with the module.
 * GetRoleList is the shared lookup used to decide between reusing and creating a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Ribbon;
using AlleRo;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Dashboard;
using PsrWpfClient.ExceptionHandling;


namespace PsrWpfClient.ViewModel.Role
{
    public class RolesModuleViewModel : BaseModuleViewModel
    {

        #region variable

        /// <summary>
        /// Created by ShowDashboard and disposed in Dispose.
        /// </summary>
        private DashboardViewModel _dashboardViewModel;

        #endregion

        #region Constructor

        public RolesModuleViewModel(IMainWindowActions mainWindowActions)
            : base(mainWindowActions) { }

        #endregion

        #region property

        public override ModuleType ModuleName
        {
            get { return ModuleType.Roles; }
        }

        #endregion

        #region public methods

        public override PsrListViewModelBase GetListViewBaseModel()
        {
            return GetRoleList();
        }

        protected override void ModuleLoaded()
        {
            // The IsLoaded guard makes the filter setup run only once per module instance.
            if (IsLoaded) return;
            ListFilterViewModel = new ListFilterViewModel(this, RolesModuleResource.RoleFilter, FilterChanged, IncludeParentOrganisationUnitButtonIsVisible: false, EntityModuleType: ModuleType.Roles);

            // The filter type is set before Initialize so the loaded filters are role filters.
            ListFilterViewModel.Model.FilterType = ListFilterType.ListFilterTypeRole;

            // ListFilterLoadedFinished is called back once the filter has finished loading.
            ListFilterViewModel.Initialize(ListFilterLoadedFinished, false, true);
            ListFilterManagementViewModel = new ListFilterManagementViewModel(ListFilterViewModel, ModuleType.Roles);
            ListFilterManagementViewModel.Initialize();
            base.ModuleLoaded();
            IsLoaded = true;
        }

        protected override void ShowDashboard()
        {
            _dashboardViewModel = new DashboardViewModel(this, new[] { JalrotorEntityObjectType.EntityObjectTypeRole });
            AddDocument(RoleDashboardModel.GetDisplayName(App.Client.SessionId), _dashboardViewModel);
        }

        /// <summary>
        /// Declared with new, so this cleanup runs only when Dispose is called through a
        /// RolesModuleViewModel reference; each member is nulled after disposal so a repeated call
        /// skips it.
        /// </summary>
        public new void Dispose()
        {
            if (ListFilterViewModel != null)
            {
                ListFilterViewModel.Dispose();
                ListFilterViewModel = null;
            }
            if (ListFilterManagementViewModel != null)
            {
                ListFilterManagementViewModel.Dispose();
                ListFilterManagementViewModel = null;
            }
            if (_dashboardViewModel != null)
            {
                _dashboardViewModel.Dispose();
                _dashboardViewModel = null;
            }
            base.Dispose();
        }

        private void ListFilterLoadedFinished()
        {
            // The callback can arrive after Dispose has cleared the filter view model.
            if (ListFilterViewModel == null) return;

            if (OptionWpfHelper.ApplyLastFilterAutomatically)
            {
                // The flag is raised only around Execute so that FilterChanged can tell an
                // automatic apply from a user action.
                IsAutoApplyFilter = true;
                ListFilterViewModel.ApplyFilterCommand.Execute(null);
                IsAutoApplyFilter = false;
                return;
            }

            var viewModel = GetRoleList();
            if (viewModel == null)
            {
                // IgnoreLoad is set on the list opened here; its tab is activated unless the
                // dashboard is forced to stay in front.
                viewModel = new RolesListViewModel(ListFilterViewModel.Model.Filter, this, this, MainWindowActions)
                {
                    IgnoreLoad = true
                };
                AddDocument(RolesModuleResource.AllRoles, viewModel, setActiveTab: !ForceDashboardDisplay);
            }
        }

        protected override void ShowList()
        {
            try
            {
                var rolesViewModel = GetRoleList();
                // An existing roles list is reused; only one is opened this way.
                if (rolesViewModel != null) return;

                rolesViewModel = new RolesListViewModel(ListFilterViewModel.Model.GetFilterByType(false), this, this, MainWindowActions);
                AddDocument(RolesModuleResource.AllRoles, rolesViewModel);
            }
            catch (Exception excep)
            {
                // Errors are shown to the user, not rethrown.
                ExceptionNotificationHelper.ShowMessage(excep, true);
            }
        }

        private void FilterChanged(ListFilter listFilter, IList<Guid> parentOrganisationUnitIds, bool openInTab)
        {
            var rolesViewModel = GetRoleList();
            // A new tab is opened when asked for or when no roles list exists yet.
            if (openInTab || rolesViewModel == null)
            {
                rolesViewModel = new RolesListViewModel(listFilter, this, this, MainWindowActions);
                // The tab is activated except during an automatic apply while the dashboard
                // display is forced, so the dashboard stays in front.
                AddDocument(RolesModuleResource.AllRoles, rolesViewModel, setActiveTab: !IsAutoApplyFilter || !ForceDashboardDisplay);
            }

            else
            {
                RenameDocument(rolesViewModel, RolesModuleResource.AllRoles);
                ChangeTabImage(rolesViewModel, null);
                // The existing list is renamed, has its tab image cleared and gets the new filter,
                // then Initialize reloads it.
                rolesViewModel.Model.ChangeFilter(listFilter);
                rolesViewModel.Initialize();

                if (!IsAutoApplyFilter || !ForceDashboardDisplay) SelectTab(rolesViewModel);
            }
        }

        public void AddRoleListViewModel(ListFilter listFilter)
        {
            var rolesViewModel = new RolesListViewModel(listFilter, this, this, MainWindowActions);
            AddDocument(RolesModuleResource.AllRoles, rolesViewModel);
        }

        public RolesListViewModel GetRoleList()
        {
            if (Documents == null || Documents.Count == 0) return null;
            // Prefers the active document when it is a roles list, otherwise the first roles list
            // among the documents, or null if there is none.
            return (ActiveDocument?.Content as RolesListViewModel) ??
                    Documents.Select(d => d.Content).OfType<RolesListViewModel>().FirstOrDefault();
        }

        #endregion
    }
}
