using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupTriggerBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Each conversion yields a new binding with its own subscription, not a shared one.
        /// </summary>
        public static implicit operator ListFilterGroupTriggerBinding(ListFilterGroupTrigger filterGroupTrigger)
        {
            return new ListFilterGroupTriggerBinding(filterGroupTrigger);
        }
        public ListFilterGroupTriggerBinding(ListFilterGroupTrigger filterGroupTrigger) : base(filterGroupTrigger)
        {
            // When TriggerFilters is null, filterObjectBindingItems is null and TriggerBindings
            // stays empty.
            var filterObjectBindingItems = filterGroupTrigger.TriggerFilters?
                .Select((objectTrigger) =>
                {
                    return new ListFilterObjectTriggerBinding(objectTrigger);
                }).ToList();

            this.TriggerBindings = new AddRangeObservableCollection<ListFilterObjectTriggerBinding>();
            if (filterObjectBindingItems != null)
                TriggerBindings.AddRange(filterObjectBindingItems);
            // The handler is subscribed after the initial fill, so construction does not rewrite
            // TriggerFilters.
            this.TriggerBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectTriggerBinding> TriggerBindings { get; }

        /// <summary>
        /// Any notification rebuilds the full list; for two bindings it assigns a two-element list
        /// in collection order.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupTrigger)this.FilterGroup).TriggerFilters = (from t in TriggerBindings select t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            var filterGroup = (ListFilterGroupTrigger)this.FilterGroup;
            if (filterGroup == null)
                return;

            filterGroup.AndLinkedGroup = false;

            // Deactivating in place keeps the list instance, and no CollectionChanged is raised.
            filterGroup.TriggerFilters?.ForEach(i => i.FilterActive = false);
        }

        public void Dispose()
        {
            this.TriggerBindings.CollectionChanged -= OnCollectionChanged;
        }
    }
}
