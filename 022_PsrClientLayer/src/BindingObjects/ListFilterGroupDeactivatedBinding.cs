using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    [Obsolete("This filter group is obsolete. Use 'ListFilterGroupValidStateBinding' instead!")]
    public class ListFilterGroupDeactivatedBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Each implicit conversion allocates a new binding that subscribes to its own collection.
        /// </summary>
        public static implicit operator ListFilterGroupDeactivatedBinding(ListFilterGroupDeactivated filterGroupDeactivated)
        {
            return new ListFilterGroupDeactivatedBinding(filterGroupDeactivated);
        }
        public ListFilterGroupDeactivatedBinding(ListFilterGroupDeactivated filterGroupDeactivated) : base(filterGroupDeactivated)
        {
            // The null-conditional gives null for a missing DeactivatedList, and the AddRange
            // below is then skipped.
            var filterObjectBindingItems = filterGroupDeactivated.DeactivatedList?
                .Select((objectTriggerDeacitvated) =>
                {
                    return new ListFilterObjectDeactivatedBinding(objectTriggerDeacitvated);
                }).ToList();

            this.DeactivatedBindings = new AddRangeObservableCollection<ListFilterObjectDeactivatedBinding>();
            if (filterObjectBindingItems != null)
                DeactivatedBindings.AddRange(filterObjectBindingItems);
            // The subscription follows the initial AddRange, so loading the bindings does not
            // trigger a write-back.
            this.DeactivatedBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectDeactivatedBinding> DeactivatedBindings { get; }

        /// <summary>
        /// One binding added or removed, for example going from 3 to 2 items, produces a new
        /// 2-element list assigned to DeactivatedList.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupDeactivated)this.FilterGroup).DeactivatedList = (from t in DeactivatedBindings select t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            var filterGroup = (ListFilterGroupDeactivated)this.FilterGroup;
            if (filterGroup == null)
                return;

            // Clear turns off the AND link before deactivating every item, so the group returns to
            // its unlinked default.
            filterGroup.AndLinkedGroup = false;

            filterGroup.DeactivatedList?.ForEach(i => i.FilterActive = false);
        }

        public void Dispose()
        {
            // This must be called before the binding is discarded, or the collection keeps a
            // reference to this handler.
            this.DeactivatedBindings.CollectionChanged -= OnCollectionChanged;
        }
    }
}
