/*
 * Implemented by dialog content that supplies its own observable collection of buttons.
 */
using System.Collections.ObjectModel;

namespace BridaTix.Dialogs
{
  public interface IDialogButtons
  {
    ObservableCollection<DialogButton> DialogButtons { get; }
  }
}
