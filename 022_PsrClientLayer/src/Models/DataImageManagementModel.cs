using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// The stored data images (icons and logos of passwords and applications); an image can be deleted.
    /// </summary>
    public class DataImageManagementModel : PsrModelBase
    {
        public AddRangeObservableCollection<DataImageBinding> DataImages { get; } = new AddRangeObservableCollection<DataImageBinding>();

        public List<DataImageBinding> LoadDataImages()
        {
            return Session.DataImageHandler.GetDataImageList(new ListFilter())?.Select(i => new DataImageBinding(i)).ToList() ?? new List<DataImageBinding>();
        }

        public void LoadDataImagesFinished(List<DataImageBinding> dataImages)
        {
            DataImages.Clear();
            DataImages.AddRange(dataImages);
        }

        public void DeleteDataImage(DataImageBinding dataImage)
        {
            Session.DataImageHandler.DeleteDataImage(dataImage.DataImage);
            DataImages.Remove(dataImage);
        }
    }
}
