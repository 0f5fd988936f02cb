/*
 * Wraps an application-type filter object for binding. Its display text is a localized string
 * whose resource name is the name of the ApplicationType enum member.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectApplicationTypeBinding : ListFilterObjectBinding<ListFilterObjectApplicationType>
    {
        #region public static implicit
        /// <summary>
        /// Lets a service filter object be used wherever this binding is expected. Each conversion
        /// builds a new binding.
        /// </summary>
        public static implicit operator ListFilterObjectApplicationTypeBinding(ListFilterObjectApplicationType filterObjectApplicationType)
        {
            return new ListFilterObjectApplicationTypeBinding(filterObjectApplicationType);
        }
        #endregion public static implicit

        public ListFilterObjectApplicationTypeBinding(ListFilterObjectApplicationType filterObjectApplicationType)
            : base(filterObjectApplicationType)
        {
            // ApplicationType is read directly, so the argument must not be null.
            DisplayText = LanguageHelper.GetStringResourceByName(filterObjectApplicationType.ApplicationType.ToString(), typeof(ListFilterViewResource)); 
        }
    }
}
