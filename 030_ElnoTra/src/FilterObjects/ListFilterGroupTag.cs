/*
 * Holds tag entries of a list filter; MatchGroup turns on tags active in another tag group and
 * SetActive gives all tags one state.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupTag : ListFilterGroup
    {
        public ListFilterGroupTag()
        {
            TagList = new List<ListFilterObjectTag>();
        }

        /// <summary>
        /// Pairing is by Ident, the tag Id text; tags here that are inactive or absent in the other
        /// group keep their current state.
        /// </summary>
        public override void MatchGroup(ListFilterGroup group){
            if (group is ListFilterGroupTag newTagGroup)
            {
                foreach (var currentTag in newTagGroup.TagList.Where(t => t.FilterActive == true).Select(tag => TagList.FirstOrDefault(t => t.Ident == tag.Ident)).Where(currentTag => currentTag != null))
                {
                    currentTag.FilterActive = true;
                }
            }
        }

        public List<ListFilterObjectTag> TagList { get; set; }
        public override void SetActive(bool? activeState)
        {
            if (TagList != null)
            {
                foreach (var tag in TagList)
                {
                    tag.FilterActive = activeState;
                }
            }
        }
    }
}
