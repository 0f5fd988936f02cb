/*
 * Wraps a data-object filter group so its DataObjectFilters list can be edited through an
 * observable collection of ListFilterObjectDataObjectBinding. Every change to that collection
 * replaces the model's list with the wrappers' ListFilterObject values. Clear switches off the
 * model's filters, and Dispose ends the write-back.
 */
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using AlleRo;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupDataObjectBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Each conversion constructs a new wrapper; nothing is cached.
        /// </summary>
        public static implicit operator ListFilterGroupDataObjectBinding(ListFilterGroupDataObject listFilterGroupDataObject) => new ListFilterGroupDataObjectBinding(listFilterGroupDataObject);

        public ListFilterGroupDataObjectBinding(ListFilterGroupDataObject listFilterGroupDataObject) : base(listFilterGroupDataObject)
        {
            var dataObjectBindings = listFilterGroupDataObject.DataObjectFilters?.Select(dataObject => new ListFilterObjectDataObjectBinding(dataObject)).ToList();
            DataObjectBindings = new AddRangeObservableCollection<ListFilterObjectDataObjectBinding>();

            if (dataObjectBindings != null)
                DataObjectBindings.AddRange(dataObjectBindings);

            // The handler is subscribed after the initial fill, so construction does not rewrite
            // DataObjectFilters.
            DataObjectBindings.CollectionChanged += OnCollectionChanged;
        }

        public override Boolean AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectDataObjectBinding> DataObjectBindings { get; }

        /// <summary>
        /// DataObjectFilters becomes a new list in the same order as DataObjectBindings.
        /// </summary>
        private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupDataObject)FilterGroup).DataObjectFilters = DataObjectBindings.Select(l => l.ListFilterObject).ToList();

        public override void Clear()
        {
            var listFilterGroupDataObject = (ListFilterGroupDataObject)FilterGroup;

            if (listFilterGroupDataObject == null) return;

            listFilterGroupDataObject.AndLinkedGroup = false;

            // Only FilterActive on the model's entries is changed. A null list is skipped, and the
            // binding collection itself is left untouched.
            listFilterGroupDataObject.DataObjectFilters?.ForEach(i =>
            {
                i.FilterActive = false;
            });
        }

        /// <summary>
        /// After this call, edits to DataObjectBindings no longer reach DataObjectFilters.
        /// </summary>
        public void Dispose() => DataObjectBindings.CollectionChanged -= OnCollectionChanged;
    }
}
