/*
 * Reads a named attribute from a dictionary and converts it. A missing, empty or whitespace value
 * returns default(T) without calling the converter, so "" for int gives 0.
 */
using System;
using System.Collections.Generic;

namespace PsrClientLayer.Extensions
{
    public static class ImportExtensions
    {
        public static T ParseAttributeValue<T>(this IDictionary<string, string> dict, string propertyName, Func<string, T> converter)
        {
            dict.TryGetValue(propertyName, out string value);
            if (string.IsNullOrWhiteSpace(value))
                return default(T);

            return converter(value);
        }
    }
}
