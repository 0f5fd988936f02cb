using BridaTix.Helpers;
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace BridaTix.Converters
{
    /// <summary>
    /// Converter for ListToString
    /// </summary>
    public class ListToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts a list of resource keys into a comma separated string of their resource texts.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The name of the resource file to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The resource texts of the list items.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty or missing parameter yields an empty string before the type or the list is
            // looked at.
            var resourceFileName = System.Convert.ToString(parameter);

            if (string.IsNullOrEmpty(resourceFileName))
            {
                return string.Empty;
            }
            // The assembly-qualified name resolves the resource class by name, so a misspelled
            // file name gives a null type, not an exception.
            var type = Type.GetType("AlleLio.Language." + resourceFileName + ", AlleLio");
            var valueAsList = value as IList;

            // A null value, a value that is not an IList, or an empty list all yield an empty
            // string, even when the resource file cannot be found.
            if (valueAsList == null || valueAsList.Count <= 0)
            {
                return string.Empty;
            }
            var returnValue = string.Empty;

            // The missing-type message is only reached for a non-empty list, because the
            // empty-list check runs first.
            if (type == null)
            {
                return "Resourcekey not found: " + resourceFileName;
            }

            // Items are joined in list order with ", " and no trailing separator, so keys "A", "B"
            // give "textA, textB". Each item is turned into a key with ToString, so a null item
            // throws.
            for (var i = 0; i < valueAsList.Count; i++)
            {
                returnValue = (i == 0)
                                ? LanguageHelper.GetStringResourceByName(valueAsList[i].ToString(), type)
                                : returnValue + ", " + LanguageHelper.GetStringResourceByName(valueAsList[i].ToString(), type);
            }

            return returnValue;
        }

        /// <summary>
        /// Dummy.
        /// </summary>
        /// <param name="value">Dummy Param</param>
        /// <param name="targetType">Dummy Param</param>
        /// <param name="parameter">Dummy Param</param>
        /// <param name="culture">Dummy Param</param>
        /// <returns>Dummy Param</returns>
        /// <exception cref="NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
