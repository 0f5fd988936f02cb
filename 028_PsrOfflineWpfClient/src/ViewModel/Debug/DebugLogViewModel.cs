/*
 * Backs the debug log window: it shows DebugHelper's shared log through a collection view and
 * offers commands to save the log as a text file, clear it and close the window.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Mvvm;
using BridaTix.BindingObjects;
using BridaTix.Dialogs;
using BridaTix.Helpers;

namespace PsrOfflineWpfClient.ViewModel.Debug
{
    public sealed class DebugLogViewModel : ViewModelBase
    {
        public DebugLogViewModel()
        {
            // GetDefaultView returns the same view for the same collection, so sorting or
            // filtering applied here also affects other bindings to the log.
            _collectionView = CollectionViewSource.GetDefaultView(DebugHelper.LogContent);
        }

        public DelegateCommand SaveFileCommand => _saveFileCommand ??
            (_saveFileCommand = new DelegateCommand(SaveFile_OnExecute));

        public DelegateCommand ClearLogCommand => _clearLogCommand ??
            (_clearLogCommand = new DelegateCommand(ClearLog_OnExecute));

        public DelegateCommand<object> CloseWindowCommand => _closeWindowCommand ??
            (_closeWindowCommand = new DelegateCommand<object>(CloseWindow_OnExecute));

        public ICollectionView LogContentFiltered => _collectionView;

        private void SaveFile_OnExecute()
        {
            var filePath = FileDialogs.OpenSaveFileDialog("DebugType", ".txt", "Text document (.txt)|*.txt");
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }
            // One line is written per entry's Text, replacing any existing file content; a
            // cancelled dialog returns early.
            System.IO.File.WriteAllLines(filePath, DebugHelper.LogContent.Select(v => v.Text));
        }

        private static void ClearLog_OnExecute()
        {
            DebugHelper.LogContent.Clear();
            // After clearing, the initial message is written again so the log does not start out
            // empty.
            DebugHelper.WriteInitialMessage();
        }

        /// <summary>
        /// The command parameter must be the window itself; any other object, or null, is ignored.
        /// </summary>
        private static void CloseWindow_OnExecute(object obj)
        {
            (obj as Window)?.Close();
        }

        private readonly ICollectionView _collectionView;
        private DelegateCommand _saveFileCommand;
        private DelegateCommand _clearLogCommand;
        private DelegateCommand<object> _closeWindowCommand;
    }
}
