/*
 * Wraps a favourite filter object for binding. Every instance shows the same localized
 * favourite-item label.
 */
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectFavouriteBinding : ListFilterObjectBinding<ListFilterObjectFavourite>
    {
        #region public static implicit
        public static implicit operator ListFilterObjectFavouriteBinding(ListFilterObjectFavourite filterObjectFavourite)
        {
            return new ListFilterObjectFavouriteBinding(filterObjectFavourite);
        }
        #endregion public static implicit

        public ListFilterObjectFavouriteBinding(ListFilterObjectFavourite filterObjectFavourite)
            : base(filterObjectFavourite)
        {
            // Fixed text, independent of the wrapped filter object.
            DisplayText = ListFilterViewResource.ListFilterGroupFavouriteItem;
        }
    }
}
