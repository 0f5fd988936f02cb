using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupTriggerReadBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Converting allocates a new binding, and each instance subscribes separately.
        /// </summary>
        public static implicit operator ListFilterGroupTriggerReadBinding(ListFilterGroupTriggerRead filterGroupTriggerRead)
        {
            return new ListFilterGroupTriggerReadBinding(filterGroupTriggerRead);
        }
        public ListFilterGroupTriggerReadBinding(ListFilterGroupTriggerRead filterGroupTrigger) : base(filterGroupTrigger)
        {
            // A null TriggerRead produces no bindings, so TriggerReadBindings starts empty.
            var filterObjectBindingItems = filterGroupTrigger.TriggerRead?
                .Select((objectTriggerRead) =>
                {
                    return new ListFilterObjectTriggerReadBinding(objectTriggerRead);
                }).ToList();

            this.TriggerReadBindings = new AddRangeObservableCollection<ListFilterObjectTriggerReadBinding>();
            if (filterObjectBindingItems != null)
                TriggerReadBindings.AddRange(filterObjectBindingItems);
            // The subscription comes after AddRange, so the initial load is not written back.
            this.TriggerReadBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectTriggerReadBinding> TriggerReadBindings { get; }

        /// <summary>
        /// The list is always rebuilt in full from the bindings' ListFilterObject values, so an
        /// emptied collection leaves an empty list.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupTriggerRead)this.FilterGroup).TriggerRead = (from t in TriggerReadBindings select t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            var filterGroup = (ListFilterGroupTriggerRead)this.FilterGroup;
            if (filterGroup == null)
                return;

            filterGroup.AndLinkedGroup = false;

            // Items stay in the list with FilterActive false, so the collection and the model list
            // keep their counts.
            filterGroup.TriggerRead?.ForEach(i => i.FilterActive = false);
        }

        public void Dispose()
        {
            // Without this call the collection keeps invoking this handler, and so keeps writing
            // to the model.
            this.TriggerReadBindings.CollectionChanged -= OnCollectionChanged;
        }
    }
}
