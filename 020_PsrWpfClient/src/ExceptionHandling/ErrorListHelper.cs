using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PsrClientLayer.Base;
using QuaveVia.AdditionalObjects;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.ViewModel;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ExceptionHandling
{
    /// <summary>
    /// Shows the errors of an operation (plausibility, import, conversion) on the UI thread: a single
    /// error as a message, several as a list.
    /// </summary>
    public static class ErrorListHelper
    {
        public static void ShowErrorList(ICollection<ErrorListItem> errors, string title, bool showDataNameOnSingleError = false)
        {
            PsrBindableBase.RunOnUiThread(() =>
            {
                if (errors.Count == 1)
                {
                    var error = errors.First();
                    var text = showDataNameOnSingleError && !string.IsNullOrEmpty(error.DataName) ? error.DataName + ": " + error.ErrorText : error.ErrorText;
                    JalrotorMessageBoxHelper.ShowDialog(text, title, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
                    return;
                }
                using (var dialog = new WpfUiWindowDialogService())
                {
                    dialog.ShowDialog(title, new ErrorListViewModel(errors), OptionWpfHelper.ApplicationUiScale, ErrorListViewModel.GetDefaultDialogOptions());
                }
            });
        }

        /// <summary>
        /// Errors as (error text, data name, data id).
        /// </summary>
        public static void ShowErrorList(List<Tuple<string, string, Guid>> errors, string title, bool showDataNameOnSingleError = false)
        {
            ShowErrorList(errors.Select(e => new ErrorListItem { ErrorText = e.Item1, DataName = e.Item2, DataId = e.Item3 }).ToList(), title, showDataNameOnSingleError);
        }

        public static void ShowErrorList(List<ProgressTokenErrorArgs> errors, string title, bool showDataNameOnSingleError = false)
        {
            ShowErrorList(errors.Select(e => new ErrorListItem { ErrorText = e.Message, DataName = e.TokenInfo }).ToList(), title, showDataNameOnSingleError);
        }
    }
}
