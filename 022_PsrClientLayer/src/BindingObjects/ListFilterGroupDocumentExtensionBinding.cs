/*
 * Wraps a document-extension filter group so its SearchList can be edited as an observable
 * collection of ListFilterObjectDocumentExtensionBinding. Any collection change rebuilds
 * SearchList from the wrappers' ListFilterObject values. Clear empties each entry's search text
 * and deactivates it, and Dispose detaches the write-back handler.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupDocumentExtensionBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Each conversion creates a separate wrapper with its own subscription.
        /// </summary>
        public static implicit operator ListFilterGroupDocumentExtensionBinding(ListFilterGroupDocumentExtension listFilterGroupContent) => new ListFilterGroupDocumentExtensionBinding(listFilterGroupContent);

        public ListFilterGroupDocumentExtensionBinding(ListFilterGroupDocumentExtension listFilterGroupContent) : base(listFilterGroupContent)
        {
            // When SearchList is null, extensionBindings stays null and the collection starts
            // empty.
            var extensionBindings = listFilterGroupContent.SearchList?.Select(dataObject => new ListFilterObjectDocumentExtensionBinding(dataObject))?.ToList();
            ExtensionBindings = new AddRangeObservableCollection<ListFilterObjectDocumentExtensionBinding>();

            if (extensionBindings != null)
                ExtensionBindings.AddRange(extensionBindings);

            // The handler is attached after the initial fill, so construction does not replace
            // SearchList.
            ExtensionBindings.CollectionChanged += OnCollectionChanged;
        }

        public override Boolean AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectDocumentExtensionBinding> ExtensionBindings { get; }

        /// <summary>
        /// SearchList is replaced by a new list that follows the order of ExtensionBindings.
        /// </summary>
        private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupDocumentExtension)FilterGroup).SearchList = ExtensionBindings.Select(l => l.ListFilterObject).ToList();

        public override void Clear()
        {
            var listFilterGroupContent = (ListFilterGroupDocumentExtension)FilterGroup;

            if (listFilterGroupContent == null) return;

            listFilterGroupContent.AndLinkedGroup = false;

            // Each entry gets an empty Search and FilterActive false; its other settings are kept.
            // A null SearchList is skipped.
            listFilterGroupContent.SearchList?.ForEach(s =>
            {
                s.Search = string.Empty;
                s.FilterActive = false;
            });
        }

        public void Dispose() => ExtensionBindings.CollectionChanged -= OnCollectionChanged;
    }
}
