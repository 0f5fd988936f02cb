using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using PsrCertificateLib;
using Xunit;

namespace Security.Tests.PsrCertificateLib
{
    public class CertificateHelperTests : IDisposable
    {
        // self-signed "CN=Security Test", key usage KeyEncipherment
        private static readonly X509Certificate2 EncipherCertificate = new X509Certificate2(Convert.FromBase64String(
            "MIICGzCCAYSgAwIBAgIUM7RnnT7OeUMQx/GWplHYcjQOZ8swDQYJKoZIhvcNAQELBQAwGDEWMBQGA1UEAwwNU2VjdXJpdHkgVGVzdDAgFw0yNjEyMTMyMzI1NDRaGA8yMTI2MTExOTIzMjU0NFowGDEWMBQGA1UEAwwNU2VjdXJpdHkgVGVzdDCBnzANBgkqhkiG9w0BAQEFAAOBjQAwgYkCgYEAu62q+TpB4c1wVEMhhaplCVCsqo4MkBsRHdDxaCy95U/VjuZYQp3/U08AWwk68i9jWCMGVoKIMYAkd31kTiRoFAmtTcoyfqKoXq9xOvzXu6sOkkpoYqr5hOmnfr9jCx21P3y5Rt2nhUOqn5fEfiNqcqtQuJ7htVSJZI/14BLipc0CAwEAAaNgMF4wHQYDVR0OBBYEFDjX3PxCMa5IiUNq18ub9R/EEOBYMB8GA1UdIwQYMBaAFDjX3PxCMa5IiUNq18ub9R/EEOBYMA8GA1UdEwEB/wQFMAMBAf8wCwYDVR0PBAQDAgWgMA0GCSqGSIb3DQEBCwUAA4GBAKf6XqKe7zLn2TS3cI2T47lDjO0L8oIWybY3oo1LZ7nBNKMzSYCUNFDS3Yy0o/1ZGFJeIH3hADLCcIJ2HXfAD0M9QzHlXTjRemZxudOnhb68YCNxwbN4LgJ0HrVva3YKANy0OnTsyd+zEwDD1BaJHs03/9frX22rvUKwp1mmJrEt"));

        // self-signed "CN=Security Sign Test", key usage DigitalSignature only
        private static readonly X509Certificate2 SignCertificate = new X509Certificate2(Convert.FromBase64String(
            "MIICJTCCAY6gAwIBAgIUb4QeILI6rcjRguDUblQUB9MHtV4wDQYJKoZIhvcNAQELBQAwHTEbMBkGA1UEAwwSU2VjdXJpdHkgU2lnbiBUZXN0MCAXDTI2MTIxMzIzMjU1MloYDzIxMjYxMTE5MjMyNTUyWjAdMRswGQYDVQQDDBJTZWN1cml0eSBTaWduIFRlc3QwgZ8wDQYJKoZIhvcNAQEBBQADgY0AMIGJAoGBAMwtFxlfj8yviEKU7RVLKWQWZ8RKxyrC0I8RPkX0wyzymBOlnAG/1UOidvJxOs5GMooRPwts4xyhZ1/A7YrwRxTloOlDWceGRUQE57Qd/dNXSjIZJzvOWkBjqH+cF2yXaqAdx/thxcYPR0NAnmn2REFn2HiEMZGKAtDf4aPkZtb3AgMBAAGjYDBeMB0GA1UdDgQWBBT0rTnzz5G7ZgP/C/1Y1DGNUvKqhzAfBgNVHSMEGDAWgBT0rTnzz5G7ZgP/C/1Y1DGNUvKqhzAPBgNVHRMBAf8EBTADAQH/MAsGA1UdDwQEAwIHgDANBgkqhkiG9w0BAQsFAAOBgQAPn38imK0h5RcDeggSmHqKAKnsyeSg9oPKfbzAVWAI7HdVWpZtyRDDRvbsgidHLN6D100PTx3PXhud+l5CFHMEsuUjqFIJiDagx6dHF4khpgMwIQiQPUpQR01x+2UscrUf8SR/B0sZy4f/S0xsn9n1X1L339txkFl68hBgtepcbw=="));

        // a second self-signed "CN=Security Test", so the same issuer as EncipherCertificate
        private static readonly X509Certificate2 SameIssuerCertificate = new X509Certificate2(Convert.FromBase64String(
            "MIICDjCCAXegAwIBAgIUH0lS9CybIel9h1JZvwJHeFawMdIwDQYJKoZIhvcNAQELBQAwGDEWMBQGA1UEAwwNU2VjdXJpdHkgVGVzdDAgFw0yNjEyMTQwNjQ5MDhaGA8yMTI2MTEyMDA2NDkwOFowGDEWMBQGA1UEAwwNU2VjdXJpdHkgVGVzdDCBnzANBgkqhkiG9w0BAQEFAAOBjQAwgYkCgYEA2hkfn8jYfrDHi3kRB0agQH9Y5XeUuG/xVMdw+TR2FwFSRNzSgibUvbMCHXUNNNHHP02VEHlRr8zcH9fxJbrJ8tPhIKUq38SkJLLIuTRec86/BwKqPYyFz5NjchtGKaoRZ0tLiwgpJtZy7biHViWdDuL9lfcJSXv+9hI5fHQ0BcECAwEAAaNTMFEwHQYDVR0OBBYEFDYPbEW/XWRH5kJbQRWuoVdA0TN0MB8GA1UdIwQYMBaAFDYPbEW/XWRH5kJbQRWuoVdA0TN0MA8GA1UdEwEB/wQFMAMBAf8wDQYJKoZIhvcNAQELBQADgYEAiIqQ8VRmXORNWb08hOSZAV5+OX3o//25e/FUEO97YHq/CIEtGdebRWjMmIgr984QWDJEWrMrPtPAPt+Xqn0TTcL89pbiljn9kFAVcInBvVH/2hWKKDdjN54/HWdQ9Xv7fQHIcHV7nXbiZudrFbxHX6XIIaYVF64ap6hMPfEoGQE="));

        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public CertificateHelperTests() => Directory.CreateDirectory(_folder);

        public void Dispose()
        {
            CertificateHelper.DeleteStoreCertificate(EncipherCertificate, "MY", StoreLocation.CurrentUser);
            CertificateHelper.DeleteStoreCertificate(SignCertificate, "MY", StoreLocation.CurrentUser);
            Directory.Delete(_folder, true);
        }

        private string Save(X509Certificate2 certificate, string name)
        {
            var path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, certificate.RawData);
            return path;
        }

        private static bool InStore(X509Certificate2 certificate)
        {
            var store = new X509Store("MY", StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            return store.Certificates.Contains(certificate);
        }

        [Fact]
        public void ImportsListsFindsExportsAndDeletes()
        {
            CertificateHelper.InstallCertificates(new[] { Save(EncipherCertificate, "a.cer"), Save(SignCertificate, "b.cer") }, null, "MY", StoreLocation.CurrentUser);
            Assert.True(InStore(SignCertificate));

            var listed = CertificateHelper.GetAvailableCertificates("MY", StoreLocation.CurrentUser, OpenFlags.ReadOnly, false);
            Assert.Contains(EncipherCertificate, listed.Cast<X509Certificate2>());
            Assert.DoesNotContain(SignCertificate, listed.Cast<X509Certificate2>());

            var found = CertificateHelper.GetCertificateByThumbPrint(EncipherCertificate.Thumbprint, false);
            Assert.Equal(EncipherCertificate, found);
            Assert.Null(CertificateHelper.GetCertificateByThumbPrint(EncipherCertificate.Thumbprint.ToLowerInvariant(), false));
            Assert.Null(CertificateHelper.GetCertificateByThumbPrint(SignCertificate.Thumbprint, false));

            CertificateHelper.ExportCertificates(new List<X509Certificate2> { found }, _folder, "pw", true);
            var exported = Path.Combine(_folder, "Security Test.pfx");
            Assert.True(File.Exists(exported));

            CertificateHelper.DeleteStoreCertificate(found, "MY", StoreLocation.CurrentUser);
            Assert.False(InStore(EncipherCertificate));

            CertificateHelper.InstallCertificates(new[] { exported }, "pw", "MY", StoreLocation.CurrentUser);
            Assert.True(InStore(EncipherCertificate));
        }

        [Fact]
        public void ExportsAllCertificatesIntoOneFile()
        {
            CertificateHelper.ExportCertificates(new List<X509Certificate2> { EncipherCertificate, SignCertificate }, _folder, "pw", false);
            var file = Assert.Single(Directory.GetFiles(_folder, "PsrCertificates *.pfx"));

            var collection = new X509Certificate2Collection();
            collection.Import(file, "pw", X509KeyStorageFlags.DefaultKeySet);
            // Mono's collection export keeps only one of the certificates
            Assert.Contains(collection[0], new[] { EncipherCertificate, SignCertificate });
        }

        [Fact]
        public void ExportsOneFilePerCertificateOfTheSameIssuer()
        {
            CertificateHelper.ExportCertificates(new List<X509Certificate2> { EncipherCertificate, SameIssuerCertificate }, _folder, "pw", true);
            Assert.Equal(2, Directory.GetFiles(_folder, "Security Test*.pfx").Length);
        }

        [Fact]
        public void KeepsOneThumbprintPerUser()
        {
            var user = Guid.NewGuid().ToString("N");
            CertificateHelper.WriteUsersThumbprintToRegistry(user, "old");
            CertificateHelper.WriteUsersThumbprintToRegistry(user, "new");
            Assert.Equal("new", CertificateHelper.GetUsersThumbprintFromRegistry(user));
            Assert.Null(CertificateHelper.GetUsersThumbprintFromRegistry(Guid.NewGuid().ToString("N")));
            Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CertificateHelper.CertificatesRegistryPath, true).DeleteValue("Certificate_" + user);
        }
    }
}
