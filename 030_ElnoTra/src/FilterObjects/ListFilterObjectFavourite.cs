/*
 * Filter entry for the favourite flag; Ident becomes "True" or "False", so entries pair by the
 * flag value alone.
 */
namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectFavourite : ListFilterObject
    {
        private bool _isFavourite;
        public bool Favourite
        {
            get { return _isFavourite; }
            set
            {
                _isFavourite = value;
                Ident = _isFavourite.ToString();
            }
        }
    }
}
