/*
 * Wraps a logbook-event filter group so its EventFilters list can be edited as an observable
 * collection of ListFilterObjectLogbookEventBinding. Each change to LogbookBindings rebuilds
 * EventFilters from the wrappers' ListFilterObject values. Clear switches off every event filter
 * in the model, and Dispose detaches the handler.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupLogbookEventBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Each conversion constructs a new wrapper with its own subscription.
        /// </summary>
        public static implicit operator ListFilterGroupLogbookEventBinding(ListFilterGroupLogbookEvent listFilterGroupLogbookEvent) => new ListFilterGroupLogbookEventBinding(listFilterGroupLogbookEvent);

        public ListFilterGroupLogbookEventBinding(ListFilterGroupLogbookEvent listFilterGroupLogbook) : base(listFilterGroupLogbook)
        {
            // A null EventFilters list yields no bindings.
            var logbookEventBindings = listFilterGroupLogbook.EventFilters?.Select(logbookEvent => new ListFilterObjectLogbookEventBinding(logbookEvent)).ToList();
            LogbookBindings = new AddRangeObservableCollection<ListFilterObjectLogbookEventBinding>();

            if (logbookEventBindings != null)
                LogbookBindings.AddRange(logbookEventBindings);

            // The handler is attached only after the initial fill, so construction does not write
            // EventFilters.
            LogbookBindings.CollectionChanged += OnCollectionChanged;
        }

        public override Boolean AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectLogbookEventBinding> LogbookBindings { get; }

        /// <summary>
        /// EventFilters becomes a new list in LogbookBindings order.
        /// </summary>
        private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupLogbookEvent)FilterGroup).EventFilters = LogbookBindings.Select(l => l.ListFilterObject).ToList();

        public override void Clear()
        {
            var listFilterGroupLogbookEvent = (ListFilterGroupLogbookEvent)FilterGroup;

            if (listFilterGroupLogbookEvent == null) return;

            listFilterGroupLogbookEvent.AndLinkedGroup = false;

            // Only FilterActive on the model's entries is changed; a null EventFilters list is
            // skipped.
            listFilterGroupLogbookEvent.EventFilters?.ForEach(f =>
            {
                f.FilterActive = false;
            });
        }

        /// <summary>
        /// After disposal, changes to LogbookBindings no longer reach EventFilters.
        /// </summary>
        public void Dispose() => LogbookBindings.CollectionChanged -= OnCollectionChanged;
    }
}
