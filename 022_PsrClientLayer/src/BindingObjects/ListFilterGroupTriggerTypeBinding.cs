using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupTriggerTypeBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Each implicit conversion constructs a fresh binding that subscribes independently.
        /// </summary>
        public static implicit operator ListFilterGroupTriggerTypeBinding(ListFilterGroupTriggerType filterGroupTriggerType)
        {
            return new ListFilterGroupTriggerTypeBinding(filterGroupTriggerType);
        }
        public ListFilterGroupTriggerTypeBinding(ListFilterGroupTriggerType filterGroupTriggerType) : base(filterGroupTriggerType)
        {
            // A missing TriggerTypeFilters list gives an empty TriggerTypeBindings collection.
            var filterObjectBindingItems = filterGroupTriggerType.TriggerTypeFilters?
                .Select((objectTriggerType) =>
                {
                    return new ListFilterObjectTriggerTypeBinding(objectTriggerType);
                }).ToList();

            this.TriggerTypeBindings = new AddRangeObservableCollection<ListFilterObjectTriggerTypeBinding>();
            if (filterObjectBindingItems != null)
                TriggerTypeBindings.AddRange(filterObjectBindingItems);
            // The handler is attached last, so the initial AddRange does not trigger a write-back.
            this.TriggerTypeBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectTriggerTypeBinding> TriggerTypeBindings { get; }

        /// <summary>
        /// The list is rebuilt on every change; removing one of three bindings assigns a new
        /// two-item list in collection order.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupTriggerType)this.FilterGroup).TriggerTypeFilters = (from t in TriggerTypeBindings select t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            var filterGroup = (ListFilterGroupTriggerType)this.FilterGroup;
            if (filterGroup == null)
                return;

            filterGroup.AndLinkedGroup = false;

            // Only FilterActive is reset, so the collection raises no change and the list keeps
            // its items.
            filterGroup.TriggerTypeFilters?.ForEach(i => i.FilterActive = false);
        }

        public void Dispose()
        {
            this.TriggerTypeBindings.CollectionChanged -= OnCollectionChanged;
        }
    }
}
