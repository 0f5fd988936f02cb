using PsrClientLayer.Models;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// State the pages of the import wizard share: the chosen type, its settings view model and
    /// whether the data, encoding or settings are being changed.
    /// </summary>
    public class ImportHandler
    {
        public BaseImportModel.SupportedImportTypes ImportType { get; set; } = BaseImportModel.SupportedImportTypes.Unknown;

        public ImportSettingsBaseViewModel CurrentConfigViewModel { get; set; }

        public bool IsImportDataChanged { get; set; }

        public bool IsEncodingTypeChanged { get; set; }

        public bool HasSettingsChanged { get; set; }
    }
}
