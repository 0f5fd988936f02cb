/*
 * Wraps a trigger-type filter object for binding. It shows the localized name of its TriggerType
 * value.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectTriggerTypeBinding : ListFilterObjectBinding<ListFilterObjectTriggerType>
    {
        public static implicit operator ListFilterObjectTriggerTypeBinding(ListFilterObjectTriggerType filterObjectTriggerType)
        {
            return new ListFilterObjectTriggerTypeBinding(filterObjectTriggerType);
        }

        public ListFilterObjectTriggerTypeBinding(ListFilterObjectTriggerType filterObjectTriggerType)
            : base(filterObjectTriggerType)
        {
            // The TriggerType member name selects the resource string. There is no null guard
            // here, so the argument must be set.
            DisplayText = LanguageHelper.GetStringResourceByName(filterObjectTriggerType.TriggerType.ToString(), typeof(ListFilterViewResource)); 
        }
    }
}
