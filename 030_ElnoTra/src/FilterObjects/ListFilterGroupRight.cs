/*
 * Holds right entries of a list filter; active flags can be carried over from another right group
 * or set to one value for all.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupRight : ListFilterGroup
    {
        public ListFilterGroupRight()
        {
            RightFilters = new List<ListFilterObjectRight>();
        }

        /// <summary>
        /// Entries are paired by Ident, the LegitimateId text, so the Right value plays no part;
        /// only matches that are active in the other group are turned on.
        /// </summary>
        public override void MatchGroup(ListFilterGroup group){
            if (group is ListFilterGroupRight newRightGroup)
            {
                foreach (var currentRight in newRightGroup.RightFilters.Where(t => t.FilterActive == true).Select(tag => RightFilters.FirstOrDefault(t => t.Ident == tag.Ident)).Where(currentRight => currentRight != null))
                {
                    currentRight.FilterActive = true;
                }
            }
        }

        public List<ListFilterObjectRight> RightFilters { get; set; }
        public override void SetActive(bool? activeState)
        {
            if (RightFilters != null)
            {
                foreach (var right in RightFilters)
                {
                    right.FilterActive = activeState;
                }
            }
        }
    }
}
