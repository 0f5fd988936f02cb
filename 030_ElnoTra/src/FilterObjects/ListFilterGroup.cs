/*
 * Defines the filter groups that ListFilter.MatchFilter pairs by runtime type. Each subclass takes
 * state from a group of its own type in MatchGroup and sets the active flag of its entries in
 * SetActive. MatchGroup ignores a group of another type. The data-object group only switches
 * matching entries on, while the organisation-unit group takes over the other group's filter
 * object.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects {
    public abstract class ListFilterGroup {
        protected ListFilterGroup() {}

        public bool Expanded { set; get; }
        public bool AndLinkedGroup { get; set; }

        public abstract void MatchGroup(ListFilterGroup group);
        public abstract void SetActive(bool? activeState);
    }

    public class ListFilterGroupDataObject : ListFilterGroup {
        public ListFilterGroupDataObject() {
            DataObjectFilters = new List<ListFilterObjectDataObject>();
        }

        public override void MatchGroup(ListFilterGroup group) {
            if(!(group is ListFilterGroupDataObject compareGroup)) {
                return;
            }
            // Only entries whose FilterActive is exactly true count, so false and null are
            // skipped. Entries are matched by Ident and switched on, but none are switched off or
            // added. Entries already active here stay active.
            var enabledFilters = compareGroup.DataObjectFilters
                .Where(t => t.FilterActive == true);
            var currentFilters = enabledFilters
                .Select(tag => DataObjectFilters.FirstOrDefault(t => t.Ident == tag.Ident))
                .Where(currentType => currentType != null);
            foreach(var currentType in currentFilters) {
                currentType.FilterActive = true;
            }
        }

        public override void SetActive(bool? activeState) {
            // A null list is left alone instead of throwing.
            if(DataObjectFilters != null) {
                foreach(var fieldset in DataObjectFilters) {
                    fieldset.FilterActive = activeState;
                }
            }
        }

        public List<ListFilterObjectDataObject> DataObjectFilters { get; set; }
    }

    public class ListFilterGroupOrganisationUnit : ListFilterGroup {
        public ListFilterGroupOrganisationUnit() {
            OrganisationUnitFilter = new ListFilterObjectOrganisationUnit();
            CheckRights = true;
        }

        public override void MatchGroup(ListFilterGroup group) {
            if(!(group is ListFilterGroupOrganisationUnit compareGroup)) {
                return;
            }

            // The other group's filter object is taken by reference, so both groups share one
            // instance afterwards.
            OrganisationUnitFilter = compareGroup.OrganisationUnitFilter;
        }

        public override void SetActive(bool? activeState) {
            if(OrganisationUnitFilter != null) {
                OrganisationUnitFilter.FilterActive = activeState;
            }
        }

        public ListFilterObjectOrganisationUnit OrganisationUnitFilter { get; set; }
        public bool CheckRights { get; set; }
    }
}
