using BridaTix.Enums;
using BridaTix.Helpers;
using BridaTix.ViewModel;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Shows a created external link in a text field, so the user can select and copy it.
    /// </summary>
    public static class ExternalLinkCreationViewModel
    {
        public static void ShowLinkSelectionDialog(string title, string link)
        {
            var editViewModel = new EditViewModel(title, EditType.EditTypeString, link, title, OptionWpfHelper.ApplicationUiScale);
            JalrotorMessageBoxHelper.ShowDialog(title, title, editViewModel, OptionWpfHelper.ApplicationUiScale);
        }
    }
}
