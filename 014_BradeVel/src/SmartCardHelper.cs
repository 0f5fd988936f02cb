/*
 * Finds and checks smartcard login certificates on Windows. IsUserAndDomainValid decides whether a
 * certificate subject names a given user in a given domain. It uses ParseNameInfo to pull out
 * distinguished-name values and IsValidRegex to accept an optional caller pattern.
 * GetSmartCardProviders lists registered providers with card-like names.
 * BaseSmartCardCryptoProvider.GetCertificates takes such a provider name, lists its key containers
 * through advapi32 calls, and returns the current user's certificates whose public key matches a
 * container key and whose extensions carry SmartcardLoginOid.
 */
using System;
using System.Linq;
using BradeVel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;

namespace BradeVel
{
    public class SmartCardHelper
    {
        /// <summary>
        /// GetCertificates tests extension OIDs and enhanced key usage values against this by
        /// substring containment, not equality.
        /// </summary>
        private const string SmartcardLoginOid = "1.3.6.1.4.1.311.20.2.2";

        /// <summary>
        /// Parse das Namensinformationen eines x509-Zertifikats
        /// </summary>
        /// <param name="nameInfo">Die X509-Zertifikatsinformation, z.B. "CN=Foo Bar, OU=Users, DC=MyCompany, DC=com"</param>
        /// <param name="bezeichnung">Der gesuchte Wert: "CN", "DC", etc.</param>
        /// <returns></returns>
        private static List<string> ParseNameInfo(string nameInfo, string bezeichnung, bool toUpper = true)
        {
            // Collects every value of one key: it finds the key, cuts up to the next comma, and
            // recurses on the rest. Example: "CN=A,CN=B" with key "CN" takes "A" (offset 3, comma
            // at 4, length 1), then recurses on ",CN=B". There it finds no comma and takes "B"
            // from the else branch, giving ["A", "B"]. A null input or an absent key gives an
            // empty list.
            if (nameInfo == null) { return new List<string>(); }
            // The key is searched together with its equals sign, so "CN" looks for "CN=".
            if (!bezeichnung.EndsWith("=")) { bezeichnung += "="; }
            if (!nameInfo.Contains(bezeichnung)) { return new List<string>(); }

            var values = new List<string>();
            var tempOffset = nameInfo.IndexOf(bezeichnung, StringComparison.Ordinal) + bezeichnung.Length;
            // IndexOf returns -1 when no comma follows, which makes the length negative and
            // selects the else branch that takes the whole remaining text.
            var tempLen = nameInfo.IndexOf(',', tempOffset) - tempOffset;
            // An empty value such as "CN=," is skipped and the search goes on after it, so the
            // result is never null.
            if (tempLen == 0) { return ParseNameInfo(nameInfo.Substring(tempOffset), bezeichnung); }
            if (tempLen > 0)
            {
                values.Add(
                    toUpper ? nameInfo.Substring(tempOffset, tempLen).ToUpperInvariant() : nameInfo.Substring(tempOffset, tempLen)
                );
                var returnValue = ParseNameInfo(nameInfo.Substring(tempOffset + tempLen), bezeichnung);
                if (returnValue != null) { values.AddRange(returnValue); }
            }
            else
            {
                values.Add(toUpper ? nameInfo.Substring(tempOffset).ToUpperInvariant() : nameInfo.Substring(tempOffset));
            }
            return values;
        }

        /// <summary>
        /// A pattern counts as valid only if it is non-empty and the Regex engine can parse it.
        /// Matching it once against an empty string forces that parse, and any exception means
        /// invalid.
        /// </summary>
        private static bool IsValidRegex(string regex)
        {
            if (string.IsNullOrEmpty(regex)) { return false; }
            try
            {
                Regex.Match("", regex);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the upper-cased subject ties the user to the domain. A valid
        /// additionalRegex replaces all built-in rules, and its match alone is the result.
        /// Otherwise the subject must hold user and domain joined by one of . @ \ / - _ : in either
        /// order. Failing that, a CN, INITIALS or SN value must equal the username while some DC, O
        /// or OU value contains the domain.
        /// </summary>
        public static bool IsUserAndDomainValid(string subject, string username, string domain, string additionalRegex = null)
        {
            // Only the subject is checked for null or empty; username and domain must be non-null
            // or ToUpperInvariant throws.
            if (string.IsNullOrEmpty(subject)) { return false; }
            subject = subject.ToUpperInvariant();
            username = username.ToUpperInvariant();
            domain = domain.ToUpperInvariant();
            var usernamePattern = Regex.Escape(username);
            var domainPattern = Regex.Escape(domain);
            if (IsValidRegex(additionalRegex))
            {
                // The placeholders become the escaped upper-case values. Matching is
                // case-sensitive against the upper-cased subject, so the caller's pattern must
                // target upper-case text.
                additionalRegex = additionalRegex.Replace("{username}", usernamePattern).Replace("{domain}", domainPattern);
                var mustMatchRegex = new Regex(additionalRegex);
                return mustMatchRegex.IsMatch(subject);
            }
            // user.domain.com
            var regexUserDom = new Regex("(" + usernamePattern + ")[.@\\\\\\/\\-_:](" + domainPattern + ")");
            if (regexUserDom.IsMatch(subject)) { return true; }

            // domain.com.user
            var regexDomUser = new Regex("(" + domainPattern + ")[.@\\\\\\/\\-_:](" + usernamePattern + ")");
            if (regexDomUser.IsMatch(subject)) { return true; }

            // Fallback for subjects such as "CN=USER, OU=DOM, DC=COM", where a comma follows the
            // name and neither regex matches. There the CN equals USER and the OU value contains
            // DOM, so the loop below returns true.
            var tempCns = ParseNameInfo(subject, "CN");
            var tempDcs = ParseNameInfo(subject, "DC");
            var tempEmails = ParseNameInfo(subject, "E");
            var tempOs = ParseNameInfo(subject, "O");
            var tempUs = ParseNameInfo(subject, "OU");
            // The parser does not upper-case the key, so it is given upper-case like the subject.
            var tempInitials = ParseNameInfo(subject, "INITIALS");
            var tempSurnames = ParseNameInfo(subject, "SN");
            foreach (var tempCn in tempCns)
            {
                // user.domain.com
                if (regexUserDom.IsMatch(tempCn) || tempEmails.Any(email => !string.IsNullOrEmpty(email) && regexUserDom.IsMatch(email)))
                {
                    return true;
                }

                // domain.com.user
                if (regexDomUser.IsMatch(tempCn) || tempEmails.Any(email => !string.IsNullOrEmpty(email) && regexDomUser.IsMatch(email)))
                {
                    return true;
                }

                // The domain fields are only consulted for this CN if the CN, or some INITIALS or
                // SN value, equals the username exactly; otherwise the next CN is tried.
                if (!tempCn.Equals(username, StringComparison.InvariantCultureIgnoreCase)
                    && !tempInitials.Any(x => x.Equals(username, StringComparison.InvariantCultureIgnoreCase))
                    && !tempSurnames.Any(x => x.Equals(username, StringComparison.InvariantCultureIgnoreCase))) { continue; }
                // ParseNameInfo never returns null, so these null checks always pass.
                if (tempDcs != null)
                {
                    foreach (var tempDc in tempDcs)
                    {
                        // Containment is enough, so a domain of DOM also passes against a DC value
                        // of SUBDOM.
                        if (tempDc.Contains(domain) || tempDc.Equals(domain, StringComparison.InvariantCultureIgnoreCase)) { return true; }
                    }
                }
                if (tempOs != null)
                {
                    foreach (var tempO in tempOs)
                    {
                        if (tempO.Contains(domain) || tempO.Equals(domain, StringComparison.InvariantCultureIgnoreCase)) { return true; }
                    }
                }
                if (tempUs != null)
                {
                    foreach (var tempU in tempUs)
                    {
                        if (tempU.Contains(domain) || tempU.Equals(domain, StringComparison.InvariantCultureIgnoreCase)) { return true; }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gibt die im System registrierten Smartcard-Provider zurück
        /// </summary>
        /// <returns></returns>
        public static List<string> GetSmartCardProviders()
        {
            // Opens the local machine's Cryptography\Defaults\Provider key read-only and keeps
            // each subkey name whose upper-cased form contains SMART or CARD. A missing key gives
            // an empty list.
            var providers = new List<string>();
            var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography\\Defaults\\Provider", false);
            if (key == null) { return providers; }
            foreach (var provider in key.GetSubKeyNames())
            {
                var providerUpper = provider.ToUpper();
                if (!providerUpper.Contains("SMARTCARD")
                    && !providerUpper.Contains("CARD")
                    && !providerUpper.Contains("SMART")) { continue; }
                providers.Add(provider);
            }
            return providers;
        }

        public static class BaseSmartCardCryptoProvider
        {
            /// <summary>
            /// For each key container of the provider, opens its RSA key, exports the public part
            /// as XML and compares it with every certificate in the current user's personal store.
            /// A certificate is returned when the keys match, it has a private key, and a key usage
            /// OID, an enhanced key usage OID or a listed usage contains SmartcardLoginOid. It is
            /// added once per matching entry, so the list can repeat it. Errors for one container
            /// or certificate are swallowed; errors from listing containers propagate after the
            /// store is closed.
            /// </summary>
            public static List<X509Certificate2> GetCertificates(string provider)
            {
                var returnValue = new List<X509Certificate2>();
                X509Store tempX509Store = null;
                try
                {
                    tempX509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                    // OpenExistingOnly makes Open fail instead of creating a missing store.
                    tempX509Store.Open(OpenFlags.OpenExistingOnly);
                    foreach (var containerName in GetKeyContainers(provider))
                    {
                        try
                        {
                            var cspParameters = new CspParameters(1, provider, containerName);
                            cspParameters.Flags = CspProviderFlags.UseMachineKeyStore;
                            string tempPublicKey;
                            using (var rsaProvider = new RSACryptoServiceProvider(cspParameters))
                            {
                                tempPublicKey = rsaProvider.ToXmlString(false);
                            }

                            foreach (var certificate in tempX509Store.Certificates)
                            {
                                try
                                {
                                    if (certificate.PublicKey.Key.ToXmlString(false) != tempPublicKey
                                        || !certificate.HasPrivateKey
                                        || certificate.Extensions == null
                                        || certificate.Extensions.Count <= 0) { continue; }
                                    var tempX509KeyUsageExtensions = certificate.Extensions.OfType<X509KeyUsageExtension>();
                                    var tempX509EnhancedKeyUsageExtensions = certificate.Extensions.OfType<X509EnhancedKeyUsageExtension>();
                                    foreach (var tempX509KeyUsageExtension in tempX509KeyUsageExtensions)
                                    {
                                        if (tempX509KeyUsageExtension.Oid != null && !string.IsNullOrEmpty(tempX509KeyUsageExtension.Oid.Value) && tempX509KeyUsageExtension.Oid.Value.Contains(SmartcardLoginOid))
                                        {
                                            returnValue.Add(certificate);
                                        }
                                    }
                                    foreach (var tempX509EnhancedKeyUsageExtension in tempX509EnhancedKeyUsageExtensions)
                                    {
                                        if (tempX509EnhancedKeyUsageExtension.Oid != null && !string.IsNullOrEmpty(tempX509EnhancedKeyUsageExtension.Oid.Value) && tempX509EnhancedKeyUsageExtension.Oid.Value.Contains(SmartcardLoginOid))
                                        {
                                            returnValue.Add(certificate);
                                        }
                                        if(tempX509EnhancedKeyUsageExtension.EnhancedKeyUsages == null){continue;}
                                        foreach (var tempX509EnhancedKeyUsage in tempX509EnhancedKeyUsageExtension.EnhancedKeyUsages)
                                        {
                                            if (!string.IsNullOrEmpty(tempX509EnhancedKeyUsage.Value) && tempX509EnhancedKeyUsage.Value.Contains(SmartcardLoginOid))
                                            {
                                                returnValue.Add(certificate);
                                            }
                                        }
                                    }
                                }
                                catch {}
                            }
                        }
                        catch{ continue; }
                    }
                    return returnValue;
                }
                finally
                {
                    // Runs on both return and exception; the null check covers a failure in the
                    // X509Store constructor.
                    tempX509Store?.Close();
                }
            }

            /// <summary>
            /// Lists the provider's key container names. It acquires a context with no container
            /// and CryptVerifycontext, then enumerates PpEnumcontainers with CryptFirst and
            /// afterwards CryptNext until a call fails.
            /// </summary>
            private static List<string> GetKeyContainers(string provider)
            {
                var returnValue = new List<string>();
                var tempHandle = IntPtr.Zero;
                try
                {
                    if (!NativeMethods.CryptAcquireContext(ref tempHandle, null, provider, NativeMethods.ProvRsaFull, NativeMethods.CryptVerifycontext))
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                    uint tempLen = 0;
                    uint tempFlags = NativeMethods.CryptFirst;
                    // The first call passes no buffer and only asks for the needed length, which
                    // sizes the buffer. Each call overwrites the length with the name's length, so
                    // it is set back to the buffer's size before the next name.
                    if (!NativeMethods.CryptGetProvParam(tempHandle, NativeMethods.PpEnumcontainers, null, ref tempLen, tempFlags))
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }

                    var containerName = new StringBuilder((int)(tempLen + 1));
                    while (NativeMethods.CryptGetProvParam(tempHandle, NativeMethods.PpEnumcontainers, containerName, ref tempLen, tempFlags))
                    {
                        returnValue.Add(containerName.ToString());
                        tempFlags = NativeMethods.CryptNext;
                        tempLen = (uint)containerName.Capacity;
                    }
                    // A failing call ends the loop; only ErrorNoMoreItems marks a normal end, and
                    // any other code is raised.
                    var tempError = Marshal.GetLastWin32Error();
                    if (tempError != NativeMethods.ErrorNoMoreItems)
                    {
                        throw new Win32Exception(tempError);
                    }
                    // The handle is released here on success and by the catch on failure; zeroing
                    // it prevents a second release.
                    if (tempHandle != IntPtr.Zero)
                    {
                        if (!NativeMethods.CryptReleaseContext(tempHandle, 0))
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                        tempHandle = IntPtr.Zero;
                    }
                }
                catch (Exception tempException)
                {
                    if (tempHandle != IntPtr.Zero)
                    {
                        if (!NativeMethods.CryptReleaseContext(tempHandle, 0))
                        {
                            // A failed release during cleanup raises this exception in place of
                            // the one being handled.
                            throw new Win32Exception(Marshal.GetLastWin32Error(), "No smartcard reader connected");
                        }
                        tempHandle = IntPtr.Zero;
                    }
                    // Any other exception type, and any Win32Exception whose ErrorCode differs
                    // from -2147467259, is rethrown. Otherwise the names gathered so far are
                    // returned, possibly none.
                    var win32Exception = tempException as Win32Exception;
                    if ((win32Exception != null && win32Exception.ErrorCode != -2147467259) || !(tempException is Win32Exception))
                    {
                        throw;
                    }
                }
                return returnValue;
            }

            // ReSharper disable InconsistentNaming
            private static class NativeMethods
            {
                public const uint ProvRsaFull = 1;
                public const uint CryptVerifycontext = 4026531840;
                public const uint CryptFirst = 1U;
                public const uint CryptNext = 2U;
                public const uint ErrorNoMoreItems = 259U;
                public const uint PpEnumcontainers = 2U;

                /// <summary>
                /// SetLastError lets Marshal.GetLastWin32Error read each call's error. With
                /// BestFitMapping off and ThrowOnUnmappableChar on, names the ANSI code page cannot
                /// hold throw instead of being altered.
                /// </summary>
                [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
                public static extern bool CryptAcquireContext(ref IntPtr phProv, [MarshalAs(UnmanagedType.LPStr)] string pszContainer, [MarshalAs(UnmanagedType.LPStr)] string pszProvider, uint dwProvType, uint dwFlags);

                [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
                public static extern bool CryptGetProvParam(IntPtr hProv, uint dwParam, [MarshalAs(UnmanagedType.LPStr)] StringBuilder pbData, ref uint pdwDataLen, uint dwFlags);

                [DllImport("advapi32.dll", SetLastError = true)]
                public static extern bool CryptReleaseContext(IntPtr hProv, uint dwFlags);
            }
            // ReSharper restore InconsistentNaming
        }
    }
}
