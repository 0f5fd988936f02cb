using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;

namespace BridaTix.Helpers
{
    public class WebBrowserHelperBase
    {
        /// <summary>
        /// Opens the url in the installed browser whose registered name contains browserName
        /// (e.g. "Chrome" or "BrowserDefaultItemFirefox"); without a name, or when no such browser is
        /// installed, the system default browser opens it.
        /// </summary>
        public static void OpenUrlInWebBrowser(string url, string browserName = null)
        {
            var browserPath = string.IsNullOrWhiteSpace(browserName) ? null : GetBrowserPath(browserName.Replace("BrowserDefaultItem", string.Empty));
            if (browserPath == null)
            {
                Process.Start(url);
                return;
            }

            Process.Start(browserPath, url);
        }

        /// <summary>
        /// The browsers registered under StartMenuInternet: display name and program path.
        /// </summary>
        public static List<WebBrowserObject> GetInstalledWebBrowsers()
        {
            var browsers = new List<WebBrowserObject>();
            using (var clients = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet"))
            {
                if (clients == null)
                    return browsers;

                foreach (var client in clients.GetSubKeyNames())
                {
                    using (var key = clients.OpenSubKey(client))
                    using (var command = clients.OpenSubKey(client + @"\shell\open\command"))
                    {
                        var path = (command?.GetValue(null) as string)?.Trim('"');
                        if (!string.IsNullOrEmpty(path))
                            browsers.Add(new WebBrowserObject { BrowserName = key?.GetValue(null) as string ?? client, ApplicationPath = path });
                    }
                }
            }

            return browsers;
        }

        private static string GetBrowserPath(string browserName)
        {
            using (var clients = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet"))
            {
                if (clients == null)
                    return null;

                foreach (var client in clients.GetSubKeyNames())
                {
                    if (client.IndexOf(browserName, StringComparison.OrdinalIgnoreCase) < 0)
                        continue;

                    using (var command = clients.OpenSubKey(client + @"\shell\open\command"))
                    {
                        var path = (command?.GetValue(null) as string)?.Trim('"');
                        if (!string.IsNullOrEmpty(path))
                            return path;
                    }
                }
            }

            return null;
        }
    }
}
