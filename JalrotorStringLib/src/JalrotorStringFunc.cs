using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace JalrotorStringLib
{
    /// <summary>
    /// String and byte helpers. Texts are converted to and from bytes as UTF-8.
    /// </summary>
    public static class JalrotorStringFunc
    {
        private static readonly Regex EmailRegex = new Regex(@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

        private static readonly Regex Base32Regex = new Regex("^[A-Za-z2-7]*=*$");

        public static byte[] GetBytes(this string text)
        {
            return text == null ? null : Encoding.UTF8.GetBytes(text);
        }

        public static string GetText(this byte[] bytes)
        {
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Joins the arrays in the given order; null arrays count as empty.
        /// </summary>
        public static byte[] BytesConcat(params byte[][] parts)
        {
            var result = new byte[parts.Sum(p => p?.Length ?? 0)];
            var offset = 0;
            foreach (var part in parts.Where(p => p != null))
            {
                Buffer.BlockCopy(part, 0, result, offset, part.Length);
                offset += part.Length;
            }
            return result;
        }

        /// <summary>
        /// Splits the data at every occurrence of the separator, the reverse of BytesConcat with
        /// the separator between the parts.
        /// </summary>
        public static byte[][] BytesSeparate(byte[] data, byte[] separator)
        {
            var parts = new List<byte[]>();
            var start = 0;
            for (var i = 0; i <= data.Length - separator.Length; i++)
            {
                var found = true;
                for (var j = 0; j < separator.Length && found; j++)
                {
                    found = data[i + j] == separator[j];
                }
                if (!found)
                {
                    continue;
                }
                parts.Add(data.Skip(start).Take(i - start).ToArray());
                i += separator.Length - 1;
                start = i + 1;
            }
            parts.Add(data.Skip(start).ToArray());
            return parts.ToArray();
        }

        public static string Truncate(this string text, int maxLength)
        {
            return text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength);
        }

        public static string Format(string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        public static bool IsNumeric(string text)
        {
            return !string.IsNullOrEmpty(text) && text.All(char.IsDigit);
        }

        public static bool IsPrintable(string text)
        {
            return text == null || !text.Any(char.IsControl);
        }

        public static bool IsNullOrEmpty(this Guid id)
        {
            return id == Guid.Empty;
        }

        public static bool IsNullOrEmpty(this Guid? id)
        {
            return id == null || id.Value == Guid.Empty;
        }

        public static bool IsEmpty(this Guid id)
        {
            return id == Guid.Empty;
        }

        /// <summary>
        /// An address with or without a leading "mailto:".
        /// </summary>
        public static bool IsValidEmail(this string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            if (text.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(7);
            }
            return EmailRegex.IsMatch(text);
        }

        public static bool IsValidMail(string text)
        {
            return IsValidEmail(text);
        }

        /// <summary>
        /// An IPv4 address in four dotted parts or an IPv6 address; with families given, only
        /// those families are valid.
        /// </summary>
        public static bool IsValidIpAddress(this string text, params AddressFamily[] addressFamilies)
        {
            if (string.IsNullOrWhiteSpace(text) || !IPAddress.TryParse(text.Trim(), out var address))
            {
                return false;
            }
            if (address.AddressFamily == AddressFamily.InterNetwork && text.Trim().Split('.').Length != 4)
            {
                return false;
            }
            return addressFamilies == null || addressFamilies.Length == 0 || addressFamilies.Contains(address.AddressFamily);
        }

        /// <summary>
        /// Puts "http://" in front of a text that has no scheme.
        /// </summary>
        public static string CheckAndCorrectUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return url;
            }
            url = url.Trim();
            return url.Contains("://") || url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? url : "http://" + url;
        }

        /// <summary>
        /// A URL with a host, with or without a scheme; no whitespace.
        /// </summary>
        public static bool IsValidUrl(this string url)
        {
            return !string.IsNullOrWhiteSpace(url) && !url.Trim().Any(char.IsWhiteSpace)
                && Uri.TryCreate(CheckAndCorrectUrl(url), UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host);
        }

        /// <summary>
        /// The host of the URL; without sub domains only its last two labels.
        /// </summary>
        public static string GetDomain(string url, bool withSubDomains = true)
        {
            if (!Uri.TryCreate(CheckAndCorrectUrl(url), UriKind.Absolute, out var uri))
            {
                return url;
            }
            var labels = uri.Host.Split('.');
            return withSubDomains || labels.Length <= 2 ? uri.Host : string.Join(".", labels.Skip(labels.Length - 2));
        }

        public static string GetMd5Hash(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Size with unit, e.g. "1.5 KB"; binary counts 1024 bytes a KB, otherwise 1000.
        /// </summary>
        public static string GetReadableFileSize(long size, bool binary)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double value = size;
            var step = binary ? 1024d : 1000d;
            var unit = 0;
            while (Math.Abs(value) >= step && unit < units.Length - 1)
            {
                value /= step;
                unit++;
            }
            return value.ToString(unit == 0 ? "0" : "0.##", CultureInfo.CurrentCulture) + " " + units[unit];
        }

        public static IEnumerable<string> SplitText(string text, int partLength)
        {
            for (var i = 0; i < text.Length; i += partLength)
            {
                yield return text.Substring(i, Math.Min(partLength, text.Length - i));
            }
        }

        public static List<string> GetAllLocalIpAddresses()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString())
                .ToList();
        }

        public static string ReplaceLineBreaks(this string text, string replacement)
        {
            return text?.Replace("\r\n", replacement).Replace("\n", replacement).Replace("\r", replacement);
        }

        /// <summary>
        /// Removes spaces and tabs, and with includeLineBreaks every other whitespace too.
        /// </summary>
        public static string RemoveWhitespace(this string text, bool includeLineBreaks)
        {
            return text == null ? null : new string(text.Where(c => includeLineBreaks ? !char.IsWhiteSpace(c) : c != ' ' && c != '\t').ToArray());
        }

        /// <summary>
        /// Base32 letters (any case) with optional "=" padding; whitespace between groups is ignored.
        /// </summary>
        public static bool IsBase32String(this string text)
        {
            return Base32Regex.IsMatch(text.RemoveWhitespace(true));
        }

        public static bool ContainsInvalidPathChars(this string path)
        {
            return path.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
        }
    }
}
