/*
 * Wraps a deactivated-state filter object for binding. It always shows one fixed localized label.
 */
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDeactivatedBinding : ListFilterObjectBinding<ListFilterObjectDeactivated>
    {
        #region public static implicit
        public static implicit operator ListFilterObjectDeactivatedBinding(ListFilterObjectDeactivated filterObjectDeactivated)
        {
            return new ListFilterObjectDeactivatedBinding(filterObjectDeactivated);
        }
        #endregion public static implicit

        public ListFilterObjectDeactivatedBinding(ListFilterObjectDeactivated filterObjectDeactivated)
            : base(filterObjectDeactivated)
        {
            // The label does not depend on the filter object's contents, so every instance shows
            // the same deactivated-item text.
            DisplayText = ListFilterViewResource.ListFilterGroupDeactivatedItem;
        }
    }
}
