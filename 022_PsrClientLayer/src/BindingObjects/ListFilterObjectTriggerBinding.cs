/*
 * Wraps a trigger filter object for binding. Its display text is the localized name of its Trigger
 * value.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectTriggerBinding : ListFilterObjectBinding<ListFilterObjectTrigger>
    {
        public static implicit operator ListFilterObjectTriggerBinding(ListFilterObjectTrigger filterObjectTrigger)
        {
            return new ListFilterObjectTriggerBinding(filterObjectTrigger);
        }

        public ListFilterObjectTriggerBinding(ListFilterObjectTrigger filterObjectTrigger)
            : base(filterObjectTrigger)
        {
            // The name of the Trigger enum member is the resource key. The argument is read
            // without a null check.
            DisplayText = LanguageHelper.GetStringResourceByName(filterObjectTrigger.Trigger.ToString(), typeof(ListFilterViewResource)); 
        }
    }
}
