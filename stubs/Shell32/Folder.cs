// Stand-in for the Shell32 COM interop Folder (Windows shell, not present here): only the members FileHandler calls.
namespace Shell32
{
    public interface Folder
    {
        FolderItem ParseName(string name);

        string GetDetailsOf(object item, int column);
    }
}
