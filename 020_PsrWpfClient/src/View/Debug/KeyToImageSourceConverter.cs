/*
 * Binding converter that looks up a non-empty string key as an application resource. Other values
 * pass through unchanged, and converting back is not supported.
 */
using System;
using System.Windows;

namespace PsrWpfClient.View.Debug
{
    public class KeyToImageSourceConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is string s) || string.IsNullOrEmpty(s))
            {
                return value;
            }
            // FindResource throws when the key is not found.
            return Application.Current.FindResource(s);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
