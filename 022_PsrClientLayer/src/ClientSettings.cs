using System;
using System.Collections.Generic;
using PsrClientLayer.Interfaces;

namespace PsrClientLayer
{
    /// <summary>
    /// The client's user settings, kept as a JSON file by the clients.
    /// </summary>
    [Serializable]
    public class ClientSettings : IApplicationSettings
    {
        public Guid LastDatabaseProfileId { get; set; }
        public string LastOfflineDatabaseName { get; set; }
        public List<DatabaseProfileSettings> DatabaseProfiles { get; set; }
        public string ApplicationTheme { get; set; }
        public string Language { get; set; }
        public bool RegisterServerCallback { get; set; }
        public int SsoPort { get; set; } = 52120;
        public int SsoPortRangeStart { get; set; } = 52130;
        public int SsoPortRangeEnd { get; set; } = 53130;
        public bool SsoFillAllLoginMasks { get; set; }
        public bool SsoFillAutomatically { get; set; } = true;
        public bool SsoAutoSubmit { get; set; }
        public bool SsoDoNotAskForOffline { get; set; }
        public bool SsoShowNotifications { get; set; }
        public bool Debug { get; set; }
        public string SsoTerminalId { get; set; }
        public int WindowState { get; set; }
        public int Fps { get; set; }
        public int LastProcessId { get; set; }
        public int LastOfflineProcessId { get; set; }
        public double LightClientZoomBarValue { get; set; }
        public bool IsCredentialExchangeServiceActivated { get; set; }
        public bool UseSendKeysInKeyboardHookHelper { get; set; }
        public List<byte[]> TrustedServerCertPublicKeys { get; set; }
        public bool StartMinimizedToSystemTray { get; set; }
        public bool MinimizeOnClose { get; set; }
        public string LastDocumentNewAction { get; set; }
    }
}
