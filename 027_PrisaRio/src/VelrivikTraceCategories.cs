using System;

namespace PrisaRio
{
    /// <summary>
    ///   Themenkategorien. Anderes Wort für Modul.
    /// </summary>
    [Flags]
    public enum PsrTraceCategories
    {
        /// <summary>
        /// Zero means no topic; by the Flags convention, HasFlag(Unknown) is true for every value.
        /// </summary>
        Unknown = 0,

        TracingNotForwardedAndNotStoredInDb = 1,

        /// <summary>
        ///   Geschätzt 90% der Axalog-Meldungen sind Ou-bezogen, daher gibt es den extra Wert
        /// </summary>
        Ou = 1 << 1,

        /// <summary>
        ///   Daher extra wegen Uptime-Lösung in der DB als dauerhafte Meldung
        /// </summary>
        Right = 1 << 2,

        /// <summary>
        ///   Logik im User Interace zur Behandlung von OU Containern
        /// </summary>
        Container = 1 << 3,

        /// <summary>
        ///   Alle andren Entitäten - das kann/sollte auch min. irgendwann noch weiter siebeformatiert werden
        /// </summary>
        Data = 1 << 4,

        /// <summary>
        /// ListFilter
        /// </summary>
        ListFilter = 1 << 5,

        /// <summary>
        /// Mfa component of axalog
        /// </summary>
        Mfa = 1 << 6,

        /// <summary>
        ///  View auf Entity Framework etc.
        /// </summary>
        Ef = 1 << 7,

        /// <summary>
        ///  WCF Communication factory basiertes zugreifen auf WCF Services wird logisch rein-gemessen.
        /// </summary>
        Wcf = 1 << 8,

        /// <summary>
        /// Zielstrukturoptionen Datarole Source/Target selectiont育
        /// </summary>
        Options = 1 << 9,

        /// <summary>
        /// Objekttags
        /// </summary>
        Tags = 1 << 10,

        /// <summary>
        /// ServerConfiguration
        /// </summary>
        ServerConfig = 1 << 11,

        /// <summary>
        /// Module Licensing
        /// </summary>
        Licensing = 1 << 12,

        /// <summary>
        /// Axalog User Backend (to be client: https://en.wikipedia.org/wiki/Two-tier_architecture)
        /// </summary>
        Client = 1 << 13,

        /// <summary>
        /// Backup and Database restore application
        /// </summary>
        Backup = 1 << 14,

        /// <summary>
        /// Explicit Replication of reporting db and generation of reports and this kind of stuff
        /// </summary>
        Reporting = 1 << 15,

        /// <summary>
        /// Migrations, Triggerjobs, aso....
        /// </summary>
        SystemTasks = 1 << 16,

        /// <summary>
        /// Internes Handling für Powershell durch Themenkreis Migration oder Synchronisation Ausrollung von Eigenschaften
        /// </summary>
        ServerTasks = 1 << 17,

        /// <summary>
        ///  Unterstützung für powershell im backend erforderlich. Wie bei der Migration.
        /// </summary>
        PowerShell = 1 << 18,

        /// <summary>
        /// Backup,- und Offline Mode
        /// </summary>
        ClientOfflineMode = 1 << 19,

        /// <summary>
        /// Woher kommt Hauptfenster und besonderes Verhalten?
        /// </summary>
        WpfAndUi = 1 << 20,

        /// <summary>
        /// Alle Themen rund um den verschlüsselten Datenaustausch zwischen client und server bzw Secret-Store (Datenbank)
        /// </summary>
        Seal = 1 << 21,

        /// <summary>
        /// Das Funktionale Themengebiet der Rollen-Bearbeitung.
        /// </summary>
        Role = 1 << 22,

        /// <summary>
        ///  Authentifzierung für Webseiten und Single-Sign-On für axalog HTTPS/WebAPIs
        /// </summary>
        Sso = 1 << 23,

        /// <summary>
        ///  TTitle: Convertion from Version 3 and 4 Data to Version 5 Data.
        /// </summary>
        Migration = 1 << 24,

        /// <summary>
        /// Active Directory Allgemein: IAdVfs, DirPath eigentlich alles
        /// </summary>
        ActiveDirectory = 1 << 25,

        /// <summary>
        /// Aktivitäten vom AxalogDiscoveryService
        /// </summary>
        DiscoveryService = 1 << 26,

        Caching = 1 << 27,
        Database = 1 << 28,
        CredentialExchangeService = 1 << 29,
        /// <summary>
        /// Bit 30 is the highest bit left before the sign bit of the int underlying type; a further
        /// topic would need bit 31 and a negative value, or a wider type.
        /// </summary>
        Idp = 1 << 30,
    }
}
