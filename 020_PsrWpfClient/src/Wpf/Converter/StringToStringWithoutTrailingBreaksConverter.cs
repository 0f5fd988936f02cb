using System;
using System.Globalization;
using System.Windows.Data;

namespace PsrWpfClient.Wpf.Converter
{
    /// <summary>
    /// Gives the text without the line breaks at its end.
    /// </summary>
    public class StringToStringWithoutTrailingBreaksConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as string)?.TrimEnd('\r', '\n');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
