using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace BridaTix.Helpers
{
  public static class LanguageHelper
  {
    /// <summary>
    /// Reads a string by key from a resource class (its static ResourceManager and Culture). A key
    /// that is missing gives the fallback value, or the key itself without one; a null or empty key
    /// gives an empty string.
    /// </summary>
    public static string GetStringResourceByName(string name, Type resourceType, string fallbackValue = null)
    {
      if (string.IsNullOrEmpty(name) || resourceType == null)
        return string.Empty;

      const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
      var resourceManager = resourceType.GetProperty("ResourceManager", flags)?.GetValue(null) as ResourceManager;
      var culture = resourceType.GetProperty("Culture", flags)?.GetValue(null) as CultureInfo;

      return resourceManager?.GetString(name, culture) ?? fallbackValue ?? name;
    }
  }
}
