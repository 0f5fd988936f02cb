using System.Collections.Generic;
using PsrSsoLib;

namespace PsrSsoServiceLib
{
    /// <summary>
    /// The window that came to the front and the added configs that match it.
    /// </summary>
    public class RequestConfigArgs
    {
        public RequestConfigArgs(User32Window window, List<SsoConfig> matchingConfigs)
        {
            Window = window;
            MatchingConfigs = matchingConfigs;
        }

        public User32Window Window { get; }

        public List<SsoConfig> MatchingConfigs { get; }
    }
}
