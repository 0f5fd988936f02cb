using System.Reflection;
using Microsoft.Win32;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Manages autostart through the per-user Run key, so no administrator rights are needed.
    /// </summary>
    public class StartupManager
    {
        /// <summary>
        /// The path to the key in the registry that turns application automatic startup on or off
        /// </summary>
        private const string AutostartKeyPath =
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// The value name (inside the key) of the key that turns application automatic startup on or off
        /// </summary>
        private const string AutostartKeyName =
            @"Password Safe and Repository 8";

        /// <summary>
        /// Adds the application to startup
        /// </summary>
        public static void AddApplicationToStartup()
        {
            // The Run key is opened writable; if it does not exist nothing is created and the call
            // does nothing.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AutostartKeyPath, true))
            {
                if (key == null)
                {
                    return;
                }

                // The path is quoted so Windows launches it correctly when it contains spaces.
                key.SetValue(AutostartKeyName, "\"" + Assembly.GetExecutingAssembly().Location + "\"");
            }
        }
        /// <summary>
        /// Removes the application from startup
        /// </summary>
        public static void RemoveApplicationFromStartup()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AutostartKeyPath, true))
            {
                if (key == null) {  return; }

                // Passing false means a missing value is not an error, so removing twice is
                // harmless.
                key.DeleteValue(AutostartKeyName, false);
            }
        }

        /// <summary>
        /// Check if the app is set to startup
        /// </summary>
        public static bool IsInStartup()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AutostartKeyPath, true))
            {
                // A missing key and a missing value both count as not in startup.
                if (key?.GetValue(AutostartKeyName) == null)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
