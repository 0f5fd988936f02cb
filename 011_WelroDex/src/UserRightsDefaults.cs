using System;
using PsrLicenseLib;

namespace WelroDex
{
    /// <summary>
    /// These strings are the keys under which permissions are stored and queried. They are consts,
    /// so callers compile the text in: changing a value needs every dependent assembly rebuilt, and
    /// it orphans rights already saved under the old key.
    /// </summary>
    public static class UserRightsDefaults
    {
        /// <summary>
        /// The right holds a level from 1 to 5, matching
        /// OptionListDefaults.UserRightOptionGroupSecurity rather than a plain on/off flag.
        /// </summary>
        public const string
            // Vorhanden #1
            UserRightOptionGroupSecurity = "UserRightOptionGroupSecurity"; //1 ... 5

        public const string
            // Vorhanden #2
            UserRightOptionCanManagePasswordPolicies = "UserRightOptionCanManagePasswordPolicies";

        public const string
            // Vorhanden #3
            UserRightOptionCanManagePolicyCategories = "UserRightOptionCanManagePolicyCategories";

        public const string
            // Vorhanden #4
            UserRightOptionCanEditDefaultOptions = "UserRightOptionCanEditDefaultOptions";

        public const string
            // Vorhanden #5
            UserRightOptionCanEditListFilter = "UserRightOptionCanEditListFilter";

        /// <summary>
        /// Module rights like this one are checked with Right.CanUse, per the trailing notes.
        /// </summary>
        public const string
            // Vorhanden #6
            UserRightOptionModulPassword = "UserRightOptionModulPassword"; //Right.CanUse

        public const string
            // Vorhanden #7
            UserRightOptionModulOrganisation = "UserRightOptionModulOrganisation"; //Right.CanUse

        public const string
            // Vorhanden #8
            UserRightOptionModulRole = "UserRightOptionModulRole"; //Right.CanUse

        public const string
            // Vorhanden #9
            UserRightOptionModulForm = "UserRightOptionModulForm"; //Right.CanUse

        public const string
            // Vorhanden #10
            UserRightOptionModulLogbook = "UserRightOptionModulLogbook"; //Right.CanUse

        public const string // Vorhanden #11
            UserRightOptionModuleApplications = "UserRightOptionModuleApplications"; //Right.CanUse

        public const string
            // Vorhanden #12
            UserRightOptionModulDocuments = "UserRightOptionModulDocuments"; //Right.CanUse

        public const string
            // Vorhanden #13
            UserRightOptionManageServerTasks = "UserRightOptionManageServerTasks"; //Right.CanUse

        public const string
            // Vorhanden #14
            UserRightOptionImport = "UserRightOptionImport"; //Right.CanUse

        public const string
            // Vorhanden #15
            UserRightOptionExport = "UserRightOptionExport"; //Right.CanUse

        /// <summary>
        /// The note ties this right to #27 and #28 as a combination and moves it from setup to
        /// editing. Change all three together.
        /// </summary>
        public const string
            // Vorhanden #16
            UserRightOptionChangePresets = "UserRightOptionChangePresets"; //Right.CanUse ... Neue Rechtekombination ist 16 27 28 - Umzug von Einrichtung auf Bearbeiten

        public const string
            // Vorhanden #17
            AllowRemoveDataRightTemplateGroupMembers = "AllowRemoveDataRightTemplateGroupMembers";

        public const string // Vorhanden #18
            UserRightOptionManageTags = "UserRightOptionManageTags";

        /// <summary>
        /// The License attribute links the key to the licensed modules named in it. Keys without
        /// the attribute are not tied to any module here.
        /// </summary>
        [License(Modules.W21)] public const string UserRightOptionCanCreateSeal = "UserRightOptionCanCreateSeal";

        public const string
            // Vorhanden #20
            UserRightOptionCanEditPasswordContainerItems = "UserRightOptionCanEditPasswordContainerItems";

        [License(Modules.W20)] public const string UserRightOptionCanProtectPasswordFields = "UserRightOptionCanProtectPasswordFields";

        public const string
            // Vorhanden #21
            UserRightOptionSelectPresetTemplate = "UserRightOptionSelectPresetTemplate";

        public const string
            // Vorhanden #22
            UserRightOptionCanSetOwnerRight = "UserRightOptionCanSetOwnerRight";


        //weitere Optionen für detaillierte Rechte
        public const string
            UserRightIsDatabaseAdministrator = "UserRightIsDatabaseAdministrator";

        public const string
            UserRightCanShareWebApps = "UserRightCanShareWebApps";

        public const string
            ConfigureAutologin = "ConfigureAutologin";

        public const string
            //man darf die Datenbanksitzungen bearbeiten
            ConfigureDatabaseSessions = "ConfigureDatabaseSessions";

        public const string
            UserRightOptionCanAddPassword = "UserRightOptionCanAddPassword";

        public const string
            UserRightOptionCanAddDocument = "UserRightOptionCanAddDocument";

        public const string
            //man darf an Verwalteten Einheiten Benutzer hinzufügen
            UserRightOptionCanAddOrganisationUnitUser = "UserRightOptionCanAddOrganisationUnitUser";

        public const string
            //man darf an Verwalteten Einheiten Gruppen hinzufügen
            UserRightOptionCanAddOrganisationUnitGroup = "UserRightOptionCanAddOrganisationUnitGroup";

        public const string
            //man darf an Verwalteten Einheiten Rollen hinzufügen
            UserRightOptionCanAddRole = "UserRightOptionCanAddRole";

        public const string
            UserRightOptionCanAddFormular = "UserRightOptionCanAddFormular";

        public const string
            UserRightOptionCanAddApplication = "UserRightOptionCanAddApplication";

        public const string
            UserRightOptionCanAddTag = "UserRightOptionCanAddTag";

        public const string
            UserRightOptionCanShowPresetsInData = "UserRightOptionCanShowPresetsInData";

        public const string
            ConfigureLockedUser = "ConfigureLockedUser";

        public const string
            //Recht zum überschreiben von Rechten an verwalteten Einheiten
            UserRightOptionCanOverwriteRights = "UserRightOptionCanOverwriteRights";

        public const string
            //Recht zum Vererben von Rechten an verwalteten Einheiten
            UserRightOptionCanInheritRights = "UserRightOptionCanInheritRights";

        public const string
            //Recht zum Anzeigen der Versionshistorie in der Datenzeile
            UserRightOptionCanSeeDataFooterHistory = "UserRightOptionCanSeeDataFooterHistory";

        public const string
            //Recht zum Anzeigen des Logbuchs in der Datenzeile
            UserRightOptionCanSeeDataFooterLogbook = "UserRightOptionCanSeeDataFooterLogbook";

        public const string
            //Recht zum Anzeigen der Dokumente in der Datenzeile
            UserRightOptionCanSeeDataFooterDocuments = "UserRightOptionCanSeeDataFooterDocuments";

        public const string
            //Recht zum Anzeigen der Dokumenten-Metadaten in der Datenzeile
            UserRightOptionCanSeeDataFooterDocumentMeta = "UserRightOptionCanSeeDataFooterDocumentMeta";

        public const string
            //Recht zum Anzeigen der Notifications in der Datenzeile
            UserRightOptionCanSeeDataFooterNotification = "UserRightOptionCanSeeDataFooterNotification";

        /// <summary>
        /// When this right is not set, rights can be changed on at most one entry at a time.
        /// </summary>
        public const string
            //Recht um mehrere Rechte gleichzeitig zu ändern - Nicht gesetzt -> Rechte können an max. einem Eintrag geändert werden
            UserRightOptionCanEditMultiplePermissions = "UserRightOptionCanEditMultiplePermissions";

        public const string
            //Recht um zu drucken
            UserRightOptionCanPrint = "UserRightOptionCanPrint";

        public const string
            //Recht zum Teilen von Privaten Passwörtern
            UserRightOptionCanSharePrivatePassword = "UserRightOptionCanSharePrivatePassword";


        public const string
            //Recht zum Einsehen bereits gelöschter Einheiten
            UserRightOptionCanSeeDeletedOrganisationUnits = "UserRightOptionCanSeeDeletedOrganisationUnits";

        public const string
            //Recht zum Einsehen bereits gelöschter Rollen
            UserRightOptionCanSeeDeletedRoles = "UserRightOptionCanSeeDeletedRoles";

        [License(Modules.W6)] public const string UserRightOptionCanSeeDataFooterPasswordReset = "UserRightOptionCanSeeDataFooterPasswordReset";

        /// <summary>
        /// Kept only so the key still compiles and matches stored data. It is marked obsolete and
        /// should no longer be queried.
        /// </summary>
        [Obsolete(
            "Recht ist nicht mehr vorhanden, sollte nicht mehr verwendet oder abgefragt werden.")]
        public const string
            //Recht zum Anzeigen der Mitgliedschaften in der Datenzeile
            UserRightOptionCanSeeDataFooterUserMemberships = "UserRightOptionCanSeeDataFooterUserMemberships";

        public const string
            //Recht dem Zugriff auf Private Passwörter
            UserRightOptionCanUsePrivateData = "UserRightOptionCanUsePrivateData";

        public const string
            UserRightOptionCanChangeFormular = "UserRightOptionCanChangeFormular";

        /// <summary>
        /// This deletion skips the deleted-items folder, so it cannot be undone from there.
        /// </summary>
        public const string
            //Recht zum endgültigen löschen von Benutzer/Gruppenkonten - ohne Eintrag im Löschordner zu verschieben
            UserRightOptionCanDeleteUserFinally = "UserRightOptionCanDeleteUserFinally";

        public const string UserRightOptionCanDeleteGroupFinally = "UserRightOptionCanDeleteGroupFinally";

        /// <summary>
        /// Like the user/group variant, this deletion bypasses the deleted-items folder.
        /// </summary>
        public const string
            //Recht zum endgültigen löschen von Rollen - ohne Eintrag im Löschordner zu verschieben
            UserRightOptionCanDeleteRoleFinally = "UserRightOptionCanDeleteRoleFinally";

        public const string //recht zum hinzufügen von rdp anwendungen
            UserRightOptionCanAddRdpApplications = "UserRightOptionCanAddRdpApplications";

        public const string
            //recht zum hinzufügen von ssh anwendungen
            UserRightOptionCanAddSshApplications = "UserRightOptionCanAddSshApplications";

        public const string
            //recht zum hinzufügen von saml anwendungen
            UserRightOptionCanAddSamlApplications = "UserRightOptionCanAddSamlApplications";

        [License(Modules.W4)] public const string UserRightOptionCanAddActiveDirectoryProfiles = "UserRightOptionCanAddActiveDirectoryProfiles";

        /// <summary>
        /// The attribute can name several modules for one key, as with the system task keys that
        /// pair a module with Modules.W17.
        /// </summary>
        [License(Modules.W4, Modules.W17)] public const string UserRightOptionSystemTaskActiveDirectorySync= "UserRightOptionSystemTaskActiveDirectorySync";

        [License(Modules.W18, Modules.W17)] public const string UserRightOptionSystemTaskDiscoverService = "UserRightOptionSystemTaskDiscoverService";
        

        [License(Modules.W21)] public const string UserRightOptionManageSealTemplates = "UserRightOptionManageSealTemplates";

        [License(Modules.W6)] public const string UserRightOptionCanAddPasswordReset = "UserRightOptionCanAddPasswordReset";

        [License(Modules.W5, Modules.W17)] public const string UserRightOptionSystemTaskReport = "UserRightOptionSystemTaskReport";

        [License(Modules.W6)] public const string UserRightOptionModulPasswordReset = "UserRightOptionModulPasswordReset";

        /// <summary>
        /// Only valid in combination with Forms Classic Mode (since Classic Mode is an add on to the base product)
        /// </summary>
        [License(Modules.W18)] public const string UserRightOptionModuleDiscoveryService = "UserRightOptionModuleDiscoveryService";

        [License(Modules.W14, Modules.W17)] public const string UserRightOptionSystemTaskOfflineView = "UserRightOptionSystemTaskOfflineView";

        [License(Modules.W14)] public const string UserRightOptionOfflineViewerExport = "UserRightOptionOfflineViewerExport";

        [License(Modules.W2)] public const string UserRightOptionModulNotification = "UserRightOptionModulNotification";

        [License(Modules.W12)] public const string UserRightOptionCanShowApplicationRecord = "UserRightOptionCanShowApplicationRecord";

        [License(Modules.W4)] public const string UserRightOptionCanManageActiveDirectoryProfiles = "UserRightOptionCanManageActiveDirectoryProfiles";

        [License(Modules.W24, Modules.W17)] public const string UserRightOptionSystemTaskDesasterHtmlView = "UserRightOptionSystemTaskDesasterHtmlView";

        public const string UserRightOptionCanAddIndividualLightClientPasswords = "UserRightOptionCanAddIndividualLightClientPasswords";

        public const string UserRightOptionCanSynchronizeMobileDevice = "UserRightOptionCanSynchronizeMobileDevice";


        /// <summary>
        /// Obsolete because the individual cloud synchronization rights now decide this. Keep the
        /// key so stored entries still resolve.
        /// </summary>
        [System.Obsolete("Nicht länger benötigt - Wird durch die Rechte der einzelnen Cloud-Synchronisationen bestimmt")]
        public const string UserRightOptionCanSynchronizeWithMobileCloud = "UserRightOptionCanSynchronizeWithMobileCloud";

        // Eintrag für ICloud für MacOS Benutzer (nur in Office 2020)
        [System.Obsolete("Old app is no longer supported")]
        public const string UserRightOptionCloudICloud = "UserRightOptionCloudICloud";

        /// <summary>
        /// The cloud and mobile keys below are obsolete, since the old app is no longer supported.
        /// They stay defined for compatibility with stored rights.
        /// </summary>
        [System.Obsolete("Old app is no longer supported")]
        public const string UserRightOptionCloudITunes = "UserRightOptionCloudITunes";

        [System.Obsolete("Old app is no longer supported")]
        public const string UserRightOptionCloudDropbox = "UserRightOptionCloudDropbox";

        [System.Obsolete("Old app is no longer supported")]
        public const string UserRightOptionCloudGoogleDrive = "UserRightOptionCloudGoogleDrive";

        [System.Obsolete("Old app is no longer supported")]
        public const string UserRightOptionCloudOneDrive = "UserRightOptionCloudOneDrive";

        // Nur wirksam wenn beim Lizenzierten Benutzer die AirPass aktiviert ist.
        [System.Obsolete("Old app is no longer supported")]
        public const string UserRightOptionMobileAirPass = "UserRightOptionMobileAirPass";

        /// <summary>
        /// Manage covers showing and editing images. Creating new images is the separate right on
        /// the next line.
        /// </summary>
        public const string UserRightOptionCanManagePasswordImages = "UserRightOptionCanManagePasswordImages"; //Passwortbilder anzeigen + bearbeiten
        public const string UserRightOptionCanAddPasswordImages = "UserRightOptionCanAddPasswordImages"; //Passwortbilder neu anlegen
        /// <summary>
        /// Permits removing the light client OU tab.
        /// </summary>
        public const string UserRightOptionCanRemoveLightClientOuTab = "UserRightOptionCanRemoveLightClientOuTab"; //Darf Lightclient OU Tab entfernen
    }
}
