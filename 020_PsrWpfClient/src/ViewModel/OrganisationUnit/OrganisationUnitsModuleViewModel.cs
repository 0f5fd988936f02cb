/*
 * Module view model for organisation units: it builds the list filter once, then opens or reuses a
 * list tab among the module's documents. ModuleLoaded creates the filter view model and passes it
 * two callbacks, FilterChanged and ListFilterLoadedFinished. When filter loading finishes, the
 * last filter is either applied automatically or an unloaded list tab is opened. ShowList,
 * FilterChanged and the finish callback find an existing list through GetOrganisationUnitList.
 * IsAutoApplyFilter is true only while the automatic apply command runs.
 */
using DevExpress.Mvvm;
using AlleRo;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Dashboard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrWpfClient.ViewModel.OrganisationUnit
{
    public class OrganisationUnitsModuleViewModel : BaseModuleViewModel
    {
        #region Constructor
        public OrganisationUnitsModuleViewModel(IMainWindowActions mainWindowActions) : base(mainWindowActions)
        {
        }
        #endregion

        #region Properties
        #region Override
        public override ModuleType ModuleName { get; } = ModuleType.OrganisationUnits;
        #endregion
        #endregion

        #region Function
        #region Override
        public override PsrListViewModelBase GetListViewBaseModel() => GetOrganisationUnitList();
        protected override void ModuleLoaded()
        {
            // IsLoaded is set only after everything below succeeds, so later load events do
            // nothing and the filter view models are built once.
            if (IsLoaded) return;

            ListFilterViewModel = new ListFilterViewModel(this, OrganisationUnitsModuleResource.OrganisationUnitFilter, FilterChanged, false, ModuleName);
            ListFilterViewModel.Model.FilterType = ListFilterType.ListFilterTypeOrganiastionUnit;
            ListFilterViewModel.Initialize(ListFilterLoadedFinished, false, true);

            ListFilterManagementViewModel = new ListFilterManagementViewModel(ListFilterViewModel, ModuleName);
            ListFilterManagementViewModel.Initialize();

            // The base load runs only after both filter view models exist.
            base.ModuleLoaded();

            IsLoaded = true;
        }
        protected override void ShowDashboard()
        {
            // The dashboard is limited to the group entity object type.
            var viewModel = new DashboardViewModel(this, new[] { JalrotorEntityObjectType.EntityObjectTypeGroup });
            AddDocument(OrganisationUnitDashboardModel.GetDisplayName(App.Client.SessionId), viewModel);
        }
        private void ListFilterLoadedFinished()
        {
            // Returns early when the callback fires before a filter view model has been created.
            if (ListFilterViewModel is null) return;

            try
            {
                if (OptionWpfHelper.ApplyLastFilterAutomatically)
                {
                    // The flag brackets the command so that code reached during Execute can tell
                    // an automatic apply from a user action.
                    IsAutoApplyFilter = true;
                    ListFilterViewModel.ApplyFilterCommand.Execute(null);
                    IsAutoApplyFilter = false;
                }
                else
                {
                    // Pokud se nenačítá automaticky filtr, tak pokud je záložka otevřená z předchozího ukončeného nastavení, tak otevřu novou
                    var machineViewModel = GetOrganisationUnitList();
                    // A list tab restored from earlier is kept, and a new one is added only when
                    // no list document exists.
                    if (machineViewModel is null)
                    {
                        machineViewModel = new OrganisationUnitsListViewModel(ListFilterViewModel.Model.Filter, this, this, MainWindowActions) { IgnoreLoad = true}; // Nenačítat, to musím udělat až teď
                        AddDocument(OrganisationUnitsModuleResource.OrganisationUnits, machineViewModel, false, false, !ForceDashboardDisplay);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ShowMessage();
            }
        }
        protected override void ShowList()
        {
            try
            {
                var organisationUnitListViewModel = GetOrganisationUnitList();
                // If any list document already exists, ShowList leaves it as it is and opens
                // nothing.
                if (!(organisationUnitListViewModel is null)) return;
                // Neexistuje otevřená organizační jednotka, proto otevřu novou
                organisationUnitListViewModel = new OrganisationUnitsListViewModel(ListFilterViewModel.Model.GetFilterByType(false), this, this, MainWindowActions);
                AddDocument(OrganisationUnitsModuleResource.OrganisationUnits, organisationUnitListViewModel);
            }
            catch (Exception ex)
            {
                ex.ShowMessage();
            }
        }

        private void FilterChanged(ListFilter listFilter, IList<Guid> parentOrganisationUnitIds, bool openInTab)
        {
            var organisationUnitListViewModel = GetOrganisationUnitList();
            // openInTab always adds a new tab, even when a list already exists; otherwise the
            // found list is reused.
            if (openInTab || (organisationUnitListViewModel is null))
            {
                organisationUnitListViewModel = new OrganisationUnitsListViewModel(listFilter, this, this, MainWindowActions);
                // The last argument is false only when the filter is being auto-applied and the
                // dashboard is forced. For example, IsAutoApplyFilter true and
                // ForceDashboardDisplay true give false || false = false.
                AddDocument(OrganisationUnitsModuleResource.OrganisationUnits, organisationUnitListViewModel, false, false, !IsAutoApplyFilter || !ForceDashboardDisplay);
            }
            else
            {
                // A reused tab gets its standard title back and its tab image cleared.
                RenameDocument(organisationUnitListViewModel, OrganisationUnitsModuleResource.OrganisationUnits);
                ChangeTabImage(organisationUnitListViewModel, null);
                // The filter must be assigned before Initialize so that the reload uses the new
                // filter.
                organisationUnitListViewModel.Model.Filter = listFilter;
                organisationUnitListViewModel.Initialize();
                // Pokud to je automatická aplikace filtru při modulu, tak neotevírat záložku
                if (!IsAutoApplyFilter || !ForceDashboardDisplay)
                {
                    SelectTab(organisationUnitListViewModel);
                }
            }
        }

        public OrganisationUnitsListViewModel GetOrganisationUnitList()
        {
            // With no documents there is nothing to search, so null tells callers to create a
            // list.
            if (Documents is null || Documents.Count == 0) return null;
            // The active tab is preferred when it is a list. Otherwise the first list in document
            // order is returned, so with a dashboard active and two list tabs open, the earlier
            // list wins.
            var organisationUnitsViewModel = ActiveDocument?.Content as OrganisationUnitsListViewModel;
            if (organisationUnitsViewModel is null)
            {
                organisationUnitsViewModel = Documents.Select(d => d.Content).OfType<OrganisationUnitsListViewModel>().FirstOrDefault();
            }
            return organisationUnitsViewModel;
        }
        #endregion
        /// <summary>
        /// Adds no cleanup of its own and only forwards to the base Dispose.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();
        }
        #endregion
    }
}
