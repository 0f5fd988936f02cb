using System;
using System.Globalization;

namespace WelroDex
{
    /// <summary>
    /// The struct and IConvertible constraint still admits non-enum types, hence the runtime check
    /// below.
    /// </summary>
    public static class EnumUtils<T> where T : struct, IConvertible
    {
        /// <summary>
        /// Parse provided string into the enum <see cref="T"/>. Will return provided defaultValue (<see cref="T"/>)
        /// if value could not be parsed.
        /// </summary>
        /// <param name="value">The string to parse.</param>
        /// <param name="defaultValue">The default value to return if the string is not in the enum.</param>
        /// <returns>A parsed enumeration of <see cref="T"/>. Returns defaultValue if value could not be parsed.</returns>
        public static T ParseEnum(string value, T defaultValue = default(T))
        {
            // Throws for non-enum types even when value is null or empty.
            if (!typeof (T).IsEnum)
            {
                throw new ArgumentException(message: "<T> must be an enum");
            }

            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }

            // Matching is case-insensitive and ignores surrounding whitespace, e.g. " Months "
            // matches Months.
            var settingLower = value.Trim().ToLower();

            // Only names match; a numeric string such as "1" falls through and returns
            // defaultValue.
            foreach (T entry in Enum.GetValues(typeof(T)))
            {
                if (entry.ToString(provider: CultureInfo.InvariantCulture).ToLower().Equals(settingLower))
                {
                    // Parse was successfull. Returning parsed entry.
                    return entry;
                }
            }

            return defaultValue;
        }
    }
}
