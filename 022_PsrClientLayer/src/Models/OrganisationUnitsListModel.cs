using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Logic of the list of organisation units: the organisation units of the filter and the selected ones.
    /// </summary>
    public class OrganisationUnitsListModel : PsrDataListModelBase
    {
        private ListFilter _filter;

        public OrganisationUnitsListModel(ListFilter filter)
        {
            Filter = filter;
        }

        public ListFilter Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public AddRangeObservableCollection<JalrotorOrganisationUnit> OrganisationUnits { get; } = new AddRangeObservableCollection<JalrotorOrganisationUnit>();

        public AddRangeObservableCollection<JalrotorOrganisationUnit> SelectedOrganisationUnits { get; } = new AddRangeObservableCollection<JalrotorOrganisationUnit>();

        public void ChangeFilter(ListFilter filter) => Filter = filter;

        /// <summary>
        /// Loads the organisation units of the filter off the UI thread and replaces the list on the caller's context.
        /// </summary>
        public Task Load()
        {
            return Task.Run(() => Session.OrganisationUnitHandler.GetOrganisationUnitList(Filter)).ContinueWith(t =>
            {
                var items = t.GetAwaiter().GetResult() ?? new List<JalrotorOrganisationUnit>();
                SelectedOrganisationUnits.Clear();
                OrganisationUnits.Clear();
                OrganisationUnits.AddRange(items);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
