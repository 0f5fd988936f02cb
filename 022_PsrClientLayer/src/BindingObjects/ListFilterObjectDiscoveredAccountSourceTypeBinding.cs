/*
 * Wraps a discovered-account-source type filter object for binding. It takes its display text from
 * the discovery service list model.
 */
using PsrClientLayer.Models;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDiscoveredAccountSourceTypeBinding : 
        ListFilterObjectBinding<ListFilterObjectDiscoveredAccountSourceTypes>
    {
        public static implicit operator ListFilterObjectDiscoveredAccountSourceTypeBinding(ListFilterObjectDiscoveredAccountSourceTypes accountSourceType)
        {
            return new ListFilterObjectDiscoveredAccountSourceTypeBinding(accountSourceType);
        }

        public ListFilterObjectDiscoveredAccountSourceTypeBinding(
            ListFilterObjectDiscoveredAccountSourceTypes sourceType) : base(sourceType)
        {
            // A null argument gets an empty text. Otherwise the text comes from
            // DiscoveryServiceListModel for the DiscoveredType value, not from the filter view
            // resources.
            DisplayText = sourceType == null
                ? string.Empty
                : DiscoveryServiceListModel.GetDisplayTextOfAccountSource(sourceType.DiscoveredType);
        }
    }
}
