using Microsoft.Win32;

namespace BridaTix.Dialogs
{
    /// <summary>
    /// Standard file and folder pickers; each returns the chosen path, or null when cancelled.
    /// </summary>
    public static class FileDialogs
    {
        public static string OpenSaveFileDialog(string fileName, string defaultExt, string filter, string initialDirectory = "")
        {
            var dialog = new SaveFileDialog { FileName = fileName, DefaultExt = defaultExt, Filter = filter, InitialDirectory = initialDirectory ?? string.Empty };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public static string OpenSelectFileDialog()
        {
            var dialog = new OpenFileDialog { CheckFileExists = true, Multiselect = false };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public static string OpenSelectFileDialog(string fileName, string defaultExt, string filter, string initialDirectory = "", string title = null)
        {
            var dialog = new OpenFileDialog { FileName = fileName, DefaultExt = defaultExt, Filter = filter, InitialDirectory = initialDirectory ?? string.Empty, Title = title, CheckFileExists = true, Multiselect = false };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public static string[] OpenSelectMultipleFilesDialog(string fileName, string filter)
        {
            var dialog = new OpenFileDialog { FileName = fileName, Filter = filter, CheckFileExists = true, Multiselect = true };
            return dialog.ShowDialog() == true ? dialog.FileNames : null;
        }

        public static string OpenSelectFolderDialog(string description = null)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { Description = description ?? string.Empty })
            {
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }
    }
}
