using System;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using PsrServiceHelperLib;

namespace PsrClientLayer
{
    /// <summary>
    /// One database profile of the login: server, database and how the server certificate is checked.
    /// Kept in the user settings, or read from the registry (<see cref="RegistryProfile"/>).
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "DatabaseProfile")]
    public class DatabaseProfileSettings
    {
        [XmlAttribute]
        public Guid Id { get; set; }

        [XmlAttribute]
        public string ProfileName { get; set; }

        [XmlAttribute]
        public string HostIp { get; set; }

        [XmlAttribute]
        public string DatabaseName { get; set; }

        [XmlAttribute]
        public string LastUserName { get; set; }

        [XmlAttribute]
        public bool DoNotUseDomainNameResolution { get; set; } = true;

        [XmlAttribute]
        public bool DoCheckServerCertificateChain { get; set; }

        [XmlAttribute]
        public ClientSideCertificateValidation.Modes ServerCertificateCheckMode { get; set; }

        [XmlAttribute]
        public string ServerCertificateCName { get; set; }

        [XmlAttribute]
        public string ServerCheckCertificateThumbPrint { get; set; }

        public X509RevocationMode? RevocationMode { get; set; }

        /// <summary>
        /// Set from the registry key "ForceUpdate": the machine profile overwrites the user's copy.
        /// </summary>
        [XmlIgnore]
        public bool ForceUpdate { get; set; }

        /// <summary>
        /// The profile comes from the registry; it is not saved with the user settings.
        /// </summary>
        [XmlIgnore]
        public bool RegistryProfile { get; set; }
    }
}
