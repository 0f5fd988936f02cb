/*
 * Wraps the transferred-to-container filter object of a discovered account source for binding. It
 * uses one fixed checkbox label as its display text.
 */
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDiscoveredAccountSourceTransferedToContainerBinding :
        ListFilterObjectBinding<ListFilterObjectDiscoveredAccountSourceTransferedToContainer>
    {
        public static implicit operator ListFilterObjectDiscoveredAccountSourceTransferedToContainerBinding
            (ListFilterObjectDiscoveredAccountSourceTransferedToContainer transferedToContainer)
        {
            return new ListFilterObjectDiscoveredAccountSourceTransferedToContainerBinding(transferedToContainer);
        }

        public ListFilterObjectDiscoveredAccountSourceTransferedToContainerBinding(
            ListFilterObjectDiscoveredAccountSourceTransferedToContainer transferedToContainer) : base(
            transferedToContainer)
        {
            // The text comes from a fixed resource and does not depend on the wrapped object. The
            // argument is passed to the base binding only.
            DisplayText = ListFilterViewResource.TransferedToContainerCheckboxText;
        }
    }
}
