/*
 * Holds the string keys for stored user and UI settings, plus default values for some of them. The
 * keys fall into groups: grid widths, grid column layouts, recent documents per module, module
 * widgets, rights inherit and overwrite flags, and footer state per module. There are also single
 * settings such as the last module or the module order. Every key's value equals its own
 * identifier, whether it is written with nameof or as a literal.
 */
namespace PsrClientLayer.Utils
{
    public static class SystemOptions
    {
        /// <summary>
        /// Written with nameof, so renaming the constant also changes its string value; the literal
        /// keys keep their text when the identifier is renamed.
        /// </summary>
        public const string QuickStartGalleryActions = nameof(QuickStartGalleryActions);
        public const string FilterPanelWidth = "FilterPanelWidth";
        /// <summary>
        /// Fallback paired with FilterPanelWidth; it is the only default in this class that is not
        /// a bool.
        /// </summary>
        public const double FilterPanelWidthDefault = 280d;

        /// <summary>
        /// Grid width keys, one per list view; not every view here also has a column key below, and
        /// some names drop the List part, such as ForwardingRuleGridWidth.
        /// </summary>
        public const string PasswordListGridWidth = nameof(PasswordListGridWidth);
        /// <summary>
        /// Sits among the width keys, but its name does not end in GridWidth and it has no default
        /// constant.
        /// </summary>
        public const string RecordExpiredShowDays = nameof(RecordExpiredShowDays);
        public const string OrganisationUnitListGridWidth = nameof(OrganisationUnitListGridWidth);
        public const string RoleListGridWidth = nameof(RoleListGridWidth);
        public const string FormularListGridWidth = nameof(FormularListGridWidth);
        public const string DocumentListGridWidth = nameof(DocumentListGridWidth);
        public const string ApplicationsListGridWidth = nameof(ApplicationsListGridWidth);
        public const string NotificationsListGridWidth = nameof(NotificationsListGridWidth);
        public const string LogbookListGridWidth = nameof(LogbookListGridWidth);
        public const string DiscoveryServiceListGridWidth = nameof(DiscoveryServiceListGridWidth);
        public const string ActiveDirectoryProfileListGridWidth = nameof(ActiveDirectoryProfileListGridWidth);
        /// <summary>
        /// Named ReportQueryConfig here but QueryConfig in the column key, so the two cannot be
        /// built from one shared prefix.
        /// </summary>
        public const string ReportQueryConfigListGridWidth = nameof(ReportQueryConfigListGridWidth);
        public const string PoliciesListGridWidth = nameof(PoliciesListGridWidth);
        public const string SealTemplateListGridWidth = nameof(SealTemplateListGridWidth);
        public const string SystemTaskListGridWidth = nameof(SystemTaskListGridWidth);
        public const string ForwardingRuleGridWidth = nameof(ForwardingRuleGridWidth);
        public const string PasswordResetListGridWidth = nameof(PasswordResetListGridWidth);

        /// <summary>
        /// Column layout keys; PasswordResetGridColumns lacks the List part that
        /// PasswordResetListGridWidth has, so refer to each key by its constant rather than by a
        /// naming pattern.
        /// </summary>
        public const string PasswordListGridColumns = nameof(PasswordListGridColumns);
        public const string DocumentListGridColumns = nameof(DocumentListGridColumns);
        public const string RoleListGridColumns = nameof(RoleListGridColumns);
        public const string NotificationListGridColumns = nameof(NotificationListGridColumns);
        public const string FormularListGridColumns = nameof(FormularListGridColumns);
        public const string ApplicationsListGridColumns = nameof(ApplicationsListGridColumns);
        public const string PasswordResetGridColumns = nameof(PasswordResetGridColumns);
        public const string ActiveDirectoryProfileListGridColumns = nameof(ActiveDirectoryProfileListGridColumns);
        public const string QueryConfigListGridColumns = nameof(QueryConfigListGridColumns);
        public const string SystemTaskListGridColumns = nameof(SystemTaskListGridColumns);
        public const string ForwardingRuleListGridColumns = nameof(ForwardingRuleListGridColumns);

        /// <summary>
        /// Recent-documents keys, one per module, written as literals, so their stored text stays
        /// fixed even if an identifier is renamed.
        /// </summary>
        public const string PasswordModuleLastDocuments = "PasswordModuleLastDocuments";
        public const string DocumentModuleLastDocuments = "DocumentModuleLastDocuments";
        public const string NotificationModuleLastDocuments = "NotificationModuleLastDocuments";
        public const string LogbookModuleLastDocuments = "LogbookModuleLastDocuments";
        public const string OrganisationUnitModuleLastDocuments = "OrganisationUnitModuleLastDocuments";
        public const string RoleModuleLastDocuments = "RoleModuleLastDocuments";
        public const string FormularModuleLastDocuments = "FormularModuleLastDocuments";
        public const string ApplicationModuleLastDocuments = "ApplicationModuleLastDocuments";
        public const string PasswordResetModuleLastDocuments = "PasswordResetModuleLastDocuments";
        public const string DiscoveryServiceModuleLastDocuments = "DiscoveryServiceModuleLastDocuments";

        /// <summary>
        /// Widget keys use plural module names, such as OrganisationUnitsModuleWidgets and
        /// DocumentsModuleWidgets, where the last-documents keys use singular ones.
        /// </summary>
        public const string PasswordModuleWidgets = "PasswordModuleWidgets";
        public const string OrganisationUnitsModuleWidgets = "OrganisationUnitsModuleWidgets";
        public const string RolesModuleWidgets = "RolesModuleWidgets";
        public const string FormularModuleWidgets = "FormularModuleWidgets";
        public const string DocumentsModuleWidgets = "DocumentsModuleWidgets";
        public const string NotificationsModuleWidgets = "NotificationsModuleWidgets";
        public const string LogbookModuleWidgets = "LogbookModuleWidgets";

        /// <summary>
        /// Single settings that have no default constant in this class, so any fallback must come
        /// from the caller.
        /// </summary>
        public const string LastModule = "LastModule";
        public const string ActiveDirectorySyncAfterImport = "ActiveDirectorySyncAfterImport";
        public const string LastGeneratorConfiguration = "LastGeneratorConfiguration";
        public const string LastOfflineViewerExportConfiguration = "LastOfflineViewerExportConfiguration";

        /// <summary>
        /// Each rights flag pairs with a Default constant; in this group only
        /// ContainerInheritRightsDefault is true, and every other inherit and overwrite default is
        /// false.
        /// </summary>
        public const string ContainerInheritRights = "ContainerInheritRights";
        public const bool ContainerInheritRightsDefault = true;
        public const string ContainerOverwriteRights = "ContainerOverwriteRights";
        public const bool ContainerOverwriteRightsDefault = false;
        public const string OrganisationUnitModuleInheritRights = "OrganisationUnitModuleInheritRights";
        public const bool OrganisationUnitModuleInheritRightsDefault = false;
        public const string OrganisationUnitModuleOverwriteRights = "OrganisationUnitModuleOverwriteRights";
        public const bool OrganisationUnitModuleOverwriteRightsDefault = false;
        public const string OtherInheritRights = "OtherInheritRights";
        public const bool OtherInheritRightsDefault = false;
        public const string OtherOverwriteRights = "OtherOverwriteRights";
        public const bool OtherOverwriteRightsDefault = false;

        /// <summary>
        /// QuickViewShowPasswordValueDefault is true, while the two flags after it default to
        /// false.
        /// </summary>
        public const string QuickViewShowPasswordValue = "QuickViewShowPasswordValue";
        public const bool QuickViewShowPasswordValueDefault = true;
        public const string ClearUserInputFieldAfterAdd = nameof(ClearUserInputFieldAfterAdd);
        public const bool ClearUserInputFieldAfterAddDefault = false;
        public const string DataSearchSequentialAddMode = nameof(DataSearchSequentialAddMode);
        public const bool DataSearchSequentialAddModeDefault = false;

        /// <summary>
        /// Footer-collapsed keys, one per module; FooterCollapsedDocuments omits the Module suffix
        /// that the others carry.
        /// </summary>
        public const string FooterCollapsedPasswordModule = nameof(FooterCollapsedPasswordModule);
        public const string FooterCollapsedDiscoveryServiceModule = nameof(FooterCollapsedDiscoveryServiceModule);
        public const string FooterCollapsedDocuments = nameof(FooterCollapsedDocuments);
        public const string FooterCollapsedOrganisationUnitModule = nameof(FooterCollapsedOrganisationUnitModule);
        public const string FooterCollapsedRoleModule = nameof(FooterCollapsedRoleModule);
        public const string FooterCollapsedFormularModule = nameof(FooterCollapsedFormularModule);
        public const string FooterCollapsedApplicationModule = nameof(FooterCollapsedApplicationModule);
        public const string FooterCollapsedLogbookModule = nameof(FooterCollapsedLogbookModule);
        public const string FooterCollapsedNotificationsModule = nameof(FooterCollapsedNotificationsModule);
        public const string FooterCollapsedPasswordResetModule = nameof(FooterCollapsedPasswordResetModule);

        /// <summary>
        /// Footer detail keys cover the same ten modules as the collapsed keys above, but the
        /// documents key is spelled FooterSelectedDetailDocumentsModule.
        /// </summary>
        public const string FooterSelectedDetailPasswordModule = nameof(FooterSelectedDetailPasswordModule);
        public const string FooterSelectedDetailDocumentsModule = nameof(FooterSelectedDetailDocumentsModule);
        public const string FooterSelectedDetailOrganisationUnitModule = nameof(FooterSelectedDetailOrganisationUnitModule);
        public const string FooterSelectedDetailRoleModule = nameof(FooterSelectedDetailRoleModule);
        public const string FooterSelectedDetailFormularModule = nameof(FooterSelectedDetailFormularModule);
        public const string FooterSelectedDetailApplicationModule = nameof(FooterSelectedDetailApplicationModule);
        public const string FooterSelectedDetailLogbookModule = nameof(FooterSelectedDetailLogbookModule);
        public const string FooterSelectedDetailNotificationsModule = nameof(FooterSelectedDetailNotificationsModule);
        public const string FooterSelectedDetailPasswordResetModule = nameof(FooterSelectedDetailPasswordResetModule);
        public const string FooterSelectedDetailDiscoveryServiceModule = nameof(FooterSelectedDetailDiscoveryServiceModule);
            

        public const string OpenQuickSearchInNewTab = nameof(OpenQuickSearchInNewTab);

        /// <summary>
        /// ModuleOrder and MaxModulesCount are separate keys; this class holds no default or limit
        /// value for either.
        /// </summary>
        public const string ModuleOrder = nameof(ModuleOrder);
        public const string MaxModulesCount = nameof(MaxModulesCount);

        /// <summary>
        /// Like ModuleOrder, this key and LastFormSelection have no default constant in this class.
        /// </summary>
        public const string IsFilterModeSelected = nameof(IsFilterModeSelected);

        /// <summary>
        /// Every value here is a const, so it is compiled into referencing code; changing a key's
        /// text takes effect in other assemblies only after they are rebuilt.
        /// </summary>
        public const string LastFormSelection = nameof(LastFormSelection);
    }
}
