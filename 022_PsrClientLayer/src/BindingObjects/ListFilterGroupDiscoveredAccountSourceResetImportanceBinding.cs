/*
 * Exposes a reset-importance filter group to the UI as an observable collection of per-filter
 * bindings, built once in the constructor. Clear switches off the group's AND link and every
 * reset-importance filter. The collection is filled in one AddRange batch and has no change
 * handler, so editing it leaves the group's filter list unchanged.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupDiscoveredAccountSourceResetImportanceBinding : ListFilterGroupBinding, IDisposable
    {
        public static implicit operator ListFilterGroupDiscoveredAccountSourceResetImportanceBinding(ListFilterGroupDiscoveredAccountSourceResetImportance resetImportance)
            => new ListFilterGroupDiscoveredAccountSourceResetImportanceBinding(resetImportance);

        public ListFilterGroupDiscoveredAccountSourceResetImportanceBinding(ListFilterGroupDiscoveredAccountSourceResetImportance resetImportance)
            : base(resetImportance)
        {
            // Two filters give two bindings in the same order, and a null filter list gives none.
            var list = resetImportance.ResetImportanceFilters?.Select(s => new ListFilterObjectDiscoveredAccountSourceResetImportanceBinding(s)).ToList();
            
            ResetImportanceBindings = new AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceResetImportanceBinding>();
            if (list is not null)
            {
                ResetImportanceBindings.AddRange(list);
            }
        }

        public override bool AllowChangeAndLinkedGroup => true;
        public AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceResetImportanceBinding> ResetImportanceBindings { get; }

        public override void Clear()
        {
            // The pattern check makes Clear a no-op for any other group type. The FilterActive
            // flags are set on the group's own filter objects, which the bindings were built from.
            if (FilterGroup is ListFilterGroupDiscoveredAccountSourceResetImportance filterGroup)
            {
                filterGroup.AndLinkedGroup = false;
                filterGroup.AndLinkedGroup = false;
                filterGroup.ResetImportanceFilters?.ForEach(i => i.FilterActive = false);
            }
        }

        public void Dispose() { }
    }
}
