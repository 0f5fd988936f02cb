using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using TelneNia.Model;

namespace PsrOfflineWpfClient.ViewModel.Common
{
    /// <summary>
    /// Header shown above a data object: its name, image and organisation unit.
    /// </summary>
    public class DataHeaderViewModel : PsrViewModelBase
    {
        public DataHeaderViewModel()
        {
            Model = new DataHeaderModel(false, App.Client.SessionId);
        }

        public DataHeaderModel Model { get; }

        public void ChangeData(OmDataEntity data)
        {
            Model.ChangeData(data);
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
