using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BridaTix.Converters
{
    /// <summary>
    /// Converts an ARGB integer to a Color and back.
    /// </summary>
    public class IntegerToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int argb))
                return null;

            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Color color))
                return 0;

            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }
    }
}
