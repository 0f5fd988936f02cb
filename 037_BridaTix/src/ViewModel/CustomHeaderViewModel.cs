/*
 * Holds the header shown above a view: a main text, an optional extra line and an image. Each
 * property raises change notification through `SetProperty`. `ChangesetViewModel` creates one with
 * the version text and an icon, then sets `AdditionalHeaderText` separately.
 */
using System.Windows.Media;
using DevExpress.Mvvm;

namespace BridaTix.ViewModel
{
    public class CustomHeaderViewModel : ViewModelBase
    {
        private string _dataName;
        private string _additionalHeaderText;
        private ImageSource _headerImage;

        /// <summary>
        /// Only the main text and image are set here; `AdditionalHeaderText` stays null until
        /// assigned.
        /// </summary>
        public CustomHeaderViewModel(string dataName, ImageSource headerImage)
        {
            DataName = dataName;
            HeaderImage = headerImage;
        }

        public string DataName
        {
            get => _dataName;
            set => SetProperty(ref _dataName, value, () => DataName);
        }

        public string AdditionalHeaderText
        {
            get => _additionalHeaderText;
            set => SetProperty(ref _additionalHeaderText, value, () => AdditionalHeaderText);
        }

        public ImageSource HeaderImage
        {
            get => _headerImage;
            set => SetProperty(ref _headerImage, value, () => HeaderImage);
        }
    }
}
