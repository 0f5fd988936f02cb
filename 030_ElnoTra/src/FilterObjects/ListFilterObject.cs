/*
 * Base filter entry: a three-state active flag, false by default, and the Ident used to pair
 * entries across groups.
 */
namespace ElnoTra.FilterObjects
{
    public class ListFilterObject
    {
        public ListFilterObject()
        {
            FilterActive = false;
        }
        public bool? FilterActive { get; set; }
        public string Ident { get; set; }
    }
}
