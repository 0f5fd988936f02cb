/*
 * Wraps a valid-state filter object for binding. It shows the localized name of its State value.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectValidStateBinding : ListFilterObjectBinding<ListFilterObjectValidState>
    {
        public static implicit operator ListFilterObjectValidStateBinding(ListFilterObjectValidState filterObjectValidState)
        {
            return new ListFilterObjectValidStateBinding(filterObjectValidState);
        }

        public ListFilterObjectValidStateBinding(ListFilterObjectValidState filterObjectValidState)
            : base(filterObjectValidState)
        {
            // A null argument gets an empty text without a lookup. Otherwise the name of the State
            // enum member is the resource key.
            DisplayText = filterObjectValidState == null 
                ? string.Empty 
                : LanguageHelper.GetStringResourceByName(filterObjectValidState.State.ToString(), typeof(ListFilterViewResource)); 
        }
    }
}
