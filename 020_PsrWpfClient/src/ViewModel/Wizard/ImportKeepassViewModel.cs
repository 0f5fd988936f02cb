using System.Text;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Import;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Settings page content of the KeePass import: the model is made anew for each chosen file
    /// and reads it with the chosen encoding.
    /// </summary>
    public class ImportKeepassViewModel : ImportSettingsBaseViewModel
    {
        private readonly ImportStructureFormat _structureFormat;
        private Encoding _encoding;

        public ImportKeepassViewModel(ImportStructureFormat structureFormat, Encoding encoding)
        {
            _structureFormat = structureFormat;
            _encoding = encoding;
        }

        public void Initialize()
        {
            Model = new ImportKeepassModel(ImportFile, _structureFormat);
        }

        public event OrganisationUnitChangedEventHandler OrganisationUnitChanged;

        public event ImportFileChanged ImportFileChanged;

        public ImportKeepassModel ImportKeepassModel => Model as ImportKeepassModel;

        public override string ImportFile
        {
            get => base.ImportFile;
            set
            {
                base.ImportFile = value;
                ImportFileChanged?.Invoke(this, new ImportFileChangedEventArgs());
            }
        }

        public void OnImportFileChanged(object sender, ImportFileChangedEventArgs args)
        {
            Model = new ImportKeepassModel(ImportFile, _structureFormat);
            SetEncodingTypeAndUpdate(_encoding);
        }

        public void SetEncodingTypeAndUpdate(Encoding encoding)
        {
            _encoding = encoding;
            if (encoding == null || string.IsNullOrEmpty(ImportFile))
                return;
            ImportKeepassModel.EncodingTyp = encoding;
            Model.GetDataFromDataPath();
            RaisePropertyChanged(() => Model);
            OrganisationUnitChanged?.Invoke(this);
        }
    }
}
