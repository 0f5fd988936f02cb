using System;
using System.Globalization;
using System.Windows.Data;
using AlleRo;

namespace PsrWpfClient.Wpf.Converter
{
    /// <summary>
    /// Gives the name a data object gives itself (DataName), e.g. a password's name from its items.
    /// </summary>
    public class DataNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as INamedObject)?.DataName();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
