using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// Deletes a user or a group of the list; the handler refuses units kept by an Active Directory in master key mode.
        /// </summary>
        public void DeleteOrganisationUnit(Guid organisationUnitId)
        {
            var organisationUnit = OrganisationUnits.FirstOrDefault(o => o.Id == organisationUnitId);
            if (organisationUnit is JalrotorOrganisationUnitUser user)
                Session.OrganisationUnitHandler.DeleteOrganisationUnitUser(user);
            else if (organisationUnit is JalrotorOrganisationUnitGroup group)
                Session.OrganisationUnitHandler.DeleteOrganisationUnitGroup(group);
            else
                return;
            RunOnUiThread(() =>
            {
                OrganisationUnits.Remove(organisationUnit);
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, organisationUnit);
            });
        }
    }
}
