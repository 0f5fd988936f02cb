using System;

namespace JalrotorStringLib
{
    /// <summary>
    /// A Guid as 22 URL-safe Base64 chars ("/" as "_", "+" as "-", no padding).
    /// </summary>
    public static class ShortGuid
    {
        public static string Encode(Guid guid)
        {
            return Convert.ToBase64String(guid.ToByteArray()).Replace("/", "_").Replace("+", "-").Substring(0, 22);
        }

        public static Guid Decode(string value)
        {
            return new Guid(Convert.FromBase64String(value.Replace("_", "/").Replace("-", "+") + "=="));
        }
    }
}
