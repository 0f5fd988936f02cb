/*
 * Document-extension filter group: a search-string group whose entries are
 * ListFilterObjectDocumentExtension items.
 */
namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupDocumentExtension : ListFilterGroupForStringLists<ListFilterObjectDocumentExtension>
    {

    }
}
