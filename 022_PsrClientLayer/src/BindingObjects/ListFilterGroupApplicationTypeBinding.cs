/*
 * Exposes the ApplicationTypeFilters of a ListFilterGroupApplicationType as an observable
 * collection of item bindings. Any change to that collection is written back to the model as a
 * newly built list. Clear resets the group in place, and Dispose detaches the write-back handler.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupApplicationTypeBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Each conversion builds a new binding with its own subscription, so converting the same
        /// group twice gives two independent objects.
        /// </summary>
        public static implicit operator ListFilterGroupApplicationTypeBinding(ListFilterGroupApplicationType filterGroupApplicationType)
        {
            return new ListFilterGroupApplicationTypeBinding(filterGroupApplicationType);
        }
        public ListFilterGroupApplicationTypeBinding(ListFilterGroupApplicationType filterGroupApplicationType) : base(filterGroupApplicationType)
        {
            // A null model list leaves filterObjectBindingItems null, and TypeBindings then starts
            // empty.
            var filterObjectBindingItems = filterGroupApplicationType.ApplicationTypeFilters?
                .Select((objectTriggerType) =>
                {
                    return new ListFilterObjectApplicationTypeBinding(objectTriggerType);
                }).ToList();

            this.TypeBindings = new AddRangeObservableCollection<ListFilterObjectApplicationTypeBinding>();
            if (filterObjectBindingItems != null)
                TypeBindings.AddRange(filterObjectBindingItems);
            // The handler is attached only after AddRange, so the initial fill does not write the
            // list straight back to the model.
            this.TypeBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectApplicationTypeBinding> TypeBindings { get; }

        /// <summary>
        /// Rebuilds the model list from each binding's ListFilterObject in collection order,
        /// whatever the kind of change. An emptied collection leaves an empty list, not null.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupApplicationType)this.FilterGroup).ApplicationTypeFilters = (from t in TypeBindings select t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            // This is a direct cast, so a FilterGroup of another type throws instead of reaching
            // the null check.
            var filterGroup = (ListFilterGroupApplicationType)this.FilterGroup;
            if (filterGroup == null)
                return;

            filterGroup.AndLinkedGroup = false;

            // Items are only deactivated, not removed, so CollectionChanged does not fire and the
            // model list stays the same instance.
            filterGroup.ApplicationTypeFilters?.ForEach(i => i.FilterActive = false);
        }

        public void Dispose()
        {
            this.TypeBindings.CollectionChanged -= OnCollectionChanged;
        }
    }
}
