using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace PsrWpfClient.Wpf.Converter
{
    /// <summary>
    /// Turns a colour stored as an ARGB integer (as tags keep it) into a frozen brush.
    /// </summary>
    public class IntegerToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int argb))
                return null;

            var brush = new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
            brush.Freeze();
            return brush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
