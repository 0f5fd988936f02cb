/*
 * Hands out the UIElement an implementer manages through GetControl.
 */
using System.Windows;

namespace BridaTix.Services
{
  public interface IUiControlService
  {
    UIElement GetControl();
  }
}
