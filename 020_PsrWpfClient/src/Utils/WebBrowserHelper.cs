/*
 * Opens a URL in the browser chosen in the session's BrowserDefault option. When no browser is
 * chosen, or the system default is chosen, the URL goes to Process.Start instead.
 */
using Diagnostics = System.Diagnostics.Process;
// ReSharper disable UnusedMember.Global
// ReSharper disable LocalizableElement

namespace PsrWpfClient.Utils {
	using PsrClientLayer;
	using PsrClientLayer.Handler;
	using PsrClientLayer.Utils;
	using QuaveVia.PsrService;
	using BridaTix.Helpers;
	using static WelroDex.OptionListDefaults;
	using JalrotorStringLib;
	
	public static class WebBrowserHelper {
		public static void OpenUrlInWebBrowser(string urlString, SessionId sessionId, JalrotorData data = null) {
			// A string of three or more characters whose second and third characters are not ":\"
			// (unlike "C:\x") is passed through CheckAndCorrectUrl. Drive paths and strings
			// shorter than three characters stay as they are.
			if (urlString.Length >= 3 && urlString.Substring(1, 2) != ":\\")
				urlString = JalrotorStringFunc.CheckAndCorrectUrl(urlString);

			// Without explicit data, the option is read for the current session's user.
			if (data == null)
				data = CurrentSession.User;

			var browser = OptionHelper.GetInstance(sessionId)
				.GetOption("BrowserDefault", data, false, false) as MtoOptionList;

			var browserString = browser?.ValueSelectedItem;

			if (browserString == null || browserString == BrowserDefaultItem.BrowserDefaultItemSystemDefault.ToString()) {
				Diagnostics.Start(urlString);
				return;
			}

			WebBrowserHelperBase.OpenUrlInWebBrowser(urlString, browserString);
		}
	}
}
