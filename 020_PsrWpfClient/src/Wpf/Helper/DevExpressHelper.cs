/*
 * Turns a DevExpress image name into a WPF bitmap by parsing it with DXImageConverter and loading
 * its URI, returning null if parsing yields nothing.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PsrWpfClient.Wpf.Helper
{
    public class DevExpressHelper
    {
        public static ImageSource GetDxImage(string imageName)
        {
            var imageInfo = (DXImageInfo)(new DXImageConverter()).ConvertFromString(imageName);
            if (imageInfo != null)
            {
                return new BitmapImage(imageInfo.MakeUri());
            }
            return null;
        }
    }
}
