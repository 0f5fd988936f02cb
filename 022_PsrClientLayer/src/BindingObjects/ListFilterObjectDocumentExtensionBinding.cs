/*
 * Wraps a document-extension filter object for binding.
 */
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDocumentExtensionBinding : ListFilterObjectBinding<ListFilterObjectDocumentExtension>
    {
        public static implicit operator ListFilterObjectDocumentExtensionBinding(ListFilterObjectDocumentExtension filterObjectDocumentExtension)
        {
            return new ListFilterObjectDocumentExtensionBinding(filterObjectDocumentExtension);
        }

        /// <summary>
        /// The constructor only forwards to the base binding and sets no DisplayText of its own.
        /// Any text comes from the base class or from later assignments.
        /// </summary>
        public ListFilterObjectDocumentExtensionBinding(ListFilterObjectDocumentExtension filterObjectDocumentExtension)
            : base(filterObjectDocumentExtension)
        {

        }
    }
}
