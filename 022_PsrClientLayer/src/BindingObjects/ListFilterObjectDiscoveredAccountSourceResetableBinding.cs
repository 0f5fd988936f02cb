/*
 * Wraps the resetable flag filter object of a discovered account source for binding. It chooses
 * between two fixed localized labels, one for true and one for false.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDiscoveredAccountSourceResetableBinding : 
        ListFilterObjectBinding<ListFilterObjectDiscoveredAccountSourceResetable>
    {
        public static implicit operator ListFilterObjectDiscoveredAccountSourceResetableBinding(
            ListFilterObjectDiscoveredAccountSourceResetable filterObject)
        {
            return new ListFilterObjectDiscoveredAccountSourceResetableBinding(filterObject);
        }

        public ListFilterObjectDiscoveredAccountSourceResetableBinding(
            ListFilterObjectDiscoveredAccountSourceResetable filterObject) : base(filterObject)
        {
            // Resetable is read directly, so filterObject must not be null. For example, true
            // gives the ...ResetableTrue text and false gives the ...ResetableFalse text.
            DisplayText = filterObject.Resetable 
                ? ListFilterViewResource.ListFilterObjectDiscoveredAccountSourceResetableTrue
                : ListFilterViewResource.ListFilterObjectDiscoveredAccountSourceResetableFalse;
        }
    }
}
