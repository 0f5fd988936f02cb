/*
 * Wraps a form filter object for binding.
 */
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectFormBinding : ListFilterObjectBinding<ListFilterObjectForm>
    {
        #region public static implicit
        public static implicit operator ListFilterObjectFormBinding(ListFilterObjectForm listFilterObjectForm)
        {
            return new ListFilterObjectFormBinding(listFilterObjectForm);
        }
        #endregion public static implicit

        /// <summary>
        /// Only forwards to the base constructor. This subclass sets no display text.
        /// </summary>
        public ListFilterObjectFormBinding(ListFilterObjectForm listFilterObjectForm)
            : base(listFilterObjectForm)
        {

        }
    }
}
