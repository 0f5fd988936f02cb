/*
 * Holds the application-type entries of a list filter, carries active flags over from another
 * group of the same type, and sets one state on every entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupApplicationType : ListFilterGroup
    {
        public ListFilterGroupApplicationType()
        {
            ApplicationTypeFilters = new List<ListFilterObjectApplicationType>();
        }

        /// <summary>
        /// Only switches entries on, never off: each active entry of the other group turns on the
        /// first entry here with the same Ident; unmatched ones are skipped, and a group of another
        /// type changes nothing.
        /// </summary>
        public override void MatchGroup(ListFilterGroup group){
            if (group is ListFilterGroupApplicationType newAppTypeGroup)
            {
                foreach (var currentType in newAppTypeGroup.ApplicationTypeFilters.Where(t => t.FilterActive == true).Select(tag => ApplicationTypeFilters.FirstOrDefault(t => t.Ident == tag.Ident)).Where(currentType => currentType != null))
                {
                    currentType.FilterActive = true;
                }
            }            
        }

        public List<ListFilterObjectApplicationType> ApplicationTypeFilters { get; set; }
        public override void SetActive(bool? activeState)
        {
            if (ApplicationTypeFilters != null)
            {
                foreach (var appType in ApplicationTypeFilters)
                {
                    appType.FilterActive = activeState;
                }
            }
        }
    }
}
