/*
 * Opens a URL in the browser chosen by the session's DefaultWebBrowser option. When the option
 * equals the string form of the system-default enum member, the URL goes directly to
 * Process.Start. Any other value is passed as the browser choice to the shared base helper.
 */
using System.Diagnostics;
using TelneNia.Handler;
using AlleLio.Language;
using BridaTix.Helpers;
using WelroDex;

namespace TelneNia.Utils
{
    public static class WebBrowserHelper
    {
        /// <summary>
        ///     Opens an URI by default browser
        /// </summary>
        /// <param name="urlString">The URI link</param>
        /// <param name="sessionId">The session identifier.</param>
        public static void OpenUrlInWebBrowser(string urlString, OmSessionId sessionId)
        {
            var defaultWebBrowser = OptionHelper.GetInstance(sessionId).DefaultWebBrowser;

            // The option is stored as a string, so it is compared with the enum member's ToString
            // result rather than with the enum value itself.
            if (defaultWebBrowser == OptionListDefaults.BrowserDefaultItem.BrowserDefaultItemSystemDefault.ToString())
            {
                Process.Start(urlString);
                return;
            }

            WebBrowserHelperBase.OpenUrlInWebBrowser(urlString, defaultWebBrowser);
        }
    }
}
