/*
 * Wraps a trigger read-type filter object for binding. It shows the localized name of its ReadType
 * value.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectTriggerReadBinding : ListFilterObjectBinding<ListFilterObjectTriggerRead>
    {
        public static implicit operator ListFilterObjectTriggerReadBinding(ListFilterObjectTriggerRead filterObjectTriggerRead)
        {
            return new ListFilterObjectTriggerReadBinding(filterObjectTriggerRead);
        }

        public ListFilterObjectTriggerReadBinding(ListFilterObjectTriggerRead filterObjectTriggerRead)
            : base(filterObjectTriggerRead)
        {
            // ReadType's member name is used as the resource key in the filter view resources. The
            // argument must be non-null.
            DisplayText = LanguageHelper.GetStringResourceByName(filterObjectTriggerRead.ReadType.ToString(), typeof(ListFilterViewResource)); 
        }
    }
}
