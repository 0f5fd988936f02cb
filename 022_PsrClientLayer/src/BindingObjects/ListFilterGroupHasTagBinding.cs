using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupHasTagBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Every conversion creates a separate binding instance with its own handler.
        /// </summary>
        public static implicit operator ListFilterGroupHasTagBinding(ListFilterGroupHasTag filterGroupHasTag)
        {
            return new ListFilterGroupHasTagBinding(filterGroupHasTag);
        }
        public ListFilterGroupHasTagBinding(ListFilterGroupHasTag filterGroupHasTag) : base(filterGroupHasTag)
        {
            // A null HasTagItems yields no bindings and an empty HasTagBindings collection.
            var filterObjectBindingItems = filterGroupHasTag.HasTagItems?
                .Select((filterObjectHasTag) =>
                {
                    return new ListFilterObjectHasTagBinding(filterObjectHasTag);
                }).ToList();

            this.HasTagBindings = new AddRangeObservableCollection<ListFilterObjectHasTagBinding>();
            if (filterObjectBindingItems != null)
                HasTagBindings.AddRange(filterObjectBindingItems);
            // The handler is attached after AddRange, so the initial population does not reassign
            // HasTagItems.
            this.HasTagBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectHasTagBinding> HasTagBindings { get; }

        /// <summary>
        /// The whole list is rebuilt on every notification, not patched by the event arguments, so
        /// any change kind yields a consistent order.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupHasTag)this.FilterGroup).HasTagItems = (from t in HasTagBindings select t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            var filterGroup = (ListFilterGroupHasTag)this.FilterGroup;
            if (filterGroup == null)
                return;

            filterGroup.AndLinkedGroup = false;

            // Only FilterActive changes here, so this does not raise CollectionChanged.
            filterGroup.HasTagItems?.ForEach(i => i.FilterActive = false);
        }

        public void Dispose()
        {
            // Unsubscribing stops further write-backs to the model group.
            this.HasTagBindings.CollectionChanged -= OnCollectionChanged;
        }
    }
}
