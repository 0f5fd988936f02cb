using System;
using System.Threading.Tasks;
using PsrClientLayer.Enums;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Edits a list filter in a dialog of its own.
    /// </summary>
    public static class FilterWindowHelper
    {
        /// <summary>
        /// Applying the filter hands it to filterSelected and closes the dialog; closing it otherwise
        /// leaves everything unchanged. Without showOnlyFilterDesign the organisation unit part is
        /// offered too.
        /// </summary>
        public static void ShowFilter(ListFilter filter, string title, Func<ListFilter, Task> filterSelected, DialogOptions options, bool showOnlyFilterDesign = true)
        {
            using (var dialog = new WpfUiWindowDialogService())
            using (var viewModel = new ListFilterViewModel(null, title, async (newFilter, parentIds, openInTab) =>
                   {
                       await filterSelected(newFilter);
                       dialog.Close();
                   }, !showOnlyFilterDesign, ModuleType.Passwords))
            {
                viewModel.Model.ShowOpenInTab = false;
                viewModel.Model.Filter = filter;
                dialog.ShowDialog(title, viewModel, OptionWpfHelper.ApplicationUiScale, options);
            }
        }
    }
}
