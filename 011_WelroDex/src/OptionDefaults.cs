/*
 * Option key names as public const strings. Almost every value repeats its identifier; the
 * exceptions are TemplateGroupDefault and LastPasswordOrder, whose values add a trailing
 * underscore. Some fields carry License with one or more Modules values, one carries
 * IsInternalOptionOnly, and several are Obsolete. These attributes sit on the fields and can only
 * be read by reflecting over the class, since using a const yields just the string. Consts are
 * copied into referencing assemblies at build time, so changing a value means rebuilding them.
 */
using PsrLicenseLib;

namespace WelroDex
{
    public static class OptionDefaults
    {
        public const string DatabaseId = "DatabaseId";

        public const string ApplicationUiScale = "ApplicationUiScale";

        public const string DashboardShowOnApplicationStart = "DashboardShowOnApplicationStart";

        public const string DashboardShowRestOnFilter = "DashboardShowRestOnFilter";

        public const string BrowserDefault = "BrowserDefault";

        public const string RecordExpiredShowDays = "RecordExpiredShowDays";

        public const string DatabaseInactivityTime = "DatabaseInactivityTime";

        public const string ClipboardMinimizeClear = "ClipboardMinimizeClear";

        public const string ClipboardTerminateClear = "ClipboardTerminateClear";

        public const string ClipboardClearingTime = "ClipboardClearingTime";

        public const string RestoreLastTabs = "RestoreLastTabs";

        public const string TabHeaderWidth = "TabHeaderWidth";

        public const string CloseTabAfterSaving = "CloseTabAfterSaving";

        public const string CloseTabAfterDiscarding = "CloseTabAfterDiscarding";

        public const string EditTabAfterOpening = "EditTabAfterOpening";

        public const string DisplayFooterArea = "DisplayFooterArea";

        public const string DisplayHistoryInFooterArea = "DisplayHistoryInFooterArea";

        public const string DisplayLogbookInFooterArea = "DisplayLogbookInFooterArea";

        public const string DisplayDocumentsInFooterArea = "DisplayDocumentsInFooterArea";

        public const string DisplayMetadataInFooterArea = "DisplayMetadataInFooterArea";

        /// <summary>
        /// License(Modules.OutlookAddon) stores that single module in LicenseModules. The key
        /// string itself is unaffected, so code using the constant directly meets no license check.
        /// </summary>
        [License(Modules.OutlookAddon)]
        public const string DisplayNotificationsInFooterArea = "DisplayNotificationsInFooterArea";

        /// <summary>
        /// Tagged PasswordReset, the same module as PasswordResetUiOrientation and
        /// CredentialCheckRefreshTime further down, so filtering fields by that module returns all
        /// three.
        /// </summary>
        [License(Modules.PasswordReset)]
        public const string DisplayPasswordResetsInFooterArea = "DisplayPasswordResetsInFooterArea";

        public const string RightViewShowExpandableDetail = "RightViewShowExpandableDetail";

        public const string PasswordQualityLevel1 = "PasswordQualityLevel1";

        public const string PasswordQualityLevel2 = "PasswordQualityLevel2";

        /// <summary>
        /// The orientation keys from here to ApplicationsUiOrientation carry no License attribute;
        /// the module-specific orientation keys are tagged further down.
        /// </summary>
        public const string PasswordUiOrientation = "PasswordUiOrientation";

        /// <summary>
        /// The value puts Ui before Unit, so it does not end in UiOrientation, and a suffix match
        /// on that text skips this key.
        /// </summary>
        public const string OrganisationUiUnitOrientation = "OrganisationUiUnitOrientation";

        public const string RoleUiOrientation = "RoleUiOrientation";

        public const string FormularUiOrientation = "FormularUiOrientation";

        public const string DocumentUiOrientation = "DocumentUiOrientation";

        public const string LogbookUiOrientation = "LogbookUiOrientation";

        public const string PoliciesUiOrientation = "PoliciesUiOrientation";

        public const string ApplicationsUiOrientation = "ApplicationsUiOrientation";

        /// <summary>
        /// Unlike its neighbours, neither name nor value contains Ui, so a match on UiOrientation
        /// also misses it. It is licensed under OutlookAddon.
        /// </summary>
        [License(Modules.OutlookAddon)]
        public const string ForwardingRuleOrientation = "ForwardingRuleOrientation";

        /// <summary>
        /// The only field in this class tagged with Modules.Discovery.
        /// </summary>
        [License(Modules.Discovery)]
        public const string DiscoveryServiceUiOrientation = "DiscoveryServiceUiOrientation";

        public const string ConfigDocumentHistorie = "ConfigDocumentHistorie";

        public const string ConfigApplicationUserDirectory = "ConfigApplicationUserDirectory";

        public const string ReadingAreaProfileImageSize = "ReadingAreaProfileImageSize";

        public const string QuickViewShowPasswordValue = "QuickViewShowPasswordValue";

        public const string ClearUserInputFieldAfterAdd = "ClearUserInputFieldAfterAdd";

        public const string DataSearchSequentialAddMode = "DataSearchSequentialAddMode";

        public const string AllowedModuleWidgetsCount = "AllowedModuleWidgetsCount";

        public const string OpenQuickSearchInNewTab = "OpenQuickSearchInNewTab";

        public const string AllowOpenSameTabMultipleTimes = "AllowOpenSameTabMultipleTimes";

        public const string EnableSsoAnimation = "EnableSsoAnimation";

        public const string ApplyLastFilterAutomatically = "ApplyLastFilterAutomatically";

        public const string ShowModuleNameInDashboardTab = "ShowModuleNameInDashboardTab";

        public const string AllowConfigureListFilterNegation = "AllowConfigureListFilterNegation";

        public const string ListFilterAllowNegation = "ListFilterAllowNegation";

        public const string PasswordExpireInMonths = "PasswordExpireInMonths";

        public const string DeactivateInactiveUsersAfterXMonths = "DeactivateInactiveUsersAfterXMonths";

        /// <summary>
        /// Ends in an underscore, so the value differs from the identifier. A key built by
        /// appending text X keeps the separator: "TemplateGroupDefault_" plus "X" gives
        /// "TemplateGroupDefault_X".
        /// </summary>
        public const string TemplateGroupDefault = "TemplateGroupDefault_";

        public const string RsaSettings = "RsaSettings";

        public const string SafeNetSettings = "SafeNetSettings";

        public const string Pkcs11Settings = "Pkcs11Settings";

        public const string OrganisationUnitInheritance = "OrganisationUnitInheritance";

        public const string RemoveCurrentUserRight = "RemoveCurrentUserRight";

        public const string HideDataRightsWithDeletedLegitimates = "HideDataRightsWithDeletedLegitimates";

        public const string InheritGroupRightsToPasswords = "InheritGroupRightsToPasswords";

        public const string ApplyFormularChangesOnPasswords = "ApplyFormularChangesOnPasswords";

        public const string FilterDisplayMode = "FilterDisplayMode";

        public const string JumpToFilterModeOnQuickSearch = "JumpToFilterModeOnQuickSearch";

        public const string FilterStartModeBehavior = "FilterStartModeBehavior";

        /// <summary>
        /// Its name pairs with DefaultAllowedDocumentTypes in OptionDefaultValues, which holds a
        /// pipe-separated extension list.
        /// </summary>
        public const string AllowedDocumentTypes = "AllowedDocumentTypes";

        /// <summary>
        /// Its name pairs with DefaultCustomClientTitle in OptionDefaultValues, whose template
        /// carries {Edition} and {Version} placeholders.
        /// </summary>
        public const string CustomClientTitle = "CustomClientTitle";

        public const string PrintFontSize = "PrintFontSize";

        public const string MfaExcludeIpRangesFilter = "MfaExcludeIpRangesFilter";

        /// <summary>
        /// Unlike the Yubico keys below, this switch and its two neighbours carry no License
        /// attribute, so reflection finds no module requirement on them.
        /// </summary>
        public const string MultiFactorAuthTokenUseFido2 = "MultiFactorAuthTokenUseFido2";

        public const string MultiFactorAuthTokenUseGoogleAuthenticator = "MultiFactorAuthTokenUseGoogleAuthenticator";

        public const string MultiFactorAuthTokenUsePki = "MultiFactorAuthTokenUsePki";

        public const string CleanLogbookEntriesSettings = "CleanLogbookEntriesSettings";

        public const string CleanNotificationsSettings = "CleanNotificationsSettings";

        public const string CleanSessionRecordingsSettings = "CleanSessionRecordingsSettings";

        public const string CleanDocumentHistorySettings = "CleanDocumentHistorySettings";

        public const string ClipboardGalleryActions = "ClipboardGalleryActions";

        public const string IsTriggerAlertForwardingEnabled = "IsTriggerAlertForwardingEnabled";

        public const string SessionInactivityClearMode = "SessionInactivityClearMode";

        public const string KeyboardShortcutScriptUserName = "KeyboardShortcutScriptUserName";

        public const string KeyboardShortcutScriptPassword = "KeyboardShortcutScriptPassword";

        public const string KeyboardShortcutScriptUserNameAndPassword = "KeyboardShortcutScriptUserNameAndPassword";

        public const string KeyboardShortcutScriptSubmitUserNameAndPassword = "KeyboardShortcutScriptSubmitUserNameAndPassword";

        public const string MaxDocumentSizeMb = "MaxDocumentSizeMb";

        public const string InitialLoadedRecordCount = "InitialLoadedRecordCount";

        public const string ShowOrganisationalStructurePathInDataHeader = "ShowOrganisationalStructurePathInDataHeader";

        public const string EnableRequestDataRightReason = "EnableRequestDataRightReason";

        public const string ShowCompleteRecordsCount = "ShowCompleteRecordsCount";

        public const string RecordCountWhenDisplayAll = "RecordCountWhenDisplayAll";

        public const string ShowTableViewInOutlookGrids = "ShowTableViewInOutlookGrids";

        public const string CanSearchForUpdate = "CanSearchForUpdate";

        #region OfflineMode

        /// <summary>
        /// All six keys in the OfflineMode region carry License(Modules.OfflineMode). A new offline
        /// key placed here needs the same attribute to be grouped with them when fields are
        /// filtered by module.
        /// </summary>
        [License(Modules.OfflineMode)]
        public const string OfflineModeLockTimeout = "OfflineModeLockTimeout";

        [License(Modules.OfflineMode)]
        public const string OfflineModeEnabled = "OfflineModeEnabled";

        [License(Modules.OfflineMode)]
        public const string OfflineModeSyncTimespan = "OfflineModeSyncTimespan";

        [License(Modules.OfflineMode)]
        public const string OfflineModeSyncAfterSave = "OfflineModeSyncAfterSave";

        [License(Modules.OfflineMode)]
        public const string OfflineModeDatabaseDirectory = "OfflineModeDatabaseDirectory";

        [License(Modules.OfflineMode)]
        public const string OfflineModeSyncAfterLogon = "OfflineModeSyncAfterLogon";

        #endregion

        /// <summary>
        /// The only field with two modules. LicenseModules holds OutlookAddon, then
        /// MobileDeviceClient, in that order; whether both or either is needed depends on the code
        /// that reads the attribute.
        /// </summary>
        [License(Modules.OutlookAddon, Modules.MobileDeviceClient)]
        public const string RealtimeRefreshNotifications = "RealtimeRefreshNotifications";

        [License(Modules.OutlookAddon)]
        public const string MarkNotificationAsReadOnOpen = "MarkNotificationAsReadOnOpen";

        /// <summary>
        /// Obsolete, with its message pointing to AuthenticationRequireSecondFactor. Both keep
        /// License(Modules.MultiFactorAuth), but their strings differ, so a lookup by one does not
        /// match the other.
        /// </summary>
        [System.Obsolete("Use 'AuthenticationRequireSecondFactor' instead!")]
        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthMandatoryTypeForLogin = "MultiFactorAuthMandatoryTypeForLogin";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenTimeoutToleranceInMinutes = "MultiFactorAuthTokenTimeoutToleranceInMinutes";

        /// <summary>
        /// The three Pki certificate keys are tagged MultiFactorAuthPki, a separate module from
        /// MultiFactorAuth, while MultiFactorAuthTokenUsePki above has no License tag at all.
        /// </summary>
        [License(Modules.MultiFactorAuthPki)]
        public const string MultiFactorAuthPkiAllowOnlyValidCertificates = "MultiFactorAuthPkiAllowOnlyValidCertificates";

        [License(Modules.MultiFactorAuthPki)]
        public const string MultiFactorAuthPkiCertChainRevocationCheckMode = "MultiFactorAuthPkiCertChainRevocationCheckMode";

        [License(Modules.MultiFactorAuthPki)]
        public const string MultiFactorAuthPkiHashAlgorithm = "MultiFactorAuthPkiHashAlgorithm";

        /// <summary>
        /// Each orientation key from here through NotificationUiOrientation carries one License
        /// attribute, and no two of these six share a module.
        /// </summary>
        [License(Modules.PasswordReset)]
        public const string PasswordResetUiOrientation = "PasswordResetUiOrientation";

        [License(Modules.ActiveDirectory)]
        public const string ActiveDirectoryProfileUiOrientation = "ActiveDirectoryProfileUiOrientation";

        [License(Modules.ReportQuery)]
        public const string ReportQueryConfigUiOrientation = "ReportQueryConfigUiOrientation";

        [License(Modules.SealPasswordProtection)]
        public const string SealTemplatesUiOrientation = "SealTemplatesUiOrientation";

        /// <summary>
        /// Gated by Integration, a module whose name does not appear in the key, so matching module
        /// to key by name misses this pair.
        /// </summary>
        [License(Modules.Integration)]
        public const string SystemTaskUiOrientation = "SystemTaskUiOrientation";

        [License(Modules.OutlookAddon)]
        public const string NotificationUiOrientation = "NotificationUiOrientation";

        /// <summary>
        /// All nine Yubico keys, from this switch to the proxy password, are tagged
        /// MultiFactorAuth. The Yubico proxy keys have their own strings, separate from the general
        /// Proxy keys further down.
        /// </summary>
        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenUseYubico = "MultiFactorAuthTokenUseYubico";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenYubicoClientId = "MultiFactorAuthTokenYubicoClientId";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenYubicoSecretKey = "MultiFactorAuthTokenYubicoSecretKey";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenYubicoUseProxy = "MultiFactorAuthTokenYubicoUseProxy";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenYubicoProxyUseDefault = "MultiFactorAuthTokenYubicoProxyUseDefault";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenYubicoProxyAddress = "MultiFactorAuthTokenYubicoProxyAddress";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenYubicoProxyPort = "MultiFactorAuthTokenYubicoProxyPort";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenYubicoProxyUsername = "MultiFactorAuthTokenYubicoProxyUsername";

        [License(Modules.MultiFactorAuth)]
        public const string MultiFactorAuthTokenYubicoProxyPassword = "MultiFactorAuthTokenYubicoProxyPassword";

        public const string SmartCardRegex = "SmartCardRegex";

        public const string SmartCardAdditionalCryptoProvider = "SmartCardAdditionalCryptoProvider";

        public const string SsoAutofill = "SsoAutofill";

        public const string SsoAutosubmit = "SsoAutosubmit";

        /// <summary>
        /// The four UpdateProxy keys are obsolete, and each points to a Proxy key whose value drops
        /// the Update prefix, for example UpdateProxyAddress versus ProxyAddress. The old and new
        /// strings do not compare equal.
        /// </summary>
        [System.Obsolete("Use 'ProxyUseWindowsProxy' instead")]
        public const string UpdateProxyUseWindowsProxy = "UpdateProxyUseWindowsProxy";

        [System.Obsolete("Use 'ProxyAddress' instead")]
        public const string UpdateProxyAddress = "UpdateProxyAddress";

        [System.Obsolete("Use 'ProxyUsername' instead")]
        public const string UpdateProxyUsername = "UpdateProxyUsername";

        [System.Obsolete("Use 'ProxyPassword' instead")]
        public const string UpdateProxyPassword = "UpdateProxyPassword";

        /// <summary>
        /// These replacement keys are the ones named in the obsolete messages above. They are
        /// untagged, so no module gates them.
        /// </summary>
        public const string ProxyUseWindowsProxy = "ProxyUseWindowsProxy";

        public const string ProxyAddress = "ProxyAddress";

        public const string ProxyUsername = "ProxyUsername";

        public const string ProxyPassword = "ProxyPassword";

        public const string SsoSubdomainMatching = "SsoSubdomainMatching";

        public const string IsVersion7SimpleModeMigration = "IsVersion7SimpleModeMigration";

        #region Mobile Client (for PSR mates)

        /// <summary>
        /// Every key in this region is obsolete except MobileDatabaseExpirationDays, which carries
        /// no Obsolete marker and raises no warning.
        /// </summary>
        [System.Obsolete("Old app is no longer supported")]
        public const string LastMobileSyncIp = "LastMobileSyncIp";

        [System.Obsolete("Old app is no longer supported")]
        public const string LastMobileSyncPort = "LastMobileSyncPort";

        [System.Obsolete("Old app is no longer supported")]
        public const string LastMobileSyncMode = "LastMobileSyncMode";

        [System.Obsolete("Old app is no longer supported")]
        public const string LastMobileSyncFileName = "LastMobileSyncFileName";

        [System.Obsolete("Old app is no longer supported")]
        public const string LastMobileSyncBaseFormular = "LastMobileSyncBaseFormular";

        public const string MobileDatabaseExpirationDays = "MobileDatabaseExpirationDays";

        [System.Obsolete("Old app is no longer supported")]
        public const string MobileDatabaseLoginTrys = "MobileDatabaseLoginTrys";

        [System.Obsolete("Old app is no longer supported")]
        public const string MobileSyncExportFilter = "MobileSyncExportFilter";

        #endregion

        public const string HasToEnterRdpConnectReason = "HasToEnterRdpConnectReason";

        public const string HasToEnterSshConnectReason = "HasToEnterSshConnectReason";

        [License(Modules.PasswordReset)]
        public const string CredentialCheckRefreshTime = "CredentialCheckRefreshTime";

        public const string PasswordDisplayModeLightClient = "PasswordDisplayModeLightClient";

        public const string PasswordDisplayModeFullClient = "PasswordDisplayModeFullClient";

        /// <summary>
        /// Like TemplateGroupDefault, the value ends in an underscore and differs from the
        /// identifier; appending text X gives "LastPasswordOrder_X".
        /// </summary>
        public const string LastPasswordOrder = "LastPasswordOrder_";

        public const string AskForFaviconDownload = "AskForFaviconDownload";

        public const string SwitchLogoOnMouseOver = "SwitchLogoOnMouseOver";

        public const string LightClientIgnoredApplications = "LightClientIgnoredApplications";

        public const string DefaultFormular = "DefaultFormular";

        public const string LightClientOpenedTabs = "LightClientOpenedTabs";

        public const string LightClientSelectedTab = "LightClientSelectedTab";

        public const string UseLightClient = "UseLightClient";

        public const string LightClientIncludeSubordinates = "LightClientIncludeSubordinates";

        public const string LastImportConfiguration = "LastImportConfiguration";

        public const string DefaultOrganisationUnit = "DefaultOrganisationUnit";

        public const string BypassWindowsClipboardHistory = "BypassWindowsClipboardHistory";

        public const string ShowNotificationModify = "ShowNotificationModify";

        public const string ShowNotifiationDocumentTransfer = "ShowNotifiationDocumentTransfer";

        public const string ShowNotificationImport = "ShowNotificationImport";

        public const string ShowNotificationExport = "ShowNotificationExport";

        public const string ShowNotificationSync = "ShowNotificationSync";

        public const string ShowNotificationSummary = "ShowNotificationSummary";

        public const string ShowNotificationExternalLink = "ShowNotificationExternalLink";

        public const string ShowNotificationCreateReport = "ShowNotificationCreateReport";

        public const string ShowNotificationDiscoveryService = "ShowNotificationDiscoveryService";

        public const string ShowNotificationDownloadFavIcon = "ShowNotificationDownloadFavIcon";

        public const string ShowNotificationCopyToClipboard = "ShowNotificationCopyToClipboard";

        public const string ShowNotificationCheckCredentials = "ShowNotificationCheckCredentials";

        public const string ShowNotificationPrint = "ShowNotificationPrint";

        public const string ShownNotificationNotification = "ShownNotificationNotification";

        public const string ShowNotificationMinimize = "ShowNotificationMinimize";

        public const string ShowNotificationAutomaticLogin = "ShowNotificationAutomaticLogin";

        public const string SamlSettings = "SamlSettings";

        public const string EmailVerification = "EmailVerification";

        public const string ShowPasswordInAddon = "ShowPasswordInAddon";

        /// <summary>
        /// This is the replacement named by the obsolete MultiFactorAuthMandatoryTypeForLogin, and
        /// it keeps the same MultiFactorAuth tag.
        /// </summary>
        [License(Modules.MultiFactorAuth)]
        public const string AuthenticationRequireSecondFactor = "AuthenticationRequireSecondFactor";

        public const string FirstFactorAuthenticationRequirement = "FirstFactorAuthenticationRequirement";

        /// <summary>
        /// The only field in this class marked IsInternalOptionOnly. That attribute has no members,
        /// so its presence on the field is the whole signal.
        /// </summary>
        [IsInternalOptionOnly]
        public const string AuthenticationUsedAuthenticationCredentials = "AuthenticationUsedAuthenticationCredentials";
    }
}
