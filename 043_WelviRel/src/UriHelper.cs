/*
 * Registers, detects and removes a per-user custom URI scheme under
 * HKEY_CURRENT_USER\Software\Classes, so the shell launches the application with the clicked URI.
 * RegisterUriScheme writes the description, the protocol marker, an icon and an open command;
 * UnregisterUriScheme checks that the key exists before deleting it.
 */
using System;
using Microsoft.Win32;

namespace WelviRel
{
    public static class UriHelper
    {
        public static bool IsOldUriSchemeRegistered(string uriScheme)
        {
            using (var rkey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\" + uriScheme))
                return rkey != null;
        }

        public static void RegisterUriScheme(string applicationPath, string uriScheme, string uriKey)
        {
            using (var rkey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + uriScheme))
            {
                rkey?.SetValue(null, uriKey);
                // The empty "URL Protocol" value is what marks the key as a URI scheme handler
                // rather than a file type.
                rkey?.SetValue("URL Protocol", string.Empty, RegistryValueKind.String);
	            using (var iconKey = rkey?.CreateSubKey("DefaultIcon"))
	            {
		            string commandValue = $"\"{applicationPath}\",0";
		            iconKey?.SetValue(null, commandValue);
	            }
                using (var shellkey = rkey?.CreateSubKey("shell"))
                using (var openkey = shellkey?.CreateSubKey("open"))
                using (var commandkey = openkey?.CreateSubKey("command"))
                {
                    // For C:\a\app.exe this gives "C:\a\app.exe" "%1"; the shell replaces %1 with
                    // the whole URI, and the quotes keep paths with spaces as single arguments.
                    string commandValue = $@"""{applicationPath}"" ""%1""";
                    commandkey?.SetValue(null, commandValue);
                }
            }
        }

        public static void UnregisterUriScheme(string uriScheme)
        {
            // DeleteSubKeyTree throws when the key is missing, so the existence check runs first.
            if (!IsOldUriSchemeRegistered(uriScheme))
                return;

            Registry.CurrentUser.DeleteSubKeyTree("Software\\Classes\\" + uriScheme);
        }
    }
}
