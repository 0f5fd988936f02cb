/*
 * Holds paging settings, an id, two time ranges and a list of typed filter groups, and can merge
 * another filter's groups into its own. MatchFilter pairs groups by their runtime type and by the
 * order in which they appear. Surplus groups from the other filter are appended, paired groups
 * copy its flags and merge through each group's MatchGroup, and groups whose type the other filter
 * lacks are dropped at the end. AddParent appends to FilterGroups, which the constructor creates,
 * so a caller that sets it to null breaks both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects {
    public class ListFilter {
        public ListFilter() {
            FilterGroups = new List<ListFilterGroup>();
        }

        /// <summary>
        /// Per-type counts of both lists are taken before any group is appended, so the comparison
        /// below is based on the starting sizes.
        /// </summary>
        public void MatchFilter(ListFilter filter) {
            //Group count
            var currentGroupCounter = new Dictionary<Type, int>();
            var compareGroupCounter = new Dictionary<Type, int>();
            var mergeGroupCounter = new Dictionary<Type, int>();

            //Fill counter
            foreach(var currentGroup in FilterGroups) {
                if(!currentGroupCounter.ContainsKey(currentGroup.GetType())) {
                    currentGroupCounter.Add(currentGroup.GetType(), 0);
                }

                currentGroupCounter[currentGroup.GetType()] += 1;
            }
            foreach(var compareGroup in filter.FilterGroups) {
                if(!compareGroupCounter.ContainsKey(compareGroup.GetType())) {
                    compareGroupCounter.Add(compareGroup.GetType(), 0);
                }

                compareGroupCounter[compareGroup.GetType()] += 1;
            }

            // Example: this filter has one group of type D and the other has two. The first D from
            // the other filter finds count 1 below 2, so it is appended and the count becomes 2.
            // The second D finds 2 not below 2, so it merges into this filter's first D at merge
            // index 0.
            foreach(var compareGroup in filter.FilterGroups) {
                var grpType = compareGroup.GetType();

                //add missing counter
                if(!currentGroupCounter.ContainsKey(grpType)) {
                    currentGroupCounter.Add(grpType, 0);
                }

                //(1) If the grp has one filter entry more, we add the whole group
                if(currentGroupCounter[grpType] < compareGroupCounter[grpType]) {
                    currentGroupCounter[grpType]++;
                    // The other filter's group object itself is added, so both filters now hold
                    // and change the same instance.
                    FilterGroups.Add(compareGroup);
                } else {
                    //(2) Merge group item
                    if(!mergeGroupCounter.ContainsKey(grpType)) {
                        mergeGroupCounter.Add(grpType, 0);
                    }
                    // Picks the nth group of this type in list order, where n is the number of
                    // merges done so far for the type. Appended groups sit at the end of the list,
                    // so groups that were already here are paired first.
                    var currentGroup = FilterGroups.Where(g => g.GetType() == grpType)
                        .ElementAtOrDefault(mergeGroupCounter[grpType]++);
                    // When there is no nth group of this type, the merge is skipped.
                    if(currentGroup != null) {
                        currentGroup.AndLinkedGroup = compareGroup.AndLinkedGroup;
                        currentGroup.Expanded = compareGroup.Expanded;
                        currentGroup.MatchGroup(compareGroup);
                    }
                }
            }

            //Remove group, with no elements, when empty
            FilterGroups = FilterGroups.Where(g => filter.FilterGroups.Any(cg => cg.GetType() == g.GetType()))
                .ToList();
        }

        public int First { get; set; }
        public int PageSize { get; set; }
        public int Page { get; set; }
        public string PageOrder { get; set; }
        public bool PageOrderAsc { get; set; }
        public Guid? DataId { get; set; }
        public DateTime? TimeStampFrom { get; set; }
        public DateTime? TimeStampTo { get; set; }
        public DateTime? ValidTimeStampFrom { get; set; }
        public DateTime? ValidTimeStampTo { get; set; }
        public List<ListFilterGroup> FilterGroups { get; set; }
        public bool SaveFilter { get; set; }

        /// <summary>
        /// Each call appends a new organisation-unit group that is switched on, so repeated calls
        /// stack groups instead of replacing earlier ones.
        /// </summary>
        public void AddParent(Guid parentId, bool includeSubOrganisationUnit, bool checkRights) {
            var group = new ListFilterGroupOrganisationUnit();
            group.OrganisationUnitFilter.SelectedOrganisationUnitId = parentId;
            group.OrganisationUnitFilter.IncludeSubOrganisationUnit = includeSubOrganisationUnit;
            group.OrganisationUnitFilter.FilterActive = true;
            group.CheckRights = checkRights;
            FilterGroups.Add(group);
        }
    }
}
