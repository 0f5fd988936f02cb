/*
 * Wraps a tag filter object for binding.
 */
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectTagBinding : ListFilterObjectBinding<ListFilterObjectTag>
    {
        #region public static implicit
        public static implicit operator ListFilterObjectTagBinding(ListFilterObjectTag filterObjectTag)
        {
            return new ListFilterObjectTagBinding(filterObjectTag);
        }
        #endregion public static implicit

        /// <summary>
        /// Only forwards to the base constructor. No display text is set by this subclass.
        /// </summary>
        public ListFilterObjectTagBinding(ListFilterObjectTag filterObjectTag)
            : base(filterObjectTag)
        {

        }
    }
}
