/*
 * Binds a resetable filter group and keeps it in step with the UI. The constructor wraps each
 * resetable filter in a binding. Every later change to ResetableBindings rebuilds the group's
 * ResetableFilters from those bindings. Clear resets the group's AND link and filter flags.
 * Dispose detaches the change handler, so call it when the binding is dropped.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupDiscoveredAccountSourceResetableBinding : ListFilterGroupBinding, IDisposable
    {
        public static implicit operator ListFilterGroupDiscoveredAccountSourceResetableBinding(ListFilterGroupDiscoveredAccountSourceResetable filterGroup) => new ListFilterGroupDiscoveredAccountSourceResetableBinding(filterGroup);

        public ListFilterGroupDiscoveredAccountSourceResetableBinding(ListFilterGroupDiscoveredAccountSourceResetable filterGroup)
            : base(filterGroup)
        {
            var list = filterGroup.ResetableFilters?.Select(objectTriggerRead => new ListFilterObjectDiscoveredAccountSourceResetableBinding(objectTriggerRead)).ToList();

            ResetableBindings = new AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceResetableBinding>();
            if (list is not null)
            {
                ResetableBindings.AddRange(list);
            }

            // Subscribing only after AddRange keeps the initial fill from writing the list
            // straight back to the group.
            ResetableBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;
        public AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceResetableBinding> ResetableBindings { get; }

        /// <summary>
        /// Replaces the group's list with a new one holding each binding's ListFilterObject in
        /// collection order; for example, after one of three bindings is removed the group holds
        /// two filters. The direct cast throws if FilterGroup is not this group type.
        /// </summary>
        private void OnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupDiscoveredAccountSourceResetable)FilterGroup).ResetableFilters = ResetableBindings.Select(t => t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            if (FilterGroup is ListFilterGroupDiscoveredAccountSourceResetable filterGroup)
            {
                filterGroup.AndLinkedGroup = false;
                filterGroup.ResetableFilters?.ForEach(i => i.FilterActive = false);
            }
        }

        public void Dispose() => ResetableBindings.CollectionChanged -= OnCollectionChanged;
    }
}
