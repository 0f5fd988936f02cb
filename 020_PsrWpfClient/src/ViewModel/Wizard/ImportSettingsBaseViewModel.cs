using PsrClientLayer.Models;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Base of the settings page view models of the import wizard (CSV, KeePass): the file to import
    /// and the import model of its type.
    /// </summary>
    public abstract class ImportSettingsBaseViewModel : PsrViewModelBase
    {
        private string _importFile;

        public BaseImportModel Model { get; protected set; }

        public virtual string ImportFile
        {
            get => _importFile;
            set => SetProperty(ref _importFile, value, () => ImportFile);
        }
    }
}
