/*
 * Draws or clears the cursor on a keyboard canvas, and adds or removes mouse event handling.
 */
namespace BridaTix.Services
{
  public interface IOnScreenKeyboardCanvasService
  {
    void DrawCursor(bool clear);

    void AddMouseEvent(bool add);
  }
}
