/*
 * Shows arbitrary content in a popup at the cursor, with an optional size.
 */
using System.Windows;

namespace BridaTix.Interfaces
{
  public interface IClientActions
  {
    void ShowPopupAtCursor(object content, Size? size = null);
  }
}
