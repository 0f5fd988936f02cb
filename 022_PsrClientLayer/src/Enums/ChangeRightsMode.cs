/*
 * How rights are handled: left unchanged, overwritten, or expanded.
 */
namespace PsrClientLayer.Enums
{
    public enum ChangeRightsMode
    {
        DoNotChangeRights,
        OverwriteRights,
        ExpandRights
    }
}
