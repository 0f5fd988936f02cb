using PsrLicenseLib;
using System;

namespace WelroDex
{
    /// <summary>
    /// This attribute is an indicator that an option is only visible if the psr.license has a specific module (<see cref="Modules"/>) license.
    /// If the client license does NOT have a required module license, the option will not be created and seen by the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LicenseAttribute : Attribute
    {
        /// <summary>
        /// An empty module list is allowed here; how it is treated depends on the code that reads
        /// the attribute.
        /// </summary>
        public LicenseAttribute(params Modules[] modules)
        {
            LicenseModules = modules;
        }

        public Modules[] LicenseModules { get; set; }
    }
}
