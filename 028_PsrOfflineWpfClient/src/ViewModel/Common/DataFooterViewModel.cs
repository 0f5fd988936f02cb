using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.ViewModel.Documents;
using TelneNia.Model;

namespace PsrOfflineWpfClient.ViewModel.Common
{
    /// <summary>
    /// Footer shown below a data object in the preview: the units that hold rights on it, with
    /// their rights, and its documents.
    /// </summary>
    public class DataFooterViewModel : PsrViewModelBase
    {
        public DataFooterViewModel()
        {
            Model = new DataFooterModel(App.Client.SessionId);
            Documents = new DataFooterDocumentsViewModel(null);
        }

        public DataFooterModel Model { get; }

        public DataFooterDocumentsViewModel Documents { get; }

        public void ChangeData(OmDataEntity data)
        {
            Model.ChangeData(data);
            Documents.ChangeData(data);
        }

        public override void Dispose()
        {
            Documents.Dispose();
            Model.Dispose();
        }
    }
}
