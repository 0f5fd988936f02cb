/*
 * Filter entry for one tag; Ident becomes the tag's Id text, and assigning null keeps the previous
 * Ident.
 */
using PelreTec.Structure;

namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectTag : ListFilterObject
    {
        private OmTag _tag;
        public OmTag Tag
        {
            get { return _tag; }
            set
            {
                _tag = value;
                if (_tag != null)
                {
                    Ident = _tag.Id.ToString();
                }
            }
        }
    }
}
