using System;
using System.IO;
using System.Windows.Media.Imaging;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Icon and logo of a data image. The files are cached on disk by the <see cref="Handler.DataImageHandler"/>;
    /// the loaded images are kept here once the view has read them.
    /// </summary>
    public class DataImageBinding : PsrBindableBase
    {
        private string _iconPath;
        private string _logoPath;
        private object _imageIconData;
        private object _imageLogoData;

        public DataImageBinding(JalrotorDataImage dataImage)
        {
            DataImage = dataImage;
        }

        public JalrotorDataImage DataImage { get; }

        public string IconPath
        {
            get => _iconPath;
            set => SetProperty(ref _iconPath, value);
        }

        public string LogoPath
        {
            get => _logoPath;
            set => SetProperty(ref _logoPath, value);
        }

        public object ImageIconData
        {
            get => _imageIconData;
            set => SetProperty(ref _imageIconData, value);
        }

        public object ImageLogoData
        {
            get => _imageLogoData;
            set => SetProperty(ref _imageLogoData, value);
        }

        /// <summary>
        /// Gets the icon and logo files, from the cache or the server.
        /// </summary>
        public void LoadImages()
        {
            IconPath = Session.DataImageHandler.GetIconPath(DataImage.Id);
            LogoPath = Session.DataImageHandler.GetLogoPath(DataImage.Id);
        }

        /// <summary>
        /// Gets the icon and logo files from the server again (e.g. after the entry changed) and drops
        /// the loaded images, so the view reads them anew.
        /// </summary>
        public void ForceReloadImages()
        {
            ImageIconData = null;
            ImageLogoData = null;
            _iconPath = Session.DataImageHandler.GetIcon(DataImage.Id);
            _logoPath = Session.DataImageHandler.GetLogo(DataImage.Id);
            OnPropertyChanged(nameof(IconPath));
            OnPropertyChanged(nameof(LogoPath));
        }

        /// <summary>
        /// Reads the image file fully, so the file is not kept open and can be replaced.
        /// </summary>
        public object GetImageData(string imagePath)
        {
            var image = new BitmapImage();
            using (var stream = File.OpenRead(imagePath))
            {
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
            }
            image.Freeze();
            return image;
        }
    }
}
