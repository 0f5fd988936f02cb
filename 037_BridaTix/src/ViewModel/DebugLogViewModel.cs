/*
 * Backs a debug-log window by exposing the shared DebugHelper.LogContent collection through a
 * collection view and offering commands to save, clear, close and copy. The view binds
 * SelectedLogItem, and the copy command reads it, so copying depends on what the user has
 * selected.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Mvvm;
using JalrotorClipboardLib;
using BridaTix.BindingObjects;
using BridaTix.Dialogs;
using BridaTix.Helpers;

namespace BridaTix.ViewModel
{
    public sealed class DebugLogViewModel : ViewModelBase
    {
        private readonly ICollectionView _collectionView;
        private DelegateCommand _saveFileCommand;
        private DelegateCommand _clearLogCommand;
        private DelegateCommand<object> _closeWindowCommand;
        private DelegateCommand _copySelectedItemCommand;
        private DebugLogBinding _selectedLogItem;

        public DebugLogViewModel()
        {
            // GetDefaultView returns the same view for the same collection, so any sorting or
            // filtering on it is shared with other bindings to LogContent.
            _collectionView = CollectionViewSource.GetDefaultView(DebugHelper.LogContent);
        }

        public DelegateCommand SaveFileCommand
        {
            // Each command is created on first access and then cached, so every binding gets the
            // same instance.
            get { return _saveFileCommand ?? (_saveFileCommand = new DelegateCommand(SaveFile_OnExecute)); }
        }

        public DelegateCommand ClearLogCommand
        {
            get { return _clearLogCommand ?? (_clearLogCommand = new DelegateCommand(ClearLog_OnExecute)); }
        }

        public DelegateCommand<object> CloseWindowCommand
        {
            get { return _closeWindowCommand ?? (_closeWindowCommand = new DelegateCommand<object>(CloseWindow_OnExecute)); }
        }

        public DelegateCommand CopySelectedItemCommand
        {
            get { return _copySelectedItemCommand ?? (_copySelectedItemCommand = new DelegateCommand(CopySelectedItem)); }
        }

        private void SaveFile_OnExecute()
        {
            // An empty or whitespace path means the dialog was cancelled.
            var testLog = FileDialogs.OpenSaveFileDialog("DebugType", ".txt", "Text document (.txt)|*.txt", "");
            if (string.IsNullOrWhiteSpace(testLog))
            {
                return;
            }

            // Writes one line per entry, with the date and text joined by a single space, and
            // overwrites any existing file.
            File.WriteAllLines(testLog, DebugHelper.LogContent.Select(v => v.Date + " " + v.Text));
        }

        private void ClearLog_OnExecute()
        {
            DebugHelper.LogContent.Clear();
            // After clearing, the log starts again with the initial message instead of staying
            // empty.
            DebugHelper.WriteInitialMessage();
        }

        /// <summary>
        /// The command parameter is expected to be the window; any other value does nothing.
        /// </summary>
        private void CloseWindow_OnExecute(object obj)
        {
            (obj as Window)?.Close();
        }

        private void CopySelectedItem()
        {
            // With nothing selected, the copy command does nothing.
            if (SelectedLogItem == null)
            {
                return;
            }

            ClipboardHelper.CopyToClipboard(SelectedLogItem.Text, true);
        }

        public ICollectionView LogContentFiltered => _collectionView;

        public DebugLogBinding SelectedLogItem
        {
            get => _selectedLogItem;

            // SetProperty raises the change notification so the view stays in sync with the
            // selection.
            set => SetProperty(ref _selectedLogItem, value, () => SelectedLogItem);
        }
    }
}
