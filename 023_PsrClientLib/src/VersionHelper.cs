/*
 * Reports the running assembly's version in two ways. AssemblyFileVersion parses
 * AssemblyFileVersionAttribute under a lock and caches it in a static field.
 * GetClientVersionString reads the product and file versions from the assembly file on disk.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace PsrClientLib
{
    public static class VersionHelper
    {
        public static Version AssemblyFileVersion
        {
            get
            {
                lock (Locktoken)
                {
                    if (AssemblyVersion == null)
                    {
                        var attribute =
                            Assembly
                                .GetExecutingAssembly()
                                .GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true)
                                .FirstOrDefault()
                            as AssemblyFileVersionAttribute;

                        if (attribute != null)
                        {
                            // When parsing fails, TryParse leaves AssemblyVersion null, so a
                            // missing or unparsable attribute is retried on every call.
                            Version.TryParse(attribute.Version, out AssemblyVersion);
                        }
                    }

                    return (AssemblyVersion == new Version(0, 0, 0, 0)) ? null : AssemblyVersion;
                }
            }
        }

        private static readonly object Locktoken = new object();
        private static Version AssemblyVersion;

        /// <summary>
        /// Gets the product version and file version of the application's assembly.
        /// </summary>
        public static string GetClientVersionString()
        {
            String informationalVersion = "(unknown)";

            var assembly = Assembly.GetExecutingAssembly();
            if (!String.IsNullOrWhiteSpace(assembly.Location))
            {
                FileVersionInfo assemblyFileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);

                informationalVersion =
                    assemblyFileVersionInfo.ProductVersion +
                    " (" + assemblyFileVersionInfo.FileVersion + ")";
            }

            return informationalVersion;
        }
    }
}
