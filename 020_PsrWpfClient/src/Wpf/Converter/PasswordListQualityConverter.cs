/*
 * Converts a password list item's quality into a number, a localized text or a color, depending on
 * Result. The quality arrives as a string inside an ExpandoPasswordObject, and the converter
 * parameter supplies the quality level that only the color result uses.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using TorsaRo;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;
using BridaTix.Helpers;

namespace PsrWpfClient.Wpf.Converter
{
    public class PasswordListQualityConverter : IValueConverter
    {
        /// <summary>
        /// Selects which of the three outputs Convert returns; any other value falls through to the
        /// 0 at the end.
        /// </summary>
        public PasswordListItemQualityConverterResult Result { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string textValue = null;

            if (value is ExpandoPasswordObject expandoValue)
            {
                textValue = expandoValue.Value;
            }

            short numValue;

            // Missing or empty text gives -1, but text that does not parse, such as "abc", gives
            // 0, because TryParse sets its out value to 0 on failure.
            if (string.IsNullOrEmpty(textValue))
                numValue = -1;
            else
                short.TryParse(textValue, out numValue);

            short numQualityLevel;

            // A missing or non-numeric parameter falls back to 255, while "3" gives 3.
            if (parameter == null)
                numQualityLevel = 255;
            else if (!short.TryParse(parameter.ToString(), out numQualityLevel))
                    numQualityLevel = 255;

            try
            {
                switch (Result)
                {
                    case PasswordListItemQualityConverterResult.PasswordListItemQualityConverterResultValue:
                        return numValue;

                    case PasswordListItemQualityConverterResult.PasswordListItemQualityConverterResultText:
                        return PasswordQualityHelper.GetPasswordQualityLevelText(App.Client.SessionId, numValue);

                    case PasswordListItemQualityConverterResult.PasswordListItemQualityConverterResultColor:
                        return PasswordGenerator.GetPasswordColor(numValue, numQualityLevel);
                }
            }
            catch (Exception exc)
            {
                DebugHelper.AddDebugEntry(exc, PsrTraceCategories.Data);
            }

            // Reached for an unmatched Result or after a logged exception; this is a boxed int 0,
            // whereas the value case returns a short.
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Wraps the value's text in a new ExpandoPasswordObject; a null value gives a null
            // Value.
            return new ExpandoPasswordObject { Value = value?.ToString() };
        }
    }
}
