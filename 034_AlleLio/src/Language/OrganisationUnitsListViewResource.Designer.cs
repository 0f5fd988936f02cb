namespace AlleLio.Language
{
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class OrganisationUnitsListViewResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OrganisationUnitsListViewResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlleLio.Language.OrganisationUnitsListViewResource", typeof(OrganisationUnitsListViewResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active Directory-Synchronisation des Profils ändern ähnelt.
        /// </summary>
        public static string ActiveDirectoryChangeOrganisationUnitProfileTitle {
            get {
                return ResourceManager.GetString("ActiveDirectoryChangeOrganisationUnitProfileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active Directory-Synchronisation ähnelt.
        /// </summary>
        public static string ActiveDirectoryChangeSyncState {
            get {
                return ResourceManager.GetString("ActiveDirectoryChangeSyncState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active Directory-Domäne ähnelt.
        /// </summary>
        public static string ActiveDirectoryDomain {
            get {
                return ResourceManager.GetString("ActiveDirectoryDomain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active Directory-Import ähnelt.
        /// </summary>
        public static string ActiveDirectoryImport {
            get {
                return ResourceManager.GetString("ActiveDirectoryImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active Directory-Profile ähnelt.
        /// </summary>
        public static string ActiveDirectoryProfileName {
            get {
                return ResourceManager.GetString("ActiveDirectoryProfileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active Directory-Profile ähnelt.
        /// </summary>
        public static string ActiveDirectoryProfiles {
            get {
                return ResourceManager.GetString("ActiveDirectoryProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wählen Sie hier wie der Active Directory-Synchronisationsstatus für &apos;{0}&apos; aussehen soll: ähnelt.
        /// </summary>
        public static string ActiveDirectorySyncStateSelectionMessage {
            get {
                return ResourceManager.GetString("ActiveDirectorySyncStateSelectionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active Directory-Synchronisation, An/Aus ähnelt.
        /// </summary>
        public static string ActiveDirectorySyncStateSelectionTitle {
            get {
                return ResourceManager.GetString("ActiveDirectorySyncStateSelectionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ändern der Eigenschaft für Active Directory-Synchronisation ähnelt.
        /// </summary>
        public static string ChangeActiveDirectorySyncPropertyTaskName {
            get {
                return ResourceManager.GetString("ChangeActiveDirectorySyncPropertyTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Ändern des Kennwortes des eigenen Benutzers ist nicht möglich. ähnelt.
        /// </summary>
        public static string ChangePasswordForOwnUserNotAllowedTooltip {
            get {
                return ResourceManager.GetString("ChangePasswordForOwnUserNotAllowedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die &apos;Ändern des Kennwortes&apos; erfordert ein, oder mehrere Benutzer ausgewählt zu haben; die ausgewählten Einträge haben aber einen anderen Typ. ähnelt.
        /// </summary>
        public static string ChangePasswordNotAllSelectedEntriesAreUsersTooltip {
            get {
                return ResourceManager.GetString("ChangePasswordNotAllSelectedEntriesAreUsersTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für den ausgewählten Benutzer kann kein Kennwort gesetzt werden, weil er ein MKM-Benutzer ist. ähnelt.
        /// </summary>
        public static string ChangePasswordNotPossibleForMkmUserTooltip {
            get {
                return ResourceManager.GetString("ChangePasswordNotPossibleForMkmUserTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diese Option ist nur verfügbar, wenn genau ein Benutzer ausgewählt wurde ähnelt.
        /// </summary>
        public static string ChangePasswordOnlyOneSelectedUserIsAllowedTooltip {
            get {
                return ResourceManager.GetString("ChangePasswordOnlyOneSelectedUserIsAllowedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzerausprägung ändern ähnelt.
        /// </summary>
        public static string ChangeUserType {
            get {
                return ResourceManager.GetString("ChangeUserType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vollständig ähnelt.
        /// </summary>
        public static string ChangeUserTypeFull {
            get {
                return ResourceManager.GetString("ChangeUserTypeFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Light ähnelt.
        /// </summary>
        public static string ChangeUserTypeLight {
            get {
                return ResourceManager.GetString("ChangeUserTypeLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzerausprägung ändern ähnelt.
        /// </summary>
        public static string ChangeUserTypeQuestion {
            get {
                return ResourceManager.GetString("ChangeUserTypeQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausprägung des Benutzers ändern ähnelt.
        /// </summary>
        public static string ChangeUserTypeSingleQuestion {
            get {
                return ResourceManager.GetString("ChangeUserTypeSingleQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzerausprägungen ändern ähnelt.
        /// </summary>
        public static string ChangeUserTypeTaskName {
            get {
                return ResourceManager.GetString("ChangeUserTypeTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die endgültig ähnelt.
        /// </summary>
        public static string DeleteFinally {
            get {
                return ResourceManager.GetString("DeleteFinally", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie alle der Gruppe &apos;{0}&apos; zugeordneten Benutzer endgültig aus der Datenbank entfernen? ähnelt.
        /// </summary>
        public static string DeleteGroupFinallyQuestion {
            get {
                return ResourceManager.GetString("DeleteGroupFinallyQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe &apos;{0}&apos; endgültig löschen ähnelt.
        /// </summary>
        public static string DeleteGroupFinallyQuestionTitle {
            get {
                return ResourceManager.GetString("DeleteGroupFinallyQuestionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie den Benutzer &apos;{0}&apos; endgültig aus der Datenbank entfernen? ähnelt.
        /// </summary>
        public static string DeleteUserFinallyQuestion {
            get {
                return ResourceManager.GetString("DeleteUserFinallyQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzer &apos;{0}&apos; endgültig entfernen ähnelt.
        /// </summary>
        public static string DeleteUserFinallyQuestionTitle {
            get {
                return ResourceManager.GetString("DeleteUserFinallyQuestionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Daten zu den übergebenen Benutzern werden aus der Datenbank entfernt. Vorsicht beim Löschen. ähnelt.
        /// </summary>
        public static string DeleteUserFinallyTaskInfo {
            get {
                return ResourceManager.GetString("DeleteUserFinallyTaskInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzer entfernen ähnelt.
        /// </summary>
        public static string DeleteUserFinallyTaskName {
            get {
                return ResourceManager.GetString("DeleteUserFinallyTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Organisationsstrukturen löschen ähnelt.
        /// </summary>
        public static string DeletingOrganisationalStructureTaskName {
            get {
                return ResourceManager.GetString("DeletingOrganisationalStructureTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Organisationseinheiten verschieben ähnelt.
        /// </summary>
        public static string DragAndDropOusTaskName {
            get {
                return ResourceManager.GetString("DragAndDropOusTaskName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Ändern des Kennwortes ähnelt.
        /// </summary>
        public static string ErrorChangingPasswordTitle {
            get {
                return ResourceManager.GetString("ErrorChangingPasswordTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es liegen Fehler beim Löschen der ausgewählten Objekte vor. ähnelt.
        /// </summary>
        public static string ErrorDeleting {
            get {
                return ResourceManager.GetString("ErrorDeleting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Entfernen von Berechtigungsvorlagen ähnelt.
        /// </summary>
        public static string ErrorRemovingRightTemplates {
            get {
                return ResourceManager.GetString("ErrorRemovingRightTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bei folgenden Objekten ist der Versuch beim Verschieben der Organisationseinheiten fehlgeschlagen ähnelt.
        /// </summary>
        public static string ErrorsMovingMultiTitle {
            get {
                return ResourceManager.GetString("ErrorsMovingMultiTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beim Verschieben der Organisationseinheit &apos;{0}&apos; ist ein Fehler ausgetreten ähnelt.
        /// </summary>
        public static string ErrorsMovingSingleTitle {
            get {
                return ResourceManager.GetString("ErrorsMovingSingleTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Ändern der Benutzerausprägung ähnelt.
        /// </summary>
        public static string ErrorUpdatingUserType {
            get {
                return ResourceManager.GetString("ErrorUpdatingUserType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschlossene Feile verarbeiten ähnelt.
        /// </summary>
        public static string ExportByFilterWizard {
            get {
                return ResourceManager.GetString("ExportByFilterWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geschlossene Beauftragungen der Benutzer verarbeiten ähnelt.
        /// </summary>
        public static string ExportSelectedItemsWizard {
            get {
                return ResourceManager.GetString("ExportSelectedItemsWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gruppe ähnelt.
        /// </summary>
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechtigungsvorlagen wurden konfiguriert ähnelt.
        /// </summary>
        public static string HasRightTemplateConfigurated {
            get {
                return ResourceManager.GetString("HasRightTemplateConfigurated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datensätze anzeigen ähnelt.
        /// </summary>
        public static string MenuItemDisplayRecords {
            get {
                return ResourceManager.GetString("MenuItemDisplayRecords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das aktuelle Active Directory-Profil wurde nicht mit dem Recht verbunden. ähnelt.
        /// </summary>
        public static string NoActiveDirectoryProfileAddRight {
            get {
                return ResourceManager.GetString("NoActiveDirectoryProfileAddRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie das Recht &apos;{0}&apos; als Active Directory-Profil hinzufügen ähnelt.
        /// </summary>
        public static string NoProfileFoundQuestion {
            get {
                return ResourceManager.GetString("NoProfileFoundQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Active Directory-Profil ähnelt.
        /// </summary>
        public static string NoProfileFoundTitle {
            get {
                return ResourceManager.GetString("NoProfileFoundTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Keine ähnelt.
        /// </summary>
        public static string NoRightKey {
            get {
                return ResourceManager.GetString("NoRightKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mindestens einer der ausgewählten Benutzer ist im Standby-Modus des Mitarbeiterschlüssels. ähnelt.
        /// </summary>
        public static string OneOrMoreSelectedUserIsInMasterKeyMode {
            get {
                return ResourceManager.GetString("OneOrMoreSelectedUserIsInMasterKeyMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle Organisationseinheiten ähnelt.
        /// </summary>
        public static string OrganisationUnitCountAllCompleteAndLoaded {
            get {
                return ResourceManager.GetString("OrganisationUnitCountAllCompleteAndLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeit für das Laden der Organisationseinheiten ähnelt.
        /// </summary>
        public static string OrganisationUnitCountAndLoadingTime {
            get {
                return ResourceManager.GetString("OrganisationUnitCountAndLoadingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zeit für das Laden ähnelt.
        /// </summary>
        public static string OrganisationUnitCountAndLoadingTimeSingle {
            get {
                return ResourceManager.GetString("OrganisationUnitCountAndLoadingTimeSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle an diesem Vorgang beteiligten Organisationseinheiten sind von der Behörde selbst verwaltete Objekte. ähnelt.
        /// </summary>
        public static string OrganisationUnitCountCompleteAndLoadingTime {
            get {
                return ResourceManager.GetString("OrganisationUnitCountCompleteAndLoadingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Organisationseinheiten löschen ähnelt.
        /// </summary>
        public static string OrganisationUnitDelete {
            get {
                return ResourceManager.GetString("OrganisationUnitDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Organisationseinheit löschen ähnelt.
        /// </summary>
        public static string OrganisationUnitDeleteSingle {
            get {
                return ResourceManager.GetString("OrganisationUnitDeleteSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Organisationseinheiten ähnelt.
        /// </summary>
        public static string OrganisationUnitsNotificationsHeaderText {
            get {
                return ResourceManager.GetString("OrganisationUnitsNotificationsHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Organisationsstruktur drucken ähnelt.
        /// </summary>
        public static string PrintOrganisationalStructure {
            get {
                return ResourceManager.GetString("PrintOrganisationalStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elementanzahl pro Seite: ähnelt.
        /// </summary>
        public static string QuickDisplayHeaderText {
            get {
                return ResourceManager.GetString("QuickDisplayHeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string RemoveRightTemplatesCancel {
            get {
                return ResourceManager.GetString("RemoveRightTemplatesCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur an den ausgewählten Organisationseinheiten entfernen ähnelt.
        /// </summary>
        public static string RemoveRightTemplatesOnlySelected {
            get {
                return ResourceManager.GetString("RemoveRightTemplatesOnlySelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nur an den untergeordneten Organisationseinheiten entfernen ähnelt.
        /// </summary>
        public static string RemoveRightTemplatesOnlySubOUs {
            get {
                return ResourceManager.GetString("RemoveRightTemplatesOnlySubOUs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An den ausgewählten und untergeordneten Organisationseinheiten entfernen ähnelt.
        /// </summary>
        public static string RemoveRightTemplatesSelectedAndSubOUs {
            get {
                return ResourceManager.GetString("RemoveRightTemplatesSelectedAndSubOUs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechtigungsvorlagen entfernen ähnelt.
        /// </summary>
        public static string RemoveRightTemplatesTitle {
            get {
                return ResourceManager.GetString("RemoveRightTemplatesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die Berechtigungsvorlagen der folgenden Organisationseinheiten entfernen? ähnelt.
        /// </summary>
        public static string RemoveSelectedOrganisationUnitRightTemplatesTitle {
            get {
                return ResourceManager.GetString("RemoveSelectedOrganisationUnitRightTemplatesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die Berechtigungsvorlage der Organisationseinheit &apos;{0}&apos; Entfernen? ähnelt.
        /// </summary>
        public static string RemoveSelectedOrganisationUnitRightTemplateTitleSingle {
            get {
                return ResourceManager.GetString("RemoveSelectedOrganisationUnitRightTemplateTitleSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fehler beim Zurücksetzen der Anmeldung mit zweitem Faktor ähnelt.
        /// </summary>
        public static string ResetSecondFactorErrorTitle {
            get {
                return ResourceManager.GetString("ResetSecondFactorErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Zurücksetzen der Anmeldung mit zweitem Faktor ist nicht für den eigenen Benutzer möglich. ähnelt.
        /// </summary>
        public static string ResetSecondFactorForOwnUserNotAllowedTooltip {
            get {
                return ResourceManager.GetString("ResetSecondFactorForOwnUserNotAllowedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die Anmeldung mit zweitem Faktor für {0} ausgewählte Benutzer zurücksetzen? ähnelt.
        /// </summary>
        public static string ResetSecondFactorMessage {
            get {
                return ResourceManager.GetString("ResetSecondFactorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die Anmeldung mit zweitem Faktor für {0} ausgewählten Benutzer zurücksetzen? ähnelt.
        /// </summary>
        public static string ResetSecondFactorMessageSingle {
            get {
                return ResourceManager.GetString("ResetSecondFactorMessageSingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Um die Anmeldung mit zweitem Faktor zurückzusetzen, müssen Sie Benutzer anstatt andere Elemente auswählen. ähnelt.
        /// </summary>
        public static string ResetSecondFactorNotAllSelectedEntriesAreUsersTooltip {
            get {
                return ResourceManager.GetString("ResetSecondFactorNotAllSelectedEntriesAreUsersTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Anmeldung mit zweitem Faktor wurde zurückgesetzt ähnelt.
        /// </summary>
        public static string ResetSecondFactorSuccessMessage {
            get {
                return ResourceManager.GetString("ResetSecondFactorSuccessMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mobiltelefon-Verbindung zurücksetzen ähnelt.
        /// </summary>
        public static string ResetSecondFactorSuccessTitle {
            get {
                return ResourceManager.GetString("ResetSecondFactorSuccessTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anmeldung mit zweitem Faktor zurücksetzen ähnelt.
        /// </summary>
        public static string ResetSecondFactorTitle {
            get {
                return ResourceManager.GetString("ResetSecondFactorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wiederherstellen ähnelt.
        /// </summary>
        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die folgenden ausgewählten Organisationseinheiten löschen? ähnelt.
        /// </summary>
        public static string SelectedOrganisationUnitDelete {
            get {
                return ResourceManager.GetString("SelectedOrganisationUnitDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Möchten Sie die ausgewählte Organisationseinheit löschen? ähnelt.
        /// </summary>
        public static string SelectedOrganisationUnitDeleteSingel {
            get {
                return ResourceManager.GetString("SelectedOrganisationUnitDeleteSingel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Für den ausgewählten Datentyp ist eine Anzeige nicht möglich. ähnelt.
        /// </summary>
        public static string ShowUserDataTypeNotSupported {
            get {
                return ResourceManager.GetString("ShowUserDataTypeNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht unterstützt ähnelt.
        /// </summary>
        public static string ShowUserDataTypeNotSupportedTitle {
            get {
                return ResourceManager.GetString("ShowUserDataTypeNotSupportedTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzer ähnelt.
        /// </summary>
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anwendungen ähnelt.
        /// </summary>
        public static string UserDataApplications {
            get {
                return ResourceManager.GetString("UserDataApplications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dokumente ähnelt.
        /// </summary>
        public static string UserDataDocuments {
            get {
                return ResourceManager.GetString("UserDataDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Formulare ähnelt.
        /// </summary>
        public static string UserDataForms {
            get {
                return ResourceManager.GetString("UserDataForms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kennwortrücksetzung ähnelt.
        /// </summary>
        public static string UserDataPasswordResets {
            get {
                return ResourceManager.GetString("UserDataPasswordResets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kennwörter ähnelt.
        /// </summary>
        public static string UserDataPasswords {
            get {
                return ResourceManager.GetString("UserDataPasswords", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Rollen ähnelt.
        /// </summary>
        public static string UserDataRoles {
            get {
                return ResourceManager.GetString("UserDataRoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Siegelvorlagen ähnelt.
        /// </summary>
        public static string UserDataSealTemplates {
            get {
                return ResourceManager.GetString("UserDataSealTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ihre zugeordneten Aufgaben ähnelt.
        /// </summary>
        public static string UserDataSystemTasks {
            get {
                return ResourceManager.GetString("UserDataSystemTasks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ihre Daten ähnelt.
        /// </summary>
        public static string UserDataTabTitle {
            get {
                return ResourceManager.GetString("UserDataTabTitle", resourceCulture);
            }
        }
    }
}
