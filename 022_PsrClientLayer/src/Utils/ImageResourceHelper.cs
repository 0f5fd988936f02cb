/*
 * Looks up image resources in the application resources by key and keeps the first result for each
 * key in a dictionary guarded by a lock.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace PsrClientLayer.Utils
{
    public static class ImageResourceHelper
    {
        // Resource keys of the images the client menus show.
        public const string ImageAddCombi = "ImageAddCombi";
        public const string ImageApplicationMulti = "ImageApplicationMulti";
        public const string ImageDeleteCombi = "ImageDeleteCombi";
        public const string ImagePasswordAdd = "ImagePasswordAdd";
        public const string ImageSearchMulti = "ImageSearchMulti";
        public const string ImageStartWithPassword = "ImageStartWithPassword";
        public const string ImageWebMulti = "ImageWebMulti";

        private static readonly Dictionary<string, ImageSource> ImageSourceCache = new Dictionary<string, ImageSource>();
        private static readonly object Locker = new object();
        /// <summary>
        /// Calls FindResource on every request, even for a key already cached, but returns the
        /// cached value when there is one. When Application.Current is null, null is cached for
        /// that key. A blank name returns null without any lookup.
        /// </summary>
        public static ImageSource GetImageSource(string imageName)
        {
            if (string.IsNullOrWhiteSpace(imageName))
            {
                return null;
            }

            var imageSource = Application.Current?.FindResource(imageName) as ImageSource;

            lock (Locker)
            {
                if (ImageSourceCache.ContainsKey(imageName))
                {
                    return ImageSourceCache[imageName];
                }

                ImageSourceCache.Add(imageName, imageSource);
            }

            return imageSource;
        }
    }
}
