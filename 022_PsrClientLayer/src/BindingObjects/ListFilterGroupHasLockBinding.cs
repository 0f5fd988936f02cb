/*
 * Binds a has-lock filter group to an observable collection and keeps the group's HasLockList
 * matching that collection. The constructor wraps each lock filter, then subscribes to collection
 * changes. Each change rebuilds HasLockList from the bindings. Dispose unsubscribes, and Clear
 * resets the AND link and every filter's FilterActive flag.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupHasLockBinding : ListFilterGroupBinding, IDisposable
    {
        public static implicit operator ListFilterGroupHasLockBinding(ListFilterGroupHasLock filterGroupHasLock) => new ListFilterGroupHasLockBinding(filterGroupHasLock);

        public ListFilterGroupHasLockBinding(ListFilterGroupHasLock filterGroupHasLock)
            : base(filterGroupHasLock)
        {
            var list = filterGroupHasLock.HasLockList?.Select(objectTriggerHasLock => new ListFilterObjectHasLockBinding(objectTriggerHasLock)).ToList();

            HasLockBindings = new AddRangeObservableCollection<ListFilterObjectHasLockBinding>();
            if (list is not null)
            {
                HasLockBindings.AddRange(list);
            }

            // Subscribed after AddRange so the initial fill does not trigger a rewrite of
            // HasLockList.
            HasLockBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;
        public AddRangeObservableCollection<ListFilterObjectHasLockBinding> HasLockBindings { get; }

        /// <summary>
        /// Builds a new list from each binding's ListFilterObject in collection order; for example,
        /// adding a fourth binding makes HasLockList hold four filters. The cast throws if
        /// FilterGroup is another type.
        /// </summary>
        private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupHasLock)FilterGroup).HasLockList = HasLockBindings.Select(t => t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            if (FilterGroup is ListFilterGroupHasLock filterGroupHasLock)
            {
                filterGroupHasLock.AndLinkedGroup = false;
                filterGroupHasLock.HasLockList?.ForEach(i => i.FilterActive = false);
            }
        }

        /// <summary>
        /// Until this runs, the collection keeps a reference to this binding through the handler.
        /// </summary>
        public void Dispose() => HasLockBindings.CollectionChanged -= OnCollectionChanged;
    }
}
