/*
 * Lists the settings a client keeps: last database profile and offline database, the profile list,
 * theme and language, SSO port and fill options, debug mode, window and process state, frame rate,
 * zoom value, credential exchange and keyboard hook switches, and trusted server certificate
 * public keys.
 */
using System;
using System.Collections.Generic;

namespace PsrClientLayer.Interfaces
{
    public interface IApplicationSettings
    {
        Guid LastDatabaseProfileId { get; set; }
        string LastOfflineDatabaseName { get; set; }
        List<DatabaseProfileSettings> DatabaseProfiles { get; set; }
        string ApplicationTheme { get; set; }
        string Language { get; set; }
        bool RegisterServerCallback { get; set; }
        
        int SsoPort { get; set; }
        /// <summary>
        /// SsoPortRangeStart and SsoPortRangeEnd sit beside the single SsoPort; the interface
        /// itself sets no order or range between these three values.
        /// </summary>
        int SsoPortRangeStart { get; set; }
        int SsoPortRangeEnd { get; set; }
        bool SsoFillAllLoginMasks { get; set; }
        bool SsoFillAutomatically { get; set; }
        bool SsoAutoSubmit { get; set; }
        bool SsoDoNotAskForOffline { get; set; }
        bool SsoShowNotifications { get; set; }

        bool Debug { get; set; }
        string SsoTerminalId { get; set; }
        
        int WindowState { get; set; }
        int Fps { get; set; }
        int LastProcessId { get; set; }
        int LastOfflineProcessId { get; set; }
        
        double LightClientZoomBarValue { get; set; }
        bool IsCredentialExchangeServiceActivated { get; set; }
        bool UseSendKeysInKeyboardHookHelper { get; set; }
        /// <summary>
        /// Each list entry is one public key held as raw bytes.
        /// </summary>
        List<byte[]> TrustedServerCertPublicKeys { get; set; }
    }
}
