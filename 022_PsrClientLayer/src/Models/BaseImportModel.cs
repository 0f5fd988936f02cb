using PsrClientLayer.Base;
using PsrClientLayer.Utils;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Base of the CSV and KeePass import models.
    /// </summary>
    public abstract class BaseImportModel : PsrModelBase
    {
        /// <summary>
        /// Set while the offline sync runs, so a running import waits.
        /// </summary>
        public static bool PauseImport { get; set; }

        protected BaseImportModel(ImportStructureFormat structureFormat)
        {
            StructureFormat = structureFormat;
        }

        public ImportStructureFormat StructureFormat { get; }

        public virtual void GetDataFromDataPath()
        {
        }

        public abstract void SaveOptions();

        public abstract void LoadOptions();
    }
}
