using System;
using System.Windows;
using BridaTix.Dialogs;
using BridaTix.ViewModel;

namespace BridaTix.Helpers
{
  /// <summary>
  /// Shows a modal message box; each button closes it and then runs its callback.
  /// </summary>
  public static class JalrotorMessageBoxHelper
  {
    public static void ShowDialog(string text, string title, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage, double uiScale = 1,
      Action confirmAction = null, Action cancelAction = null, Action declineAction = null)
    {
      using (var dialogService = new WpfUiWindowDialogService())
      using (var viewModel = new JalrotorMessageBoxBaseViewModel(new JalrotorInformationTextViewModel(text), messageBoxImage, messageBoxButton, title, uiScale,
        confirmAction, cancelAction, declineAction))
      {
        viewModel.CloseAction = dialogService.Close;
        dialogService.ShowDialog(title, viewModel, uiScale, null);
      }
    }
  }
}
