/*
 * Wraps the Windows certificate store, its system dialogs and the current-user registry.
 * GetAvailableCertificates is the shared query: it opens a store and keeps only certificates whose
 * key usage includes key encipherment. Both picking a certificate in a dialog and looking one up
 * by thumbprint read the "MY" store through it. PFX files can be imported into a store, and
 * certificates can be exported either one file per certificate or as a single combined file. A
 * thumbprint string per user name is written to and read back from one registry key.
 */
namespace PsrCertificateLib
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;

    using Microsoft.Win32;

    public class CertificateHelper
    {
        /// <summary>
        /// Key under HKEY_CURRENT_USER; each user's thumbprint is held in a value named
        /// "Certificate_" followed by the user name.
        /// </summary>
        public const string CertificatesRegistryPath =
            @"SOFTWARE\FENRANO\Password Safe and Repository 8\Certificates";

        public static X509Certificate2Collection GetAvailableCertificates(
            string storeName,
            StoreLocation location,
            OpenFlags openFlags,
            bool onlyShowPkiValidCertificates)
        {
            var x509Store = new X509Store(storeName, location);

            x509Store.Open(openFlags);

            // The third argument is Find's validOnly flag. When it is true, only certificates that
            // pass chain validation are returned; when false, the key-usage filter alone applies.
            var x509Certificate2Collection =
                x509Store.Certificates.Find(
                    X509FindType.FindByKeyUsage,
                    X509KeyUsageFlags.KeyEncipherment,
                    onlyShowPkiValidCertificates);

            return x509Certificate2Collection;
        }

        public static void ExportCertificates(
            List<X509Certificate2> certificates,
            string path,
            string password,
            bool createFileForEachCertificate)
        {
            if (createFileForEachCertificate)
            {
                // The set is case-insensitive, matching how Windows compares file names, so
                // "Example CA.pfx" and "example ca.pfx" count as one name.
                var fileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var certificate in certificates)
                {
                    // Substring(3) drops the first three characters of the issuer's distinguished
                    // name, e.g. "CN=Example CA" gives "Example CA". Files are named by issuer; a
                    // further certificate from the same issuer gets its thumbprint added, so none
                    // overwrites another, and a null issuer name skips that certificate without a file.
                    var fileName = certificate.IssuerName.Name?.Substring(3);
                    if (fileName != null)
                    {
                        fileName += ".pfx";
                        // Removes characters that a file name cannot hold; for example, an issuer
                        // "A/B" becomes "AB.pfx".
                        foreach (var c in Path.GetInvalidFileNameChars())
                        {
                            fileName = fileName.Replace(c.ToString(), string.Empty);
                        }

                        if (!fileNames.Add(fileName))
                        {
                            // The ".pfx" is stripped first so the thumbprint goes before the
                            // extension, giving "Example CA <thumbprint>.pfx".
                            fileName = $"{Path.GetFileNameWithoutExtension(fileName)} {certificate.Thumbprint}.pfx";
                        }

                        var filePath = Path.Combine(path, fileName);
                        ExportCertificate(certificate, filePath, password);
                    }
                }
            }
            else
            {
                var collection = new X509Certificate2Collection(certificates.ToArray());

                var now = DateTime.Now;
                // The timestamp is local time in day-month-year-hour-minute-second order and uses
                // hyphens, since a colon is not allowed in a Windows file name.
                var fileName = $"PsrCertificates {now:dd-MM-yyyy-HH-mm-ss}.pfx";
                var filePath = Path.Combine(path, fileName);
                ExportCertificateCollection(collection, filePath, password);
            }
        }

        public static void ExportCertificateCollection(
            X509Certificate2Collection collection,
            string path,
            string password)
        {
            // The password protects the PFX. If Export returns null, no file is written.
            var certificateBytes = collection.Export(X509ContentType.Pfx, password);
            if (certificateBytes is null)
            {
                return;
            }

            File.WriteAllBytes(path, certificateBytes);
        }

        public static void ExportCertificate(
            X509Certificate2 certificate,
            string path,
            string password)
        {
            var certificateBytes = certificate.Export(X509ContentType.Pfx, password);

            File.WriteAllBytes(path, certificateBytes);
        }

        public static void InstallCertificates(
            string[] pathsToCertificates,
            string password,
            string storeName,
            StoreLocation location)
        {
            var x509Store = new X509Store(storeName, location);
            x509Store.Open(OpenFlags.ReadWrite);
            foreach (var pathsToCertificate in pathsToCertificates)
            {
                var collection = new X509Certificate2Collection();
                // PersistKeySet keeps imported private keys after this collection is gone.
                // Exportable allows them to be exported again later through ExportCertificates.
                collection.Import(
                    pathsToCertificate,
                    password,
                    X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);

                var certificatesList = collection.Cast<X509Certificate2>().ToList();

                foreach (var certificate in certificatesList)
                {
                    // Contains uses certificate equality, which compares issuer and serial number.
                    // A certificate already in the store is skipped, so re-importing the same file
                    // adds nothing.
                    if (!x509Store.Certificates.Contains(certificate))
                    {
                        x509Store.Add(certificate);
                    }
                }
            }
        }

        public static X509Certificate2 GetStoreCertificiate(
            string title,
            string description,
            bool onlyShowPkiValidCertificates,
            StoreLocation storeLocation = StoreLocation.CurrentUser)
        {
            // Null, empty and whitespace-only values are all rejected with ArgumentNullException,
            // because the dialog needs visible text.
            if (string.IsNullOrWhiteSpace(title))
            {
                throw new ArgumentNullException(nameof(title));
            }

            if (string.IsNullOrWhiteSpace(description))
            {
                throw new ArgumentNullException(nameof(description));
            }

            // IncludeArchived opens the store read-only and also includes archived certificates.
            var collection = GetAvailableCertificates(
                "MY",
                storeLocation,
                OpenFlags.IncludeArchived,
                onlyShowPkiValidCertificates);

            X509Certificate2? result = null;

            var selection = X509Certificate2UI.SelectFromCollection(
                collection,
                title,
                description,
                X509SelectionFlag.SingleSelection);
            // If the user cancels the dialog, the selection is empty and null is returned.
            if (selection.Count > 0)
            {
                result = selection[0];
            }

            return result;
        }

        public static void DeleteStoreCertificate(
            X509Certificate2 certificate,
            string storeName,
            StoreLocation location)
        {
            var x509Store = new X509Store(storeName, location);
            // IncludeArchived is needed here as well, so that archived certificates can be found
            // and removed.
            x509Store.Open(OpenFlags.ReadWrite | OpenFlags.IncludeArchived);
            x509Store.Remove(certificate);
        }

        public static X509Certificate2? GetCertificateByThumbPrint(
            string searchThumbPrint,
            bool onlyShowPkiValidCertificates,
            StoreLocation storeLocation = StoreLocation.CurrentUser)
        {
            var certificates = GetAvailableCertificates(
                "MY",
                storeLocation,
                OpenFlags.IncludeArchived,
                onlyShowPkiValidCertificates).Cast<X509Certificate2>().ToList();

            // This is an ordinal, case-sensitive comparison. Thumbprint is uppercase hex, so a
            // lowercase or space-separated search string finds nothing, and FirstOrDefault then
            // returns null.
            return certificates.FirstOrDefault(cert => cert.Thumbprint == searchThumbPrint);
        }

        public static void DisplayCertificate(X509Certificate2? certificate, nint windowHandle = default(nint))
        {
            if (certificate == null)
            {
                throw new ArgumentNullException(nameof(certificate));
            }

            // The default handle of zero shows the dialog with no owner window.
            X509Certificate2UI.DisplayCertificate(certificate, windowHandle);
        }

        public static void WriteUsersThumbprintToRegistry(string username, string thumbprint)
        {
            // Write user certificate thumbprint to the registry.
            var pwsrKey = Registry.CurrentUser.CreateSubKey(CertificatesRegistryPath);
            pwsrKey?.SetValue($"Certificate_{username}", thumbprint);
        }

        public static string? GetUsersThumbprintFromRegistry(string username)
        {
            var registryCertificateKey = Registry.CurrentUser.OpenSubKey(CertificatesRegistryPath);
            // Null is returned if the key is missing, the value is missing, or the value is not a
            // string.
            return registryCertificateKey?.GetValue($"Certificate_{username}") as string;
        }
    }
}
