using System.Security.Cryptography.X509Certificates;

namespace PsrServiceHelperLib
{
    /// <summary>
    /// How the client checks the server certificate of a database profile.
    /// </summary>
    public class ClientSideCertificateValidation
    {
        public enum Modes
        {
            None,
            IpAndOrDnsName
        }

        public ClientSideCertificateValidation()
        {
        }

        public ClientSideCertificateValidation(bool doCheckServerCertificateChain, Modes serverCertificateCheckMode,
            string serverCertificateCName, string serverCheckCertificateThumbPrint = null,
            X509RevocationMode? revocationMode = null)
        {
            DoCheckServerCertificateChain = doCheckServerCertificateChain;
            ServerCertificateCheckMode = serverCertificateCheckMode;
            ServerCertificateCName = serverCertificateCName;
            ServerCheckCertificateThumbPrint = serverCheckCertificateThumbPrint;
            RevocationMode = revocationMode;
        }

        public bool DoCheckServerCertificateChain { get; set; }
        public Modes ServerCertificateCheckMode { get; set; }
        public string ServerCertificateCName { get; set; }
        public string ServerCheckCertificateThumbPrint { get; set; }
        public X509RevocationMode? RevocationMode { get; set; }
    }
}
