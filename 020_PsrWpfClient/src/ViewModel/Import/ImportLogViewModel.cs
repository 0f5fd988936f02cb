/*
 * Keeps a list of import error messages, exposing the caller's collection itself as the bindable
 * ImportLog property.
 */
using System.Collections.ObjectModel;
using DevExpress.Mvvm;

namespace PsrWpfClient.ViewModel.Import
{
    public class ImportLogViewModel : ViewModelBase
    {
        public ImportLogViewModel(ObservableCollection<string> importErrors)
        {
            ImportLog = importErrors;
        }

        public ObservableCollection<string> ImportLog { get; set; }
    }
}
