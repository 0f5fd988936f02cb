/*
 * Reads a localized string by looking up a public property with the given name on a resource type
 * and reading its static value through reflection.
 */
using System;
using System.Diagnostics;
using System.Reflection;


namespace TelneNia.Utils
{
    public class LanguageHelper
    {

        public static string GetStringResourceByName(string name, Type resourceFileType)
        {
            if (string.IsNullOrWhiteSpace(name) || resourceFileType == null)
                return string.Empty;
            var property = resourceFileType.GetProperty(name);
            if (property == null)
            {
                Trace.WriteLine("Resource not found: " + name + " in " + resourceFileType.Name);
                // A missing property is written to the trace, and the caller gets a visible marker
                // text instead of an exception.
                return "Resource not found: " + name;
            }

            // A null target reads the property as static.
            return (string)property.GetValue(null, null);
        }

    }
}
