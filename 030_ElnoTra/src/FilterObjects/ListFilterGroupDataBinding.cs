/*
 * Holds data-binding entries of a list filter; MatchGroup turns on entries that are active in
 * another binding group and SetActive puts one state on all of them, both paired by Ident.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupDataBinding : ListFilterGroup
    {
        public ListFilterGroupDataBinding()
        {
            BindingFilters = new List<ListFilterObjectDataBinding>();
        }

        /// <summary>
        /// Entries here that are not active in the other group keep their current state; e.g. other
        /// {X on}, here {X off, Y on} leaves both X and Y on.
        /// </summary>
        public override void MatchGroup(ListFilterGroup group)
        {
            if (group is ListFilterGroupDataBinding newBindingGroup)
            {
                foreach (var currentBinding in newBindingGroup.BindingFilters.Where(t => t.FilterActive == true).Select(binding => BindingFilters.FirstOrDefault(t => t.Ident == binding.Ident)).Where(currentBinding => currentBinding != null))
                {
                    currentBinding.FilterActive = true;
                }
            }
        }

        public List<ListFilterObjectDataBinding> BindingFilters { get; set; }
        public override void SetActive(bool? activeState)
        {
            if (BindingFilters != null)
            {
                foreach (var appType in BindingFilters)
                {
                    appType.FilterActive = activeState;
                }
            }
        }
    }
}
