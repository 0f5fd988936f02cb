/*
 * Keeps the trusted single-sign-on browser extensions in the current user's registry, with one
 * subkey per extension id under ExtensionsRegistryPath holding Browser, Key and TimeStamp values.
 * GetTrustedExtensions reads every subkey into objects and passes entries without a readable
 * timestamp to SaveTrustedExtension, which also stores new or changed entries.
 * RemoveTrustedExtension deletes one subkey. All three catch every exception and report it through
 * PsrTrace instead of throwing.
 */
using Microsoft.Win32;
using JalrotorStringLib;
using PrisaRio;
using System;
using System.Collections.Generic;

namespace PsrClientLayer.Utils
{
    public class SsoExtensionSettings
    {
        public const string ExtensionsRegistryPath = "SOFTWARE\\FENRANO\\Password Safe and Repository 8\\Agent\\Extensions";

        /// <summary>
        /// Marked obsolete with error set, so any compiled call to this constructor fails to build;
        /// it only stamps the current time.
        /// </summary>
        [Obsolete("Nur für UnitTests. Bitte nicht benutzen aber auch nicht löschen!", true)]
        public SsoExtensionSettings()
        {
            TimeStamp = DateTime.Now;
        }

        public SsoExtensionSettings(string id, string publicKey, string browser)
        {
            ExtensionId = id;
            PublicKeyXml = publicKey;
            TimeStamp = DateTime.Now;
            Browser = browser;
        }

        public string ExtensionId { get; set; }
        public string PublicKeyXml { get; set; }
        public string Browser { get; set; }
        public DateTime TimeStamp { get; set; }

        public static List<SsoExtensionSettings> GetTrustedExtensions()
        {
            try
            {
                // CreateSubKey opens the path and creates it when missing, so a first run yields
                // an empty list rather than an error.
                using (var key = Registry.CurrentUser.CreateSubKey(ExtensionsRegistryPath))
                {
                    var extensions = new List<SsoExtensionSettings>();
                    foreach (var registrySubKeyName in key.GetSubKeyNames())
                    {
                        using (var subKey = key.OpenSubKey(registrySubKeyName))
                        {
                            var publicKey = subKey.GetValue("Key") as string;
                            if (!string.IsNullOrWhiteSpace(publicKey))
                            {
                                // The stored value is Base64 of the bytes from
                                // JalrotorStringFunc.GetBytes and is turned back into text here. A
                                // value that isn't valid Base64 throws, and the catch below then
                                // returns null for the whole list.
                                publicKey = JalrotorStringFunc.GetText(Convert.FromBase64String(publicKey));
                            }

                            var browsername = subKey.GetValue("Browser") as string;

                            DateTime.TryParse(subKey.GetValue("TimeStamp") as string, out var timeStamp);

                            var extension = new SsoExtensionSettings(registrySubKeyName, publicKey, browsername);
                            extension.TimeStamp = timeStamp;
                            extensions.Add(extension);
                            // Year 1 means TryParse failed: a missing TimeStamp gives null,
                            // TryParse returns false and timeStamp stays DateTime.MinValue. The
                            // object is already in the list, so setting Now changes the returned
                            // entry as well as the saved one.
                            if (timeStamp.Year == 1)
                            {
                                //Bei alten Extensions (nur ohne TimeStamp) mit dem aktuellen Datum einmal schreiben
                                extension.TimeStamp = DateTime.Now;
                                SaveTrustedExtension(extension);
                            }
                        }
                    }

                    return extensions;
                }
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on GetTrustedExtensions", e, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
                return null;
            }
        }

        public static void SaveTrustedExtension(SsoExtensionSettings extension)
        {
            try
            {
                using (var key = Registry.CurrentUser.CreateSubKey(ExtensionsRegistryPath))
                {
                    using (var extensionKey = key.CreateSubKey(extension.ExtensionId))
                    {
                        if (extensionKey != null)
                        {
                            extensionKey.SetValue("Browser", extension.Browser);
                            extensionKey.SetValue("Key", Convert.ToBase64String(JalrotorStringFunc.GetBytes(extension.PublicKeyXml)));
                            extensionKey.SetValue("TimeStamp", extension.TimeStamp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on SaveTrustedExtension", e, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
            }
        }

        public static void RemoveTrustedExtension(string extensionId)
        {
            try
            {
                // DeleteSubKey throws when the subkey does not exist or still has subkeys of its
                // own, and both cases only end up in the trace.
                Registry.CurrentUser.DeleteSubKey(ExtensionsRegistryPath + "\\" + extensionId);
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on RemoveTrustedExtension", e, PsrTraceCategories.Data, EscalationLevels.ErrorMessage);
            }
        }
    }
}
