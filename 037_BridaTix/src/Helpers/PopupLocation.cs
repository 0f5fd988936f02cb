/*
 * Where a popup is placed: centered on its owner or at the mouse.
 */
namespace BridaTix.Helpers
{
  public enum PopupLocation
  {
    CenterOwner = 0,

    MousePosition = 1
  }
}
