#pragma warning disable 1591

namespace AlleLio.Language {
    /// <summary>Strongly-typed resource class for localized strings.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DataRightViewResource {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DataRightViewResource() {
        }

        /// <summary>Returns the cached ResourceManager instance used by this class.</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AlleLio.Language.DataRightViewResource", typeof(DataRightViewResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>Overrides the current thread's CurrentUICulture property for all resource lookups using this strongly typed resource class.</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Actions {
            get {
                return ResourceManager.GetString("Actions", resourceCulture);
            }
        }

        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }

        public static string AddRightsTitle {
            get {
                return ResourceManager.GetString("AddRightsTitle", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CanNotEditDataRightKey {
            get {
                return ResourceManager.GetString("CanNotEditDataRightKey", resourceCulture);
            }
        }

        public static string CaptchaNotMatchErrorDescription {
            get {
                return ResourceManager.GetString("CaptchaNotMatchErrorDescription", resourceCulture);
            }
        }

        public static string CaptchaNotMatchErrorTitle {
            get {
                return ResourceManager.GetString("CaptchaNotMatchErrorTitle", resourceCulture);
            }
        }

        public static string ClearValidTime {
            get {
                return ResourceManager.GetString("ClearValidTime", resourceCulture);
            }
        }

        public static string Clipboard {
            get {
                return ResourceManager.GetString("Clipboard", resourceCulture);
            }
        }

        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }

        public static string ContinueAlthoughSealed {
            get {
                return ResourceManager.GetString("ContinueAlthoughSealed", resourceCulture);
            }
        }

        public static string ContinueAlthoughSealedCaptcha {
            get {
                return ResourceManager.GetString("ContinueAlthoughSealedCaptcha", resourceCulture);
            }
        }

        public static string ContinueAlthoughSealedExpand {
            get {
                return ResourceManager.GetString("ContinueAlthoughSealedExpand", resourceCulture);
            }
        }

        public static string ContinueAlthoughSealedOverwrite {
            get {
                return ResourceManager.GetString("ContinueAlthoughSealedOverwrite", resourceCulture);
            }
        }

        public static string CopyRights {
            get {
                return ResourceManager.GetString("CopyRights", resourceCulture);
            }
        }

        public static string CurrentUserWillBeAddedLater {
            get {
                return ResourceManager.GetString("CurrentUserWillBeAddedLater", resourceCulture);
            }
        }

        public static string CurrentView {
            get {
                return ResourceManager.GetString("CurrentView", resourceCulture);
            }
        }

        public static string DataRightKey {
            get {
                return ResourceManager.GetString("DataRightKey", resourceCulture);
            }
        }

        public static string DataRightTitle {
            get {
                return ResourceManager.GetString("DataRightTitle", resourceCulture);
            }
        }

        public static string DataRightWithoutRightRightTitle {
            get {
                return ResourceManager.GetString("DataRightWithoutRightRightTitle", resourceCulture);
            }
        }

        public static string DeleteSealSelection {
            get {
                return ResourceManager.GetString("DeleteSealSelection", resourceCulture);
            }
        }

        public static string Discard {
            get {
                return ResourceManager.GetString("Discard", resourceCulture);
            }
        }

        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        public static string EditPermissionsAlthough {
            get {
                return ResourceManager.GetString("EditPermissionsAlthough", resourceCulture);
            }
        }

        public static string EditTempRightsTo {
            get {
                return ResourceManager.GetString("EditTempRightsTo", resourceCulture);
            }
        }

        public static string ErrorInvalidDate {
            get {
                return ResourceManager.GetString("ErrorInvalidDate", resourceCulture);
            }
        }

        public static string ErrorInvalidTemplateContent {
            get {
                return ResourceManager.GetString("ErrorInvalidTemplateContent", resourceCulture);
            }
        }

        public static string ErrorInvalidTemplateTitle {
            get {
                return ResourceManager.GetString("ErrorInvalidTemplateTitle", resourceCulture);
            }
        }

        public static string Everyone {
            get {
                return ResourceManager.GetString("Everyone", resourceCulture);
            }
        }

        public static string ExpandRights {
            get {
                return ResourceManager.GetString("ExpandRights", resourceCulture);
            }
        }

        public static string Extra {
            get {
                return ResourceManager.GetString("Extra", resourceCulture);
            }
        }

        public static string GroupSeal {
            get {
                return ResourceManager.GetString("GroupSeal", resourceCulture);
            }
        }

        public static string HasRightKeyTooltip {
            get {
                return ResourceManager.GetString("HasRightKeyTooltip", resourceCulture);
            }
        }

        public static string Inherit {
            get {
                return ResourceManager.GetString("Inherit", resourceCulture);
            }
        }

        public static string InheritAndOverwriteWarningMessage {
            get {
                return ResourceManager.GetString("InheritAndOverwriteWarningMessage", resourceCulture);
            }
        }

        public static string InheritOrOverwriteWarningTitle {
            get {
                return ResourceManager.GetString("InheritOrOverwriteWarningTitle", resourceCulture);
            }
        }

        public static string InheritWarningMessage {
            get {
                return ResourceManager.GetString("InheritWarningMessage", resourceCulture);
            }
        }

        public static string ItemAddSeal {
            get {
                return ResourceManager.GetString("ItemAddSeal", resourceCulture);
            }
        }

        public static string ItemDeleteRightTemplate {
            get {
                return ResourceManager.GetString("ItemDeleteRightTemplate", resourceCulture);
            }
        }

        public static string ItemEditSeal {
            get {
                return ResourceManager.GetString("ItemEditSeal", resourceCulture);
            }
        }

        public static string ItemOverwriteRightTemplate {
            get {
                return ResourceManager.GetString("ItemOverwriteRightTemplate", resourceCulture);
            }
        }

        public static string ItemSaveRightTemplate {
            get {
                return ResourceManager.GetString("ItemSaveRightTemplate", resourceCulture);
            }
        }

        public static string ItemSealRequestPermission {
            get {
                return ResourceManager.GetString("ItemSealRequestPermission", resourceCulture);
            }
        }

        public static string ItemSealRequestReaction {
            get {
                return ResourceManager.GetString("ItemSealRequestReaction", resourceCulture);
            }
        }

        public static string ItemSealTemplate {
            get {
                return ResourceManager.GetString("ItemSealTemplate", resourceCulture);
            }
        }

        public static string ItemSelectRightTemplate {
            get {
                return ResourceManager.GetString("ItemSelectRightTemplate", resourceCulture);
            }
        }

        public static string LoadingText {
            get {
                return ResourceManager.GetString("LoadingText", resourceCulture);
            }
        }

        public static string MultiEditRibbonAdd {
            get {
                return ResourceManager.GetString("MultiEditRibbonAdd", resourceCulture);
            }
        }

        public static string MultiEditRibbonDelete {
            get {
                return ResourceManager.GetString("MultiEditRibbonDelete", resourceCulture);
            }
        }

        public static string MultiRightEditCanceled {
            get {
                return ResourceManager.GetString("MultiRightEditCanceled", resourceCulture);
            }
        }

        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }

        public static string OpenOrganisationUnitUser {
            get {
                return ResourceManager.GetString("OpenOrganisationUnitUser", resourceCulture);
            }
        }

        public static string OpenQuickDisplay {
            get {
                return ResourceManager.GetString("OpenQuickDisplay", resourceCulture);
            }
        }

        public static string OpenRole {
            get {
                return ResourceManager.GetString("OpenRole", resourceCulture);
            }
        }

        public static string OrganisationUnitAdd {
            get {
                return ResourceManager.GetString("OrganisationUnitAdd", resourceCulture);
            }
        }

        public static string OrganisationUnitRemove {
            get {
                return ResourceManager.GetString("OrganisationUnitRemove", resourceCulture);
            }
        }

        public static string Override {
            get {
                return ResourceManager.GetString("Override", resourceCulture);
            }
        }

        public static string OverwriteRights {
            get {
                return ResourceManager.GetString("OverwriteRights", resourceCulture);
            }
        }

        public static string OverwriteRightsMessage {
            get {
                return ResourceManager.GetString("OverwriteRightsMessage", resourceCulture);
            }
        }

        public static string OverwriteRightsTitle {
            get {
                return ResourceManager.GetString("OverwriteRightsTitle", resourceCulture);
            }
        }

        public static string OverwriteWarningMessage {
            get {
                return ResourceManager.GetString("OverwriteWarningMessage", resourceCulture);
            }
        }

        public static string OwnerRight {
            get {
                return ResourceManager.GetString("OwnerRight", resourceCulture);
            }
        }

        public static string OwnerRightAndTemporaryRightOnSameTimeNotPossible {
            get {
                return ResourceManager.GetString("OwnerRightAndTemporaryRightOnSameTimeNotPossible", resourceCulture);
            }
        }

        public static string PasteRights {
            get {
                return ResourceManager.GetString("PasteRights", resourceCulture);
            }
        }

        public static string QuickDisplayTitle {
            get {
                return ResourceManager.GetString("QuickDisplayTitle", resourceCulture);
            }
        }

        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }

        public static string RightInheritanceToConnectedPasswordsCancel {
            get {
                return ResourceManager.GetString("RightInheritanceToConnectedPasswordsCancel", resourceCulture);
            }
        }

        public static string RightInheritanceToConnectedPasswordsMessage {
            get {
                return ResourceManager.GetString("RightInheritanceToConnectedPasswordsMessage", resourceCulture);
            }
        }

        public static string RightInheritanceToConnectedPasswordsTitle {
            get {
                return ResourceManager.GetString("RightInheritanceToConnectedPasswordsTitle", resourceCulture);
            }
        }

        public static string RightProtected {
            get {
                return ResourceManager.GetString("RightProtected", resourceCulture);
            }
        }

        public static string RightReadForAll {
            get {
                return ResourceManager.GetString("RightReadForAll", resourceCulture);
            }
        }

        public static string Rights {
            get {
                return ResourceManager.GetString("Rights", resourceCulture);
            }
        }

        public static string RightsAll {
            get {
                return ResourceManager.GetString("RightsAll", resourceCulture);
            }
        }

        public static string RightTemplate {
            get {
                return ResourceManager.GetString("RightTemplate", resourceCulture);
            }
        }

        public static string RightTemplateDelete {
            get {
                return ResourceManager.GetString("RightTemplateDelete", resourceCulture);
            }
        }

        public static string RightTemplateOverwrite {
            get {
                return ResourceManager.GetString("RightTemplateOverwrite", resourceCulture);
            }
        }

        public static string RightTemplateSave {
            get {
                return ResourceManager.GetString("RightTemplateSave", resourceCulture);
            }
        }

        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        public static string SaveRightErrorReason {
            get {
                return ResourceManager.GetString("SaveRightErrorReason", resourceCulture);
            }
        }

        public static string SaveRightsError {
            get {
                return ResourceManager.GetString("SaveRightsError", resourceCulture);
            }
        }

        public static string SaveRightsErrorAffectsType {
            get {
                return ResourceManager.GetString("SaveRightsErrorAffectsType", resourceCulture);
            }
        }

        public static string SaveRightsErrorTitle {
            get {
                return ResourceManager.GetString("SaveRightsErrorTitle", resourceCulture);
            }
        }

        public static string SaveRightsForItem {
            get {
                return ResourceManager.GetString("SaveRightsForItem", resourceCulture);
            }
        }

        public static string SaveRightsPrepareItems {
            get {
                return ResourceManager.GetString("SaveRightsPrepareItems", resourceCulture);
            }
        }

        public static string SaveRightsTaskName {
            get {
                return ResourceManager.GetString("SaveRightsTaskName", resourceCulture);
            }
        }

        public static string SaveRightTemplateDescription {
            get {
                return ResourceManager.GetString("SaveRightTemplateDescription", resourceCulture);
            }
        }

        public static string SealedWarningMulti {
            get {
                return ResourceManager.GetString("SealedWarningMulti", resourceCulture);
            }
        }

        public static string SealedWarningSingle {
            get {
                return ResourceManager.GetString("SealedWarningSingle", resourceCulture);
            }
        }

        public static string SealedWarningSingleTypeRole {
            get {
                return ResourceManager.GetString("SealedWarningSingleTypeRole", resourceCulture);
            }
        }

        public static string SealedWarningSingleTypeUser {
            get {
                return ResourceManager.GetString("SealedWarningSingleTypeUser", resourceCulture);
            }
        }

        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        public static string SecurityWarning {
            get {
                return ResourceManager.GetString("SecurityWarning", resourceCulture);
            }
        }

        public static string SelectedRightTemplateDelete {
            get {
                return ResourceManager.GetString("SelectedRightTemplateDelete", resourceCulture);
            }
        }

        public static string SelectedRightTemplateOverwrite {
            get {
                return ResourceManager.GetString("SelectedRightTemplateOverwrite", resourceCulture);
            }
        }

        public static string SelectedRightTemplateSave {
            get {
                return ResourceManager.GetString("SelectedRightTemplateSave", resourceCulture);
            }
        }

        public static string SetFilterFromRightsDescription {
            get {
                return ResourceManager.GetString("SetFilterFromRightsDescription", resourceCulture);
            }
        }

        public static string SetValidTime {
            get {
                return ResourceManager.GetString("SetValidTime", resourceCulture);
            }
        }

        public static string SkipSealedPasswords {
            get {
                return ResourceManager.GetString("SkipSealedPasswords", resourceCulture);
            }
        }

        public static string TempRight {
            get {
                return ResourceManager.GetString("TempRight", resourceCulture);
            }
        }

        public static string UsersAndRoles {
            get {
                return ResourceManager.GetString("UsersAndRoles", resourceCulture);
            }
        }

        public static string ValidDateFormatFrom {
            get {
                return ResourceManager.GetString("ValidDateFormatFrom", resourceCulture);
            }
        }

        public static string ValidDateFormatFromTo {
            get {
                return ResourceManager.GetString("ValidDateFormatFromTo", resourceCulture);
            }
        }

        public static string ValidDateFormatTo {
            get {
                return ResourceManager.GetString("ValidDateFormatTo", resourceCulture);
            }
        }

        public static string ValidPeriod {
            get {
                return ResourceManager.GetString("ValidPeriod", resourceCulture);
            }
        }

        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
