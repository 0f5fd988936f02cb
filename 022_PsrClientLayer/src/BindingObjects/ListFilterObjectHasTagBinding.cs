/*
 * Wraps a has-tag filter object for binding. It shows a single fixed localized label.
 */
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectHasTagBinding : ListFilterObjectBinding<ListFilterObjectHasTag>
    {
        #region public static implicit
        public static implicit operator ListFilterObjectHasTagBinding(ListFilterObjectHasTag filterObjectHasTag)
        {
            return new ListFilterObjectHasTagBinding(filterObjectHasTag);
        }
        #endregion public static implicit

        public ListFilterObjectHasTagBinding(ListFilterObjectHasTag filterObjectHasTag)
            : base(filterObjectHasTag)
        {
            // Same label for every instance. The wrapped object's values are not read.
            DisplayText = ListFilterViewResource.ListFilterGroupHasTagItem;
        }
    }
}
