/*
 * Leaves the value unchanged in Convert, while ConvertBack copies the items into a new List of
 * ItemType. Because ProvideValue returns the instance, it can be written inline in XAML as a
 * markup extension.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BridaTix.Converters
{
  
    public class TypedListToIListConverter : MarkupExtension, IValueConverter
    {
        public Type ItemType { get; set; }

        public string ValueMember { get; set; }

        public TypedListToIListConverter()
        {
        }

        public TypedListToIListConverter(Type itemType)
        {
            ItemType = itemType;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ItemType must be set before ConvertBack runs, because MakeGenericType throws on
            // null.
            var returnValue = (IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(ItemType));

            if (value == null)
            {
                return returnValue;
            }

            // The value must implement IList, and each item must fit ItemType, or the list's Add
            // throws.
            foreach (var item in (IList)value)
            {
                returnValue.Add(item);
            }

            return returnValue;

        }
    }
}
