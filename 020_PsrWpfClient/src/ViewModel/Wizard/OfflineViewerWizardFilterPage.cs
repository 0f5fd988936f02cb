/*
 * Lets the user pick the filter that decides which password containers go into an offline viewer
 * export. The page shares one ContainerListFilter with the OfflineViewerModel passed in. The
 * constructor reuses the model's existing filter or fetches a fresh password-container filter,
 * hands that same object to a ListFilterViewModel for editing, and loads the names of saved
 * filters. Choosing a saved name replaces the filter in both places, and leaving the page copies
 * whatever the filter view holds back into the model. The page reports itself finished whenever
 * the filter view model exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using BridaTix.Interfaces;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <inheritdoc />
    public class OfflineViewerWizardFilterPage : ViewModelBase, IBaseWizardPage
    {
        #region Private Members

        private const string PasswordFilterCollectionName = "user_passwordFilterCollection";

        private readonly OfflineViewerModel _offlineViewer;
        private string _selectedPasswordFilterName;

        #endregion

        /// <summary>
        /// Ctor
        /// </summary>
        public OfflineViewerWizardFilterPage(OfflineViewerModel offlineViewer)
        {
            _offlineViewer = offlineViewer;

            // A fresh filter is fetched only when the model has none yet; an existing filter is
            // kept and passed through MatchListFilter instead.
            if (_offlineViewer.UsedFilter == null)
            {
                _offlineViewer.UsedFilter = _offlineViewer.GetContainerListFilter(JalrotorContainerType.ContainerPassword, true);
                // If no filter can be obtained, the constructor stops here and leaves
                // ListFilterViewModel and PasswordFilterNames null, so CheckIfPageIsFinished then
                // reports the page as not finished.
                if (_offlineViewer.UsedFilter == null)
                    return;

                //Collapse tag groups
                var tagGroup = _offlineViewer.UsedFilter.FilterGroups.Where(g => g is ListFilterGroupTag).Cast<ListFilterGroupTag>().FirstOrDefault();
                // Only the first tag group is collapsed, and only when the filter was freshly
                // fetched.
                if (tagGroup != null)
                    tagGroup.Expanded = false;
            }
            else
                _offlineViewer.MatchListFilter();

            // The callback does nothing; edits reach the model because Model.Filter is the very
            // object held in UsedFilter, and PageLeave reads it back.
            ListFilterViewModel = new ListFilterViewModel(null, null, FilterChanged, false, ModuleType.Passwords);
            ListFilterViewModel.Model.ShowOpenInTab = false;
            ListFilterViewModel.Model.ShowApplyFilter = false;
            ListFilterViewModel.Model.Filter = _offlineViewer.UsedFilter;

            PasswordFilterNames = OptionWpfHelper.GetCollectionOptionList(PasswordFilterCollectionName);
        }
      
        public List<string> PasswordFilterNames { get; }

        public string SelectedPasswordFilterName
        {
            get => _selectedPasswordFilterName;
            set
            {
                SetProperty(ref _selectedPasswordFilterName, value, () => SelectedPasswordFilterName);
                // This runs even when the value is unchanged, so selecting the same name again
                // reloads the saved filter.
                LoadFilter(value);
            }
        }

        public ListFilterViewModel ListFilterViewModel { get; }

        /// <summary>
        /// Filter action. Only set to satisfy the construktor of the ListfilterViewModel
        /// </summary>
        /// <param name="filter">Not used</param>
        /// <param name="parentOrganisationUnitIds">Not used</param>
        /// <param name="openInTab">Not used</param>
        private void FilterChanged(ListFilter filter, IList<Guid> parentOrganisationUnitIds, bool openInTab)
        {
           
        }

        private void LoadFilter(string filterName)
        {
            // A cleared selection leaves the current filter in place.
            if (string.IsNullOrEmpty(filterName))
                return;

            //Get selected filter
            var selectedFilter =
                OptionWpfHelper.GetCollectionOption<ListFilter>(filterName, PasswordFilterCollectionName);

            //Set filter
            ListFilterViewModel.Model.Filter = selectedFilter;
            // The cast yields null if the stored filter is not a ContainerListFilter, while the
            // filter view still shows the loaded filter.
            _offlineViewer.UsedFilter = selectedFilter as ContainerListFilter;
        }

        /// <summary>
        /// The action to do after setup is finished
        /// </summary>
        public Action<IBaseWizardPage, bool> FinishedAction { get ; set; }

        public void PageEnter(bool fromPreviousPage)
        {
           
        }

        public void PageLeave(bool goToPreviousPage)
        {
            // If the constructor returned early, the null-conditional keeps UsedFilter null.
            _offlineViewer.UsedFilter = ListFilterViewModel?.Model.Filter as ContainerListFilter;
        }

        /// <summary>
        /// Check if the setup is finished
        /// </summary>
        public void CheckIfPageIsFinished()
        {
            FinishedAction?.Invoke(this, ListFilterViewModel != null);
        }

        public void Dispose()
        {
        }
    }
}
