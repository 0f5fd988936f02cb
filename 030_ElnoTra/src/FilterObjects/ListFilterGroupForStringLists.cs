/*
 * Base for groups whose entries are found by a search string; the derived groups only fix the
 * entry type.
 */
using System.Collections.Generic;

namespace ElnoTra.FilterObjects
{
    public abstract class ListFilterGroupForStringLists<T> : ListFilterGroup where T : ListFilterObjectByString
    {
        protected ListFilterGroupForStringLists()
        {
            SearchList = new List<T>();
        }

        public List<T> SearchList { get; set; }
        /// <summary>
        /// Adopts the other group's list itself rather than matching by Ident, so both groups then
        /// hold the same List object and later changes to it show in both.
        /// </summary>
        public override void MatchGroup(ListFilterGroup group){
            if (group is ListFilterGroupForStringLists<T> newSearchGroup)
            {
                SearchList = newSearchGroup.SearchList;
            }
        }

        public override void SetActive(bool? activeState)
        {
            if (SearchList != null)
            {
                foreach (var x in SearchList)
                {
                    x.FilterActive = activeState;
                }
            }
        }
    }
}
