/*
 * Describes what an export wizard binds to: format, separator, text qualifier, whether to write
 * column captions, target path and encoding. It also offers folder existence and write access
 * checks, plus a preview list with a RefreshPreview call for it.
 */
using System.Collections.ObjectModel;
using System.Text;

namespace PsrClientLayer.Base
{
    public interface IExportWizardModel
    {
        string ExportFilesDescription { get; }

        ExportType SelectedExportType { get; set; } 

        string SelectedSeparator { get; set; }

        string TextQualifier { get; set; }

        bool TakeColumnCaption { get; set; }

        string ExportPath { get; set; }

        Encoding SelectedEncoding { get; set; }

        ObservableCollection<string> PreviewItems { get; }

        bool DoesDirectoryExists(string folderPath);

        bool HasWriteAccessToFolder(string folderPath);

        void RefreshPreview();
    }
}
