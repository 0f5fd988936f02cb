/*
 * Wraps a logbook-event filter object for binding. Its display text is the localized name of its
 * LogbookEvent value.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectLogbookEventBinding : ListFilterObjectBinding<ListFilterObjectLogbookEvent>
    {
        #region public static implicit
        public static implicit operator ListFilterObjectLogbookEventBinding(ListFilterObjectLogbookEvent filterObjectLogbookEvent)
        {
            return new ListFilterObjectLogbookEventBinding(filterObjectLogbookEvent);
        }
        #endregion public static implicit

        public ListFilterObjectLogbookEventBinding(ListFilterObjectLogbookEvent listFilterObjectLogbookEvent)
            : base(listFilterObjectLogbookEvent)
        {
            // LogbookEvent is read without a null check, so the argument must be non-null. The
            // enum member name is the resource key in the filter view resources.
            DisplayText = LanguageHelper.GetStringResourceByName(listFilterObjectLogbookEvent.LogbookEvent.ToString(), typeof(ListFilterViewResource)); 
        }
    }
}
