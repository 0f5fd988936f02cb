/*
 * Search-string entry for a document extension; it adds nothing to its base.
 */
namespace ElnoTra.FilterObjects
{
    public class ListFilterObjectDocumentExtension : ListFilterObjectByString
    {

    }
}
