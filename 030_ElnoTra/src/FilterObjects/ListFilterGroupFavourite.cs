/*
 * Holds favourite entries of a list filter and syncs their state from another favourite group, or
 * sets one state on all of them.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupFavourite : ListFilterGroup
    {
        public ListFilterGroupFavourite()
        {
            FavouriteList = new List<ListFilterObjectFavourite>();
        }

        /// <summary>
        /// Unlike the other groups, this copies the state as it is: each entry here takes the
        /// FilterActive of the entry with the same Ident in the other group, whether true, false or
        /// null; entries with no match keep theirs.
        /// </summary>
        public override void MatchGroup(ListFilterGroup group){
            if (group is ListFilterGroupFavourite newFavouriteGroup)
            {
                foreach (var currentFavourite in FavouriteList)
                {
                    var currentFav = newFavouriteGroup.FavouriteList.FirstOrDefault(t => t.Ident == currentFavourite.Ident);
                    if (currentFav != null)
                    {
                        currentFavourite.FilterActive = currentFav.FilterActive;
                    }
                }
            }
        }

        public List<ListFilterObjectFavourite> FavouriteList { get; set; }
        public override void SetActive(bool? activeState)
        {
            if (FavouriteList != null)
            {
                foreach (var favourite in FavouriteList)
                {
                    favourite.FilterActive = activeState;
                }
            }
        }
    }
}
