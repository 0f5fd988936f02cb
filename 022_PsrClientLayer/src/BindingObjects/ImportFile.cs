/*
 * Snapshot of a file offered for import: its path, its name without extension, and its last write
 * date and time as separate strings.
 */
using System.IO;

namespace PsrClientLayer.BindingObjects
{
    public class ImportFile
    {
        #region Construction

        public ImportFile(string path)
        {
            FilePath = path;
            DisplayName = Path.GetFileNameWithoutExtension(path);
            // The timestamp is read once here and formatted with the current culture's short date
            // and time patterns; later changes to the file are not reflected.
            var lastWriteTime = File.GetLastWriteTime(path);
            ChangeDate = lastWriteTime.ToShortDateString();
            ChangeTime = lastWriteTime.ToShortTimeString();
        }

        #endregion

        #region Public Properties

        public string DisplayName { get; set; }

        public string FilePath { get; set; }

        public string ChangeDate { get; set; }

        public string ChangeTime { get; set; }

        #endregion
    }

}
