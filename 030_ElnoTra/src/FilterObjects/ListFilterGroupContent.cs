/*
 * Content filter group: a search-string group whose entries are ListFilterObjectContent items.
 */
namespace ElnoTra.FilterObjects
{
    public class ListFilterGroupContent : ListFilterGroupForStringLists<ListFilterObjectContent>
    {

    }
}
