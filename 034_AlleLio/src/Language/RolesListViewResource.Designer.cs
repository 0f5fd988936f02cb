#pragma warning disable 1591

namespace AlleLio.Language {
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde automatisch von der StronglyTypedResourceBuilder
    // -Klasse über ein Tool wie ResGen oder Visual Studio generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder erstellen Sie Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class RolesListViewResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RolesListViewResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlleLio.Language.RolesListViewResource", typeof(RolesListViewResource).Assembly);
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
        
        public static string ActiveDirectory {
            get {
                return ResourceManager.GetString("ActiveDirectory", resourceCulture);
            }
        }
        
        public static string ActiveDirectoryChangeRoleProfileTitle {
            get {
                return ResourceManager.GetString("ActiveDirectoryChangeRoleProfileTitle", resourceCulture);
            }
        }
        
        public static string ActiveDirectoryChangeSyncState {
            get {
                return ResourceManager.GetString("ActiveDirectoryChangeSyncState", resourceCulture);
            }
        }
        
        public static string ActiveDirectoryImport {
            get {
                return ResourceManager.GetString("ActiveDirectoryImport", resourceCulture);
            }
        }
        
        public static string ActiveDirectoryProfiles {
            get {
                return ResourceManager.GetString("ActiveDirectoryProfiles", resourceCulture);
            }
        }
        
        public static string ActiveDirectorySyncStateSelectionMessage {
            get {
                return ResourceManager.GetString("ActiveDirectorySyncStateSelectionMessage", resourceCulture);
            }
        }
        
        public static string ActiveDirectorySyncStateSelectionTitle {
            get {
                return ResourceManager.GetString("ActiveDirectorySyncStateSelectionTitle", resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        public static string AllRolesSelected {
            get {
                return ResourceManager.GetString("AllRolesSelected", resourceCulture);
            }
        }
        
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        public static string ChangeActiveDirectorySyncPropertyTaskName {
            get {
                return ResourceManager.GetString("ChangeActiveDirectorySyncPropertyTaskName", resourceCulture);
            }
        }
        
        public static string ChangedOrganisationUnitColumn {
            get {
                return ResourceManager.GetString("ChangedOrganisationUnitColumn", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CurrentView {
            get {
                return ResourceManager.GetString("CurrentView", resourceCulture);
            }
        }
        
        public static string DeletingRolesTaskName {
            get {
                return ResourceManager.GetString("DeletingRolesTaskName", resourceCulture);
            }
        }
        
        public static string DeletingText {
            get {
                return ResourceManager.GetString("DeletingText", resourceCulture);
            }
        }
        
        public static string DestroyRoleQuestion {
            get {
                return ResourceManager.GetString("DestroyRoleQuestion", resourceCulture);
            }
        }
        
        public static string DestroyRoleQuestionTitle {
            get {
                return ResourceManager.GetString("DestroyRoleQuestionTitle", resourceCulture);
            }
        }
        
        public static string DestroyRolesQuestion {
            get {
                return ResourceManager.GetString("DestroyRolesQuestion", resourceCulture);
            }
        }
        
        public static string DestroyRolesQuestionTitle {
            get {
                return ResourceManager.GetString("DestroyRolesQuestionTitle", resourceCulture);
            }
        }
        
        public static string DestroyRolesTaskName {
            get {
                return ResourceManager.GetString("DestroyRolesTaskName", resourceCulture);
            }
        }
        
        public static string DestroyRoleTaskName {
            get {
                return ResourceManager.GetString("DestroyRoleTaskName", resourceCulture);
            }
        }
        
        public static string DragAndDrop {
            get {
                return ResourceManager.GetString("DragAndDrop", resourceCulture);
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string ErrorDeleting {
            get {
                return ResourceManager.GetString("ErrorDeleting", resourceCulture);
            }
        }
        
        public static string Favorites {
            get {
                return ResourceManager.GetString("Favorites", resourceCulture);
            }
        }
        
        public static string FirstRolesCount {
            get {
                return ResourceManager.GetString("FirstRolesCount", resourceCulture);
            }
        }
        
        public static string GroupList {
            get {
                return ResourceManager.GetString("GroupList", resourceCulture);
            }
        }
        
        public static string ImportOrganisationUnits {
            get {
                return ResourceManager.GetString("ImportOrganisationUnits", resourceCulture);
            }
        }
        
        public static string ImportRoles {
            get {
                return ResourceManager.GetString("ImportRoles", resourceCulture);
            }
        }
        
        public static string ImportRolesAndUsers {
            get {
                return ResourceManager.GetString("ImportRolesAndUsers", resourceCulture);
            }
        }
        
        public static string ImportUsers {
            get {
                return ResourceManager.GetString("ImportUsers", resourceCulture);
            }
        }
        
        public static string NoActiveDirectoryProfileAddRight {
            get {
                return ResourceManager.GetString("NoActiveDirectoryProfileAddRight", resourceCulture);
            }
        }
        
        public static string NoActiveDirectoryProfilesManageRight {
            get {
                return ResourceManager.GetString("NoActiveDirectoryProfilesManageRight", resourceCulture);
            }
        }
        
        public static string NoProfileFoundQuestion {
            get {
                return ResourceManager.GetString("NoProfileFoundQuestion", resourceCulture);
            }
        }
        
        public static string NoProfileFoundTitle {
            get {
                return ResourceManager.GetString("NoProfileFoundTitle", resourceCulture);
            }
        }
        
        public static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }
        
        public static string OneRoleSelected {
            get {
                return ResourceManager.GetString("OneRoleSelected", resourceCulture);
            }
        }
        
        public static string PrintRoles {
            get {
                return ResourceManager.GetString("PrintRoles", resourceCulture);
            }
        }
        
        public static string ProgressMultiFavouriteTaskFinished {
            get {
                return ResourceManager.GetString("ProgressMultiFavouriteTaskFinished", resourceCulture);
            }
        }
        
        public static string QuickDisplayHeaderText {
            get {
                return ResourceManager.GetString("QuickDisplayHeaderText", resourceCulture);
            }
        }
        
        public static string ReactivateRolesTaskName {
            get {
                return ResourceManager.GetString("ReactivateRolesTaskName", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string RefreshList {
            get {
                return ResourceManager.GetString("RefreshList", resourceCulture);
            }
        }
        
        public static string RefreshModule {
            get {
                return ResourceManager.GetString("RefreshModule", resourceCulture);
            }
        }
        
        public static string ResetOptions {
            get {
                return ResourceManager.GetString("ResetOptions", resourceCulture);
            }
        }
        
        public static string RightsTemplate {
            get {
                return ResourceManager.GetString("RightsTemplate", resourceCulture);
            }
        }
        
        public static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        public static string RoleCountAllCompleteAndLoadingTime {
            get {
                return ResourceManager.GetString("RoleCountAllCompleteAndLoadingTime", resourceCulture);
            }
        }
        
        public static string RoleCountAndLoadingTime {
            get {
                return ResourceManager.GetString("RoleCountAndLoadingTime", resourceCulture);
            }
        }
        
        public static string RoleCountAndLoadingTimeSingle {
            get {
                return ResourceManager.GetString("RoleCountAndLoadingTimeSingle", resourceCulture);
            }
        }
        
        public static string RoleCountCompleteAndLoadingTime {
            get {
                return ResourceManager.GetString("RoleCountCompleteAndLoadingTime", resourceCulture);
            }
        }
        
        public static string RoleDelete {
            get {
                return ResourceManager.GetString("RoleDelete", resourceCulture);
            }
        }
        
        public static string RoleDeleteSingle {
            get {
                return ResourceManager.GetString("RoleDeleteSingle", resourceCulture);
            }
        }
        
        public static string RoleName {
            get {
                return ResourceManager.GetString("RoleName", resourceCulture);
            }
        }
        
        public static string RoleNameColumn {
            get {
                return ResourceManager.GetString("RoleNameColumn", resourceCulture);
            }
        }
        
        public static string RoleNotificationsHeaderText {
            get {
                return ResourceManager.GetString("RoleNotificationsHeaderText", resourceCulture);
            }
        }
        
        public static string Roles {
            get {
                return ResourceManager.GetString("Roles", resourceCulture);
            }
        }
        
        public static string RolesSelectedCount {
            get {
                return ResourceManager.GetString("RolesSelectedCount", resourceCulture);
            }
        }
        
        public static string SelectedRoleDelete {
            get {
                return ResourceManager.GetString("SelectedRoleDelete", resourceCulture);
            }
        }
        
        public static string SelectedRoleDeleteSingle {
            get {
                return ResourceManager.GetString("SelectedRoleDeleteSingle", resourceCulture);
            }
        }
        
        public static string ShowDashboard {
            get {
                return ResourceManager.GetString("ShowDashboard", resourceCulture);
            }
        }
        
        public static string Tags {
            get {
                return ResourceManager.GetString("Tags", resourceCulture);
            }
        }
        
        public static string TimeStampColumn {
            get {
                return ResourceManager.GetString("TimeStampColumn", resourceCulture);
            }
        }
        
        public static string ValidTimeStamp {
            get {
                return ResourceManager.GetString("ValidTimeStamp", resourceCulture);
            }
        }
    }
}
