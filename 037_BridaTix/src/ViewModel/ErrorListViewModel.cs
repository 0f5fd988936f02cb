/*
 * Holds a fixed list of error rows for a dialog and supplies that dialog's default window options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using DevExpress.Mvvm;
using BridaTix.Dialogs;

namespace BridaTix.ViewModel {
    public class ErrorListViewModel : ViewModelBase, IDisposable {
        public ErrorListViewModel(ICollection<ErrorListItem> errorList) {
            // Null or empty input gives an empty collection; otherwise the items are copied into a
            // new observable collection, so later changes to the passed collection don't reach
            // Errors.
            if (errorList == null || errorList.Count == 0) {
                Errors = new ObservableCollection<ErrorListItem>();
            } else {
                Errors = new ObservableCollection<ErrorListItem>(errorList);
            }
        }

        /// <summary>
        /// Resizable tool-window options; DialogOptions interprets the four sizes.
        /// </summary>
        public static DialogOptions GetDefaultDialogOptions() {
            return new DialogOptions(800, 500, 600, 300) {
                AllowResize = true,
                WindowStyle = WindowStyle.ToolWindow
            };
        }

        public ObservableCollection<ErrorListItem> Errors { get; }

        public void Dispose() { }
    }
}
