using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BridaTix.Controls
{
    /// <summary>
    /// Converter that will assign the correct color to a character for the large password display control
    /// </summary>
    internal class CharToColorConverter : IValueConverter
    {
        #region Nested Type

        /// <summary>
        /// Represents a character type
        /// </summary>
        private enum CharType
        {
            /// <summary>
            /// Letter of the alphabet (default)
            /// </summary>
            Letter,

            /// <summary>
            /// Number
            /// </summary>
            Number,

            /// <summary>
            /// Character that is not a letter or a number
            /// </summary>
            Special
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The brushes are resolved once, when the type is first used, so Application.Current and
        /// these resources must already exist by then; a missing resource or a non-SolidColorBrush
        /// leaves the field null.
        /// </summary>
        private static readonly SolidColorBrush LetterColor = Application.Current.FindResource("LargePasswordForegroundLetterBrush") as SolidColorBrush;
        private static readonly SolidColorBrush NumberColor = Application.Current.FindResource("LargePasswordForegroundNumberBrush") as SolidColorBrush;
        private static readonly SolidColorBrush SpecialColor = Application.Current.FindResource("LargePasswordForegroundSpecialBrush") as SolidColorBrush;

        #endregion

        #region Public Methods

        /// <summary>
        /// Implements <see cref="IValueConverter.Convert"/>
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed char; any other type, including null, throws an
            // InvalidCastException here.
            return GetLetterColor((char)value);
        }

        /// <summary>
        /// Implements <see cref="IValueConverter.ConvertBack"/>
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way only; a two-way binding would throw here.
            throw new NotImplementedException();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Determines the type of character and retrieves the color for that character
        /// </summary>
        /// <param name="letter">character to get color for</param>
        /// <returns>color to display character as</returns>
        private static SolidColorBrush GetLetterColor(char letter)
        {
            // The order matters: a character is a letter unless it is a number, and the later
            // non-letter-or-digit test overrides both. Number characters such as '½' pass
            // Char.IsNumber but fail Char.IsLetterOrDigit, so they end up Special.
            var charType = CharType.Letter;
            if (Char.IsNumber(letter))
                charType = CharType.Number;
            if (!Char.IsLetterOrDigit(letter))
                charType = CharType.Special;

            switch (charType)
            {
                case CharType.Letter:
                    return LetterColor;

                case CharType.Number:
                    return NumberColor;

                case CharType.Special:
                    return SpecialColor;

                // Unreachable, because every CharType value is handled above.
                default:
                    return null;
            }
        }
        #endregion

    }
}
