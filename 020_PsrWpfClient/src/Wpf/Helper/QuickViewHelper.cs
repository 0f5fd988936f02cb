using BridaTix.Dialogs;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Shows a preview view model in a quick view window; the view model is disposed when it closes.
    /// </summary>
    public static class QuickViewHelper
    {
        public const int DefaultWidth = 600;
        public const int DefaultHeight = 700;

        public static void ShowQuickViewDialog(PsrViewModelBase previewViewModel, string quickDisplayHeaderText)
        {
            using (var dialog = new WpfUiWindowDialogService())
            using (previewViewModel)
            {
                dialog.ShowDialog(quickDisplayHeaderText, previewViewModel, OptionWpfHelper.ApplicationUiScale,
                    new DialogOptions(DefaultWidth, DefaultHeight) { AllowResize = true });
            }
        }
    }
}
