using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupSealBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Converting creates a new binding and a new subscription each time.
        /// </summary>
        public static implicit operator ListFilterGroupSealBinding(ListFilterGroupSeal filterGroupSeal)
        {
            return new ListFilterGroupSealBinding(filterGroupSeal);
        }
        public ListFilterGroupSealBinding(ListFilterGroupSeal filterGroupSeal) : base(filterGroupSeal)
        {
            // A null SealFilters leaves SealBindings empty, because AddRange is skipped.
            var filterObjectBindingItems = filterGroupSeal.SealFilters?
                .Select((objectTriggerType) =>
                {
                    return new ListFilterObjectSealBinding(objectTriggerType);
                }).ToList();

            this.SealBindings = new AddRangeObservableCollection<ListFilterObjectSealBinding>();
            if (filterObjectBindingItems != null)
                SealBindings.AddRange(filterObjectBindingItems);
            // Hooking the handler after the initial AddRange stops the load from writing back to
            // the model.
            this.SealBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectSealBinding> SealBindings { get; }

        /// <summary>
        /// The new model list follows the collection order, and it is empty, not null, when the
        /// collection is empty.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupSeal)this.FilterGroup).SealFilters = (from t in SealBindings select t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            var filterGroup = (ListFilterGroupSeal)this.FilterGroup;
            if (filterGroup == null)
                return;

            filterGroup.AndLinkedGroup = false;
            // Each filter goes back to ListFilterObjectSealTypeSealed with null LegitimateId and
            // Ident, and is deactivated.
            filterGroup.SealFilters?.ForEach(s =>
            {
                s.FilterType = ListFilterObjectSealType.ListFilterObjectSealTypeSealed;
                s.LegitimateId = null;
                s.Ident = null;
                s.FilterActive = false;
            });

            if (SealBindings == null)
                return;

            // This second pass resets the binding-level display fields, which the model reset
            // above does not change.
            foreach (var bind in this.SealBindings)
            {
                bind.DisplayText = null;
                bind.ObjectImageSource = null;
            }
        }

        public void Dispose()
        {
            this.SealBindings.CollectionChanged -= OnCollectionChanged;
        }
    }
}
