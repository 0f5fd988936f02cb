/*
 * Finds an image by resource key in the application's resources; a blank key gives null, and a
 * resource that is not an ImageSource also gives null.
 */
using System.Windows;
using System.Windows.Media;

namespace TelneNia.Utils
{
    public static class ImageResourceHelper
    {
        public static ImageSource GetImageSource(string imageName)
        {
            if (string.IsNullOrWhiteSpace(imageName))
                return null;
            return Application.Current.FindResource(imageName) as ImageSource;
        }
    }
}
