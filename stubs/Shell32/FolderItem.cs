// Stand-in for the Shell32 COM interop FolderItem (Windows shell, not present here); FileHandler only passes it on.
namespace Shell32
{
    public interface FolderItem
    {
    }
}
