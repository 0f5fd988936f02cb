/*
 * Holds organisation-unit-type entries of a list filter, paired by Ident, and lets their flags be
 * merged from another group or set all at once.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupOrganisationUnitType : ListFilterGroup
    {
        public ListFilterGroupOrganisationUnitType()
        {
            TypeFilters = new List<ListFilterObjectOrganisationUnitType>();
        }

        /// <summary>
        /// Merging only adds: an entry here is set true when an entry with the same Ident is active
        /// in the other group; if the group passed in is of another type, nothing happens.
        /// </summary>
        public override void MatchGroup(ListFilterGroup group){
            if (group is ListFilterGroupOrganisationUnitType newTypeGroup)
            {
                foreach (var currentType in newTypeGroup.TypeFilters.Where(t => t.FilterActive == true).Select(tag => TypeFilters.FirstOrDefault(t => t.Ident == tag.Ident)).Where(currentType => currentType != null))
                {
                    currentType.FilterActive = true;
                }
            }            
        }

        public List<ListFilterObjectOrganisationUnitType> TypeFilters { get; set; }
        public override void SetActive(bool? activeState)
        {
            if (TypeFilters != null)
            {
                foreach (var appType in TypeFilters)
                {
                    appType.FilterActive = activeState;
                }
            }
        }
    }
}
