/*
 * Content search entry with flags for also searching tags and organisation units.
 */
namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectContent : ListFilterObjectByString
    {
        private string _extendedSearch;
        public bool SearchTags { get; set; }
        public bool SearchOrganisationUnits { get; set; }
        public string ExtendedSearch
        {
            get
            {
                return _extendedSearch;
            }
            // Ident uses the current Search, so set Search first: Search then ExtendedSearch gives
            // Search + ExtendedSearch + "_ident", while setting Search afterwards leaves only
            // Search + "_ident".
            set
            {
                _extendedSearch = value;
                Ident = Search + _extendedSearch + "_ident";
            }
        }
    }
}
