using System;
using System.Text.RegularExpressions;

namespace PsrOfflineWpfClient.Wpf.Helper
{
    /// <summary>
    /// Checks regular expressions entered by the user.
    /// </summary>
    public static class RegexHelper
    {
        public static bool IsValidRegex(string pattern)
        {
            try
            {
                _ = new Regex(pattern);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
