/*
 * Wraps an organisation unit type filter group so its TypeFilters list can be edited as an
 * observable collection of ListFilterObjectOrganisationUnitTypeBinding. Every change to
 * TypeBindings writes a rebuilt TypeFilters list back to the model. Clear switches off every type
 * filter in the model, and Dispose detaches the handler.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupOrganisationUnitTypeBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Each conversion creates a separate wrapper; nothing is cached.
        /// </summary>
        public static implicit operator ListFilterGroupOrganisationUnitTypeBinding(ListFilterGroupOrganisationUnitType listFilterGroupOrganisationUnitType) => new ListFilterGroupOrganisationUnitTypeBinding(listFilterGroupOrganisationUnitType);

        public ListFilterGroupOrganisationUnitTypeBinding(ListFilterGroupOrganisationUnitType listFilterGroupOrganisationUnitType) : base(listFilterGroupOrganisationUnitType)
        {
            // A null TypeFilters list leaves typeBindings null and TypeBindings empty.
            var typeBindings = listFilterGroupOrganisationUnitType.TypeFilters?.Select(objectLogbook => new ListFilterObjectOrganisationUnitTypeBinding(objectLogbook))?.ToList();
            TypeBindings = new AddRangeObservableCollection<ListFilterObjectOrganisationUnitTypeBinding>();

            if (typeBindings != null)
                TypeBindings.AddRange(typeBindings);

            // The handler is subscribed after the initial fill, so construction leaves TypeFilters
            // as it was.
            TypeBindings.CollectionChanged += OnCollectionChanged;
        }

        public override Boolean AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectOrganisationUnitTypeBinding> TypeBindings { get; }

        /// <summary>
        /// TypeFilters is replaced with a new list in TypeBindings order; for example, inserting a
        /// binding at index 0 puts its ListFilterObject first.
        /// </summary>
        private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupOrganisationUnitType)FilterGroup).TypeFilters = TypeBindings.Select(t => t.ListFilterObject).ToList();

        public override void Clear()
        {
            var listFilterGroupOrganisationUnitType = (ListFilterGroupOrganisationUnitType)FilterGroup;

            if (listFilterGroupOrganisationUnitType == null) return;

            listFilterGroupOrganisationUnitType.AndLinkedGroup = false;

            // Only FilterActive on the model's entries changes; a null TypeFilters list is
            // skipped.
            listFilterGroupOrganisationUnitType.TypeFilters?.ForEach(i =>
            {
                i.FilterActive = false;
            });
        }

        /// <summary>
        /// After this call, edits to TypeBindings no longer update TypeFilters.
        /// </summary>
        public void Dispose() => TypeBindings.CollectionChanged -= OnCollectionChanged;
    }
}
