/*
 * Identifies two lazily loaded objects: option changes and release versions.
 */
namespace PsrClientLayer.Singletons
{
    public enum LazyLoadedObject
    {
        OptionChanges,
        ReleaseVersions
    }
}
