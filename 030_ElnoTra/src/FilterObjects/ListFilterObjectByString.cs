/*
 * Base entry for search-string filters; setting Search sets Ident to the search text plus
 * "_ident", e.g. "pdf" gives "pdf_ident".
 */
namespace ElnoTra.FilterObjects
{
    public abstract class ListFilterObjectByString : ListFilterObject
    {
        private string _search;
        public string Search
        {
            get
            {
                return _search;
            }
            set
            {
                _search = value;
                Ident = _search + "_ident";
            }
        }
    }
}
