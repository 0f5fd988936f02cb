using System.Collections.Generic;
using BridaTix.Dialogs;
using BridaTix.ViewModel;

namespace BridaTix.Helpers
{
    /// <summary>
    /// Asks the user to pick one of several actions in a modal dialog. The chosen action closes the
    /// dialog and runs before this returns; closing the dialog without a choice runs none.
    /// </summary>
    public static class ActionSelectionHelper
    {
        public static void ShowActionSelectionHelper(string title, string subTitle, List<SelectionAction> actions)
        {
            using (var dialogService = new WpfUiWindowDialogService())
            using (var viewModel = new ActionSelectionViewModel(title, subTitle, actions, action =>
            {
                dialogService.Close();
                action?.ExecuteAction?.Invoke();
            }))
            {
                dialogService.ShowDialog(title, viewModel);
            }
        }
    }
}
