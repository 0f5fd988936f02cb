/*
 * Wraps a discovered-account-source-types filter group so the UI can bind to one binding per type
 * filter. The collection is filled once in the constructor and is not observed afterwards. Clear
 * resets the group's AND link and each type filter's FilterActive flag.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupDiscoveredAccountSourceTypesBinding : ListFilterGroupBinding, IDisposable
    {
        public static implicit operator ListFilterGroupDiscoveredAccountSourceTypesBinding(ListFilterGroupDiscoveredAccountSourceTypes accountSourceTypes)
            => new ListFilterGroupDiscoveredAccountSourceTypesBinding(accountSourceTypes);

        public ListFilterGroupDiscoveredAccountSourceTypesBinding(ListFilterGroupDiscoveredAccountSourceTypes accountSourceTypes)
            : base(accountSourceTypes)
        {
            // Each DiscoveredTypeFilters entry becomes one
            // ListFilterObjectDiscoveredAccountSourceTypeBinding; a null list gives null and
            // leaves the collection empty.
            var list = accountSourceTypes.DiscoveredTypeFilters?.Select(sourceType => new ListFilterObjectDiscoveredAccountSourceTypeBinding(sourceType)).ToList();
            AccountSourceBindings = new AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceTypeBinding>();
            
            if (list is not null)
            {
                AccountSourceBindings.AddRange(list);
            }
        }

        public override bool AllowChangeAndLinkedGroup => true;
        public AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceTypeBinding> AccountSourceBindings { get; }

        public override void Clear() {
            // The type check makes Clear a no-op for other groups; when it matches, flags are
            // changed on the group's filter objects.
            if (FilterGroup is ListFilterGroupDiscoveredAccountSourceTypes filterGroup)
            {
                filterGroup.AndLinkedGroup = false;
                filterGroup.AndLinkedGroup = false;
                filterGroup.DiscoveredTypeFilters?.ForEach(i => i.FilterActive = false);
            }
        }

        public void Dispose() { }
    }
}
