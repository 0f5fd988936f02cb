/*
 * Implemented by dialog content that exposes a single DialogCheckbox instance.
 */
namespace BridaTix.Dialogs
{
  public interface IDialogCheckbox
  {
    DialogCheckbox DialogCheckbox { get; }
  }
}
