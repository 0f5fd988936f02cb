/*
 * Option category identifiers, one public const string each, where every value repeats its
 * identifier exactly. Two entries are marked Obsolete and kept beside their replacements. Their
 * strings differ from the replacements' strings, so old and new names are not equal when compared
 * as text.
 */
namespace WelroDex
{
    public static class OptionCategorys
    {
        public const string OptionCategoryCommon = "OptionCategoryCommon";

        public const string OptionCategoryDisplay = "OptionCategoryDisplay";

        public const string OptionCategoryRightTemplates = "OptionCategoryRightTemplates";

        public const string OptionCategoryReadingArea = "OptionCategoryReadingArea";

        public const string OptionCategoryDashboard = "OptionCategoryDashboard";

        public const string OptionCategoryBrowser = "OptionCategoryBrowser";

        public const string OptionCategoryRecord = "OptionCategoryRecord";

        public const string OptionCategorySecurity = "OptionCategorySecurity";

        public const string OptionCategoryConfig = "OptionCategoryConfig";

        public const string OptionCategoryClipboard = "OptionCategoryClipboard";

        public const string OptionCategoryRights = "OptionCategoryRights";

        public const string OptionCategoryOfflineMode = "OptionCategoryOfflineMode";

        public const string OptionCategoryKeyboardShortcuts = "OptionCategoryKeyboardShortcuts";

        public const string OptionCategoryDocuments = "OptionCategoryDocuments";

        public const string OptionCategoryRealtimeRefresh = "OptionCategoryRealtimeRefresh";

        public const string OptionCategoryFilter = "OptionCategoryFilter";

        public const string OptionCategoryPrint = "OptionCategoryPrint";

        public const string OptionCategorySso = "OptionCategorySso";

        public const string OptionCategoryFooter = "OptionCategoryFooter";

        public const string OptionCategoryShowNotificationAction = "OptionCategoryShowNotificationAction";

        public const string OptionCategoryAuthentication = "OptionCategoryAuthentication";

        /// <summary>
        /// Referencing this raises an obsolete warning that names OptionCategoryProxy, but the
        /// value stays "OptionCategoryProxyUpdateCheck", so a string comparison treats the two as
        /// different categories.
        /// </summary>
        [System.Obsolete("Use 'OptionCategoryProxy' instead")]
        public const string OptionCategoryProxyUpdateCheck = "OptionCategoryProxyUpdateCheck";

        public const string OptionCategoryProxy = "OptionCategoryProxy";

        /// <summary>
        /// The obsolete message points to OptionCategorySecurity, yet this keeps its own distinct
        /// value and does not match that category in a string comparison.
        /// </summary>
        [System.Obsolete("Use 'OptionCategorySecurity' instead")]
        public const string OptionCategoryUserRightOptionSecurity = "OptionCategoryUserRightOptionSecurity";

        /// <summary>
        /// All five keys starting with OptionCategoryUserRight share that prefix, including the
        /// obsolete security one above, so a prefix match on it finds the whole group.
        /// </summary>
        public const string OptionCategoryUserRightOptionVisibility = "OptionCategoryUserRightOptionVisibility";

        public const string OptionCategoryUserRightOptionDataFooterVisibility = "OptionCategoryUserRightOptionDataFooterVisibility";

        public const string OptionCategoryUserRightSystemTask = "OptionCategoryUserRightSystemTask";

        public const string OptionCategoryUserRightAddObject = "OptionCategoryUserRightAddObject";

        public const string OptionCategoryMobileSync = "OptionCategoryMobileSync";

        public const string OptionCategoryPasswordReset = "OptionCategoryPasswordReset";
    }
}
