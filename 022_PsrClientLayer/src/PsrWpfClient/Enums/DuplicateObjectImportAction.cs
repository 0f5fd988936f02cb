/*
 * Options for an import duplicate: ask the user, ignore, merge, overwrite, or create new.
 */
namespace PsrWpfClient.Enums
{
    public enum DuplicateObjectImportAction
    {
        ImportActionLetUserDecide,
        ImportActionIgnore,
        ImportActionMerge,
        ImportActionOverwrite,
        ImportActionCreateNew
    }
}
