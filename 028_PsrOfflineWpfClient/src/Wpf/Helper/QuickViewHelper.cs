using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.Wpf.Utils;
using BridaTix.Dialogs;

namespace PsrOfflineWpfClient.Wpf.Helper
{
    /// <summary>
    /// Shows a preview view model in a quick view window; the view model is disposed when it closes.
    /// </summary>
    public static class QuickViewHelper
    {
        public const int DefaultWidth = 600;
        public const int DefaultHeight = 700;

        public static void ShowQuickViewDialog(PsrViewModelBase previewViewModel, string quickDisplayHeaderText, int? customWidth = null, int? customHeight = null)
        {
            using (var dialog = new WpfUiWindowDialogService())
            using (previewViewModel)
            {
                dialog.ShowDialog(quickDisplayHeaderText, previewViewModel, OptionWpfHelper.ApplicationUiScale,
                    new DialogOptions(customWidth ?? DefaultWidth, customHeight ?? DefaultHeight) { AllowResize = true });
            }
        }
    }
}
