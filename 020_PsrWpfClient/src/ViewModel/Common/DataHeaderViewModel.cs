using System.Threading.Tasks;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using PsrWpfClient.ViewModel.Base;
using QuaveVia.PsrService;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Header shown above a data object: its name, image, organisation unit and rights.
    /// </summary>
    public class DataHeaderViewModel : PsrViewModelBase
    {
        private readonly IDocumentOperations _documentOperations;

        public DataHeaderViewModel(bool loadAdditionalData, IDocumentOperations documentOperations)
        {
            _documentOperations = documentOperations;
            Model = new DataHeaderModel(loadAdditionalData);
        }

        public DataHeaderModel Model { get; }

        public object DataImage
        {
            get => Model.DataImage;
            set => Model.DataImage = value;
        }

        public bool LoadParentOrganisationUnit
        {
            get => Model.LoadParentOrganisationUnit;
            set => Model.LoadParentOrganisationUnit = value;
        }

        public bool ResetImageOnChangeData
        {
            get => Model.ResetImageOnChangeData;
            set => Model.ResetImageOnChangeData = value;
        }

        public string Prefix
        {
            get => Model.Prefix;
            set => Model.Prefix = value;
        }

        /// <summary>
        /// Shows the data at once; rights, parent unit and trigger state follow after
        /// <see cref="DataHeaderModel.LoadHeaderDelay"/>, unless other data was chosen meanwhile.
        /// </summary>
        public async void ChangeData(JalrotorData data)
        {
            Model.ChangeData(data);
            await Task.Delay(DataHeaderModel.LoadHeaderDelay);
            if (Model.Data == data)
                Model.LoadDelayedData(data);
        }

        public void ChangeImage(DataImageBinding imageBinding)
        {
            Model.ImageBinding = imageBinding;
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
