/*
 * Wraps a has-lock filter object for binding. Every instance shows one fixed localized label.
 */
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectHasLockBinding : ListFilterObjectBinding<ListFilterObjectHasLock>
    {
        #region public static implicit
        public static implicit operator ListFilterObjectHasLockBinding(ListFilterObjectHasLock filterObjectHasLock)
        {
            return new ListFilterObjectHasLockBinding(filterObjectHasLock);
        }
        #endregion public static implicit

        public ListFilterObjectHasLockBinding(ListFilterObjectHasLock filterObjectHasLock)
            : base(filterObjectHasLock)
        {
            // The label is the same for every instance, whatever the filter object holds.
            DisplayText = ListFilterViewResource.ListFilterGroupHasLockItem;
        }
    }
}
