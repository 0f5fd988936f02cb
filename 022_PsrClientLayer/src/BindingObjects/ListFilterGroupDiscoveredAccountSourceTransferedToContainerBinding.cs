/*
 * Presents a transferred-to-container filter group as an observable collection of per-filter
 * bindings and lets Clear reset it. Bindings are created once, in one AddRange call, from
 * TransferedToContainerFilters. The collection has no change handler, so edits to ItemBindings do
 * not reach the group's filter list.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupDiscoveredAccountSourceTransferedToContainerBinding : ListFilterGroupBinding, IDisposable
    {
        public static implicit operator ListFilterGroupDiscoveredAccountSourceTransferedToContainerBinding(ListFilterGroupDiscoveredAccountSourceTransferedToContainer transferedToContainer)
            => new ListFilterGroupDiscoveredAccountSourceTransferedToContainerBinding(transferedToContainer);

        public ListFilterGroupDiscoveredAccountSourceTransferedToContainerBinding(ListFilterGroupDiscoveredAccountSourceTransferedToContainer transferedToContainer)
            : base(transferedToContainer)
        {
            // A null filter list gives no bindings; otherwise there is one binding per filter, in
            // source order.
            var list = transferedToContainer.TransferedToContainerFilters?.Select(c => new ListFilterObjectDiscoveredAccountSourceTransferedToContainerBinding(c)).ToList();

            ItemBindings = new AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceTransferedToContainerBinding>();
            if (list is not null)
            {
                ItemBindings.AddRange(list);
            }
        }

        public override bool AllowChangeAndLinkedGroup => true;
        public AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceTransferedToContainerBinding> ItemBindings { get; }

        public override void Clear()
        {
            // When FilterGroup holds the expected type, this drops the AND link and sets
            // FilterActive false on every filter the group still lists.
            if (FilterGroup is ListFilterGroupDiscoveredAccountSourceTransferedToContainer filterGroup)
            {
                filterGroup.AndLinkedGroup = false;
                filterGroup.AndLinkedGroup = false;
                filterGroup.TransferedToContainerFilters?.ForEach(i => i.FilterActive = false);
            }
        }

        /// <summary>
        /// No handler is attached in this class, so Dispose has nothing to detach.
        /// </summary>
        public void Dispose() { }
    }
}
