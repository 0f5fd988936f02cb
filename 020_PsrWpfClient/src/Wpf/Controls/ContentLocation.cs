/*
 * Where content opens: centered on its owner, or at the mouse and closing itself.
 */
namespace PsrWpfClient.Wpf.Controls
{
    public enum ContentLocation
    {
        CenterOwner,
        MousePositionWithAutoClose,
    }
}
