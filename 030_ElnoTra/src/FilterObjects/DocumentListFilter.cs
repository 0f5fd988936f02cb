/*
 * Narrows container filtering to all documents, only linked documents or only stored documents,
 * chosen by one enum property.
 */
namespace ElnoTra.FilterObjects {
    public class DocumentListFilter : ContainerListFilter {
        public enum DocumentTypes {
            All,
            OnlyLinkedDocuments,
            OnlyStoredDocuments
        }

        public DocumentTypes ShowOnlyLinkedDocuments { set; get; }
    }
}
