/*
 * Plain settings object for the offline client, holding theme, database profiles, SSO options,
 * main-window geometry and state, last-used "new" actions, tree expansion states, UI scale and
 * frame rate, binding defaults and trusted server certificate keys. It has no logic; values not
 * given an initializer start at the type default.
 */
using System;
using System.Collections.Generic;
using PsrServiceHelperLib;

namespace TelneNia
{
    public class OfflineClientSettings
    {
        public string ApplicationTheme { get; set; } = "Office2016Colorful";
        public Guid LastDatabaseProfileId { get; set; }
        public string LastOfflineDatabaseName { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned; readers must handle null as well as
        /// an empty list.
        /// </summary>
        public List<DatabaseProfileSettings> DatabaseProfiles { get; set; }
        public string Language { get; set; }
        public bool RegisterServerCallback { get; set; }
        public bool SsoFillAllLoginMasks { get; set; }
        public bool SsoAutoSubmit { get; set; }
        public bool SsoShowNotifications { get; set; }
        public object SsoExtensions { get; set; }
        public string SsoExtensionId { get; set; }
        public string SsoPublicKey { get; set; }
        /// <summary>
        /// Defaults to port 52120 when no value is set.
        /// </summary>
        public int SsoPort { get; set; } = 52120;
        public bool SsoFillAutomatically { get; set; } = true;
        public double MainWindowHeight { get; set; } = 750;
        public double MainWindowWidth { get; set; } = 1150;
        public double MainWindowX { get; set; }
        public double MainWindowY { get; set; }
        public bool StartMinimizedToSystemTray { get; set; }
        public bool StartAgentMinimizedToSystemTray { get; set; }
        public bool MinimizeOnClose { get; set; }
        /// <summary>
        /// Kept as a plain int rather than an enum, so any mapping to a window state is done by the
        /// code that reads it.
        /// </summary>
        public int WindowState { get; set; }
        public int LastProcessId { get; set; }
        public int LastOfflineProcessId { get; set; }
        public string LastOrganisationUnitNewAction { get; set; } = "NewGroup";
        public string LastDocumentNewAction { get; set; } = "NewDocument";
        public string LastApplicationNewAction { get; set; } = "NewRdp";
        /// <summary>
        /// Keyed by organisation unit Guid; like DatabaseProfiles it starts as null rather than
        /// empty.
        /// </summary>
        public Dictionary<Guid, bool> OrganisationUnitExpandedStates { get; set; }
        public bool IsCredentialExchangeServiceActivated { get; set; }
        public double ApplicationUiScale { get; set; } = 1;
        public int Fps { get; set; } = 30;
        public bool UseSendKeysInKeyboardHookHelper { get; set; }
        /// <summary>
        /// Starts as a new default-constructed config, so it is never null unless set to null.
        /// </summary>
        public ServiceClientHelper.DefaultBindingSettingsConfig DefaultBindingSettingsConfig { get; set; } = new ServiceClientHelper.DefaultBindingSettingsConfig();
        public double LightClientZoomBarValue { get; set; } = 50;
        /// <summary>
        /// Starts as an empty list, so callers can add keys without a null check; each entry is a
        /// raw byte array.
        /// </summary>
        public List<byte[]> TrustedServerCertPublicKeys { get; set; } = new List<byte[]>();
    }
}
