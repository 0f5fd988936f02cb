using System;
using System.Collections.Generic;
using System.Linq;
using PsrBaseTheme;
using PsrClientLayer;

namespace PsrWpfClient.Utils
{
    /// <summary>
    /// The themes the client offers and the one the settings name (Light when none or an unknown one is set).
    /// </summary>
    public static class ClientThemeHelper
    {
        public static IEnumerable<KeyValuePair<PsrThemeName, string>> GetThemes()
        {
            return Enum.GetValues(typeof(PsrThemeName)).Cast<PsrThemeName>()
                .Select(t => new KeyValuePair<PsrThemeName, string>(t, t.ToString()));
        }

        public static PsrThemeName GetCurrentThemeName()
        {
            var theme = CurrentSession.GetSettings<ClientSettings>()?.ApplicationTheme;
            return Enum.TryParse(theme, out PsrThemeName name) ? name : PsrThemeName.Light;
        }
    }
}
