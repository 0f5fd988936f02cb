/*
 * Runs the logbook module, owning the filter panel and creating, reusing and refreshing
 * LogbookListViewModel tabs. ModuleLoaded builds the filter and filter-management view models
 * once, and when the filters finish loading the last filter is either applied automatically or an
 * unloaded list tab is added. FilterChanged, passed to the filter panel as its callback, either
 * opens a new list tab or retargets an existing one and reloads it. GetLogbookList prefers the
 * active document and otherwise takes the first list among all documents.
 */
using AlleRo;
using PsrClientLayer.Enums;
using AlleLio.Language;
using QuaveVia;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Dashboard;
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Models;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ViewModel.Logbook
{
    /// <summary>
    /// Der LogbookModuleViewModel definiert das Logbuch als Modul.
    /// </summary>
    public class LogbookModuleViewModel : BaseModuleViewModel
    {
        #region Konstruktor
        public LogbookModuleViewModel(IMainWindowActions mainWindowActions) : base(mainWindowActions)
        {
        }
        #endregion

        #region Properties
        public override ModuleType ModuleName => ModuleType.Logbook;
        #endregion

        #region Methods

        /// <summary>
        /// Gibt das ListViewModel zurück.
        /// </summary>
        /// <returns>einen PsrListViewModelBase.</returns>
        public override PsrListViewModelBase GetListViewBaseModel()
        {
            return GetLogbookList();
        }

        /// <summary>
        /// The IsLoaded guard makes the setup run once; the flag is set only after the base has
        /// loaded.
        /// </summary>
        protected override void ModuleLoaded()
        {
            if (IsLoaded)
                return;
            ListFilterViewModel = new ListFilterViewModel(this, LogbookModuleResource.LogbookFilter, FilterChanged, false, ModuleType.Logbook);
            ListFilterViewModel.Model.FilterType = ListFilterType.ListFilterTypeLogbook;
            // ListFilterLoadedFinished is passed as the completion callback.
            ListFilterViewModel.Initialize(ListFilterLoadedFinished, false);
            ListFilterManagementViewModel = new ListFilterManagementViewModel(ListFilterViewModel, ModuleType.Logbook);
            ListFilterManagementViewModel.Initialize();
            base.ModuleLoaded();
            IsLoaded = true;
        }

        protected override void ShowDashboard()
        {
            // The dashboard is limited to logbook entry objects.
            var objectType = new[] { JalrotorEntityObjectType.EntityObjectLogbookEntry }; 
            var logbookDashboardViewModel = new DashboardViewModel(this, objectType);
            AddDocument(LogbookDashboardModel.GetDisplayName(App.Client.SessionId), logbookDashboardViewModel, false, false);
        }

        private void ListFilterLoadedFinished()
        {
            if (ListFilterViewModel == null)
                return;
            if (OptionWpfHelper.ApplyLastFilterAutomatically)
            {
                // The flag is set only around the Execute call, so FilterChanged can tell an
                // automatic application from a user one when it runs within that call.
                IsAutoApplyFilter = true;
                ListFilterViewModel.ApplyFilterCommand.Execute(null);
                IsAutoApplyFilter = false;
            }
            else
            {
                var logbookListViewModel = GetLogbookList();
                if (logbookListViewModel == null)
                {
                    // Added with IgnoreLoad, so the tab shows without loading until its next
                    // Initialize; it is activated only when the dashboard is not forced.
                    logbookListViewModel = new LogbookListViewModel(ListFilterViewModel.Model.Filter, this, MainWindowActions) { IgnoreLoad = true };
                    AddDocument(LogbookModuleResource.AllLogbookEntries, logbookListViewModel, false, false, !ForceDashboardDisplay);
                }
            }
        }

        /// <summary>
        /// Öffnet eine Übersicht...
        /// </summary>
        protected override void ShowList()
        {
            try
            {
                var logbookListViewModel = GetLogbookList();
                // An existing list is kept as it is and no new tab is opened.
                if (logbookListViewModel != null)
                    return;
                // Builds the filter from the filter panel's model with false as the argument.
                var filter = ListFilterViewModel.Model.GetFilterByType(false);
                logbookListViewModel = new LogbookListViewModel(filter, this, MainWindowActions);
                AddDocument(LogbookModuleResource.AllLogbookEntries, logbookListViewModel, false, false);
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
        }

        /// <summary>
        /// Callback from the filter panel; openInTab or a missing list opens a new tab, otherwise
        /// the found list is renamed, given its new filter and reloaded.
        /// </summary>
        private void FilterChanged(ListFilter listFilter, IList<Guid> parentOrganisationUnitIds, bool openInTab)
        {
            var logbookListViewModel = GetLogbookList();
            if (openInTab || logbookListViewModel == null)
            {
                logbookListViewModel = new LogbookListViewModel(listFilter, this, MainWindowActions);
                // The tab is activated unless the filter was auto-applied while the dashboard is
                // forced; IsAutoApplyFilter true and ForceDashboardDisplay true give false.
                AddDocument(LogbookModuleResource.AllLogbookEntries, logbookListViewModel, false, false, !IsAutoApplyFilter || !ForceDashboardDisplay);
            }
            else
            {
                RenameDocument(logbookListViewModel, LogbookModuleResource.AllLogbookEntries);
                ChangeTabImage(logbookListViewModel);
                // The filter is set first because Initialize reloads from it.
                logbookListViewModel.Filter = listFilter;
                logbookListViewModel.Initialize();
                if (!IsAutoApplyFilter || !ForceDashboardDisplay)
                    SelectTab(logbookListViewModel);
            }
        }

        /// <summary>
        /// Returns null when there are no documents; otherwise the active document's list, or the
        /// first list among all documents.
        /// </summary>
        private LogbookListViewModel GetLogbookList()
        {
            if (Documents == null || Documents.Count == 0)
                return null;

            var logbookList = ActiveDocument?.Content as LogbookListViewModel;
            return logbookList ?? Documents.Select(d => d.Content).OfType<LogbookListViewModel>().FirstOrDefault();
        }

        /// <summary>
        /// Fields are set to null after disposal, so a second call skips them.
        /// </summary>
        public void Dispose()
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
            base.Dispose();
        }

        #endregion
    }
}
