using System.Text;
using AlleLio.Language;
using BridaTix.Helpers;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Import;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Settings page content of the CSV import: the model is made anew for each chosen file
    /// and reads it with the chosen encoding.
    /// </summary>
    public class ImportCsvViewModel : ImportSettingsBaseViewModel
    {
        private readonly ImportStructureFormat _structureFormat;
        private Encoding _encoding;

        public ImportCsvViewModel(ImportStructureFormat structureFormat, Encoding encoding)
        {
            _structureFormat = structureFormat;
            _encoding = encoding;
            Model = new ImportCsvModel(ImportFile, _structureFormat, message => JalrotorMessageBoxHelper.ShowDialog(message, ExceptionResource.ErrorTitle, OptionWpfHelper.ApplicationUiScale));
        }

        public event OrganisationUnitChangedEventHandler OrganisationUnitChanged;

        public event ImportFileChanged ImportFileChanged;

        public ImportCsvModel ImportCsvModel => Model as ImportCsvModel;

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
            Model = new ImportCsvModel(ImportFile, _structureFormat, message => JalrotorMessageBoxHelper.ShowDialog(message, ExceptionResource.ErrorTitle, OptionWpfHelper.ApplicationUiScale));
            SetEncodingTypeAndUpdate(_encoding);
        }

        public void SetEncodingTypeAndUpdate(Encoding encoding)
        {
            _encoding = encoding;
            if (encoding == null || string.IsNullOrEmpty(ImportFile))
                return;
            ImportCsvModel.EncodingTyp = encoding;
            // What the model's view does when it is loaded: the preview makes the row lists that the full read fills.
            ImportCsvModel.Loaded();
            Model.GetDataFromDataPath();
            RaisePropertyChanged(() => Model);
            OrganisationUnitChanged?.Invoke(this);
        }
    }
}
