/*
 * Multi-value WPF converter that returns an icon or logo image for a DataImageBinding when the
 * second bound value is true. It prefers image data already on the binding, and otherwise loads
 * the image from the matching path and assigns it back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using PsrClientLayer.BindingObjects;

namespace PsrWpfClient.Wpf.Controls {
    public class PathToImageSourceConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (values.Length != 2)
                return null;

            DataImageBinding diBinding = values[0] as DataImageBinding;
            if (diBinding == null)
                return null;

            object isActiveFlag = values[1];
            // A non-bool or false second value yields null, so no image shows.
            if (!(isActiveFlag is bool) || !(bool)isActiveFlag)
                return null;

            // bool.ToString gives "True", so any other parameter, null included, selects the logo.
            bool thatImageIsIcon = (string)parameter == true.ToString();

            if (thatImageIsIcon && diBinding.ImageIconData != null)
                return diBinding.ImageIconData;

            if (!thatImageIsIcon && diBinding.ImageLogoData != null)
                return diBinding.ImageLogoData;

            string imagePath = thatImageIsIcon ? diBinding.IconPath : diBinding.LogoPath;

            // A missing file returns null and stores nothing, so a later conversion tries again.
            if (!System.IO.File.Exists(imagePath))
                return null;

            object image = diBinding.GetImageData(imagePath);

            if (thatImageIsIcon) {
                return diBinding.ImageIconData = isActiveFlag = image;
            }

            return diBinding.ImageLogoData = isActiveFlag = image;
        }

        /// <summary>
        /// Throws, so bindings using this converter must not write back to their sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }

}
