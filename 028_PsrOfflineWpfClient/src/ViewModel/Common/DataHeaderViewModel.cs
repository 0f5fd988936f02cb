using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using TelneNia.Model;

namespace PsrOfflineWpfClient.ViewModel.Common
{
    /// <summary>
    /// Header shown above a data object: its name, image and, with the additional data, its
    /// organisation unit, tags and whether it is private (its rights).
    /// </summary>
    public class DataHeaderViewModel : PsrViewModelBase
    {
        public DataHeaderViewModel(bool loadAdditionalData = false)
        {
            Model = new DataHeaderModel(loadAdditionalData, App.Client.SessionId);
        }

        public DataHeaderModel Model { get; }

        public void ChangeData(OmDataEntity data)
        {
            Model.ChangeData(data);
            Model.LoadDelayedData(data);
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
