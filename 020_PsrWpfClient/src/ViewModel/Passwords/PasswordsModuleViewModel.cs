/*
 * Hosts the passwords module. On first load it builds a list filter fixed to password containers,
 * along with its management view. When the filter has loaded, the module either applies the last
 * filter automatically or opens a password list flagged to ignore loading. Applying a filter
 * reaches FilterChanged, which opens a new list tab or re-initialises the existing list with the
 * new filter. GetPasswordList finds that list, preferring the active document, and also serves as
 * the module's list view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Dashboard;
using AlleRo;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrWpfClient.ViewModel.Passwords
{
    public class PasswordsModuleViewModel : BaseModuleViewModel
    {

        public PasswordsModuleViewModel(IMainWindowActions mainWindowActions) : base(mainWindowActions)
        {
        }

        public override ModuleType ModuleName => ModuleType.Passwords;

        /// <summary>
        /// Setup runs only once: IsLoaded is set after the base load, so any later call returns
        /// early.
        /// </summary>
        protected override void ModuleLoaded()
        {
            if (IsLoaded)
            {
                return;
            }
            ListFilterViewModel = new ListFilterViewModel(this, PasswordsModuleResource.PasswordFilter, FilterChanged, true, ModuleType.Passwords);
            ListFilterViewModel.Model.FilterType = ListFilterType.ListFilterTypeContainerPassword;

            // ListFilterLoadedFinished is called back once the filter has loaded.
            ListFilterViewModel.Initialize(ListFilterLoadedFinished, false);

            ListFilterManagementViewModel = new ListFilterManagementViewModel(ListFilterViewModel, ModuleType.Passwords);
            ListFilterManagementViewModel.Initialize();

            base.ModuleLoaded();

            IsLoaded = true;
        }

        protected override void ShowDashboard()
        {
            // The dashboard is limited to the password entity type and titled with the session's
            // display name.
            DashboardViewModel viewModel = new DashboardViewModel(this, new[] { JalrotorEntityObjectType.EntityObjectTypePassword });
            AddDocument(PasswordDashboardModel.GetDisplayName(App.Client.SessionId), viewModel);
        }

        private void ListFilterLoadedFinished()
        {
            if (ListFilterViewModel == null)
            {
                return;
            }
            if (OptionWpfHelper.ApplyLastFilterAutomatically)
            {
                // The flag is true only while Execute runs, so filter handling during this call
                // can tell an automatic apply from a user one.
                IsAutoApplyFilter = true;
                ListFilterViewModel.ApplyFilterCommand.Execute(null);
                IsAutoApplyFilter = false;
            }
            else
            {
                PasswordListViewModel listViewModel = GetPasswordList();
                // A list is created only when none is open yet; an existing list is left
                // unchanged.
                if (listViewModel == null)
                {
                    listViewModel = new PasswordListViewModel(ListFilterViewModel.Model.Filter as ContainerListFilter, this, this,
                        MainWindowActions, this)
                    {
                        IgnoreLoad = true
                    };

                    AddDocument(PasswordListModel.GetDisplayName(), listViewModel, false, false,
                        !ForceDashboardDisplay && Documents.Count == 0);
                }
            }
        }

        /// <summary>
        /// Does nothing when a password list already exists; otherwise opens one using the
        /// session's container filter for password containers.
        /// </summary>
        protected override void ShowList()
        {
            try
            {
                PasswordListViewModel listViewModel = GetPasswordList();
                if (listViewModel != null)
                {
                    return;
                }
                listViewModel = new PasswordListViewModel(ListFilterHelper.GetContainerListFilter(App.Client.SessionId,
                        JalrotorContainerType.ContainerPassword), this,
                    this, MainWindowActions, this);

                AddDocument(PasswordListModel.GetDisplayName(), listViewModel);
            }
            catch (Exception error)
            {
                ExceptionNotificationHelper.ShowMessage(error);
            }
        }

        private void FilterChanged(ListFilter filter, IList<Guid> parentOrganisationUnitIds, bool openInTab)
        {
            ContainerListFilter containerListFilter = filter as ContainerListFilter;

            PasswordListViewModel listViewModel = GetPasswordList();
            // A new tab is opened when requested or when no list exists. Otherwise the existing
            // list is renamed, gets its tab image updated, takes the new filter and is
            // re-initialised.
            if (openInTab || listViewModel == null)
            {
                listViewModel = new PasswordListViewModel(containerListFilter, this, this, MainWindowActions, this);
                // The last argument is true only when no documents are open and auto-apply and
                // forced dashboard display are not both set; for example, auto-apply with the
                // dashboard forced gives false.
                AddDocument(PasswordListModel.GetDisplayName(), listViewModel, false, false, (!IsAutoApplyFilter || !ForceDashboardDisplay) && Documents.Count == 0);
            }
            else
            {
                RenameDocument(listViewModel, PasswordListModel.GetDisplayName());

                ChangeTabImage(listViewModel);
                listViewModel.Model.Filter = containerListFilter;
                listViewModel.Initialize();
                // Under auto-apply with forced dashboard display, the reused tab is not selected.
                if (!IsAutoApplyFilter || !ForceDashboardDisplay)
                {
                    SelectTab(listViewModel);
                }
            }
        }

        public override PsrListViewModelBase GetListViewBaseModel()
        {
            return GetPasswordList();
        }

        public PasswordListViewModel GetPasswordList()
        {
            if (Documents == null || Documents.Count == 0)
            {
                return null;
            }

            // The active document is used when it is a password list; otherwise the first password
            // list among all documents is returned, or null if there is none.
            if (!(ActiveDocument?.Content is PasswordListViewModel listViewModel))
            {
                listViewModel = Documents.Select(d => d.Content).OfType<PasswordListViewModel>().FirstOrDefault();
            }
            return listViewModel;
        }

        /// <summary>
        /// Disposes both filter view models before the base cleanup.
        /// </summary>
        public void Dispose()
        {
            ListFilterViewModel?.Dispose();
            ListFilterManagementViewModel?.Dispose();
            base.Dispose();
        }
    }
}
