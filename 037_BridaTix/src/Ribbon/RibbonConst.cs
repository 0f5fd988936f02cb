/*
 * String keys for ribbon pages, groups and split buttons, so callers name ribbon items through
 * shared constants rather than literals. Each value equals its field name, and the Page, Group or
 * SplitButton prefix marks the item kind. Because these are const, their values are copied into
 * any assembly that uses them at compile time, so changing a value requires rebuilding those
 * callers or the keys will no longer match.
 */
namespace BridaTix.Ribbon
{
  public static class RibbonConst
  {
    /// <summary>
    /// Page keys, each naming one ribbon page.
    /// </summary>
    public const string PageStart = "PageStart";
    public const string PageView = "PageView";
    public const string PageRightTemplate = "PageRightTemplate";
    public const string PageTag = "PageTag";
    public const string PageDashboard = "PageDashboard";

    /// <summary>
    /// Group keys; a group is addressed by this string, so two groups must not share a value or
    /// lookups would hit the wrong one.
    /// </summary>
    public const string GroupNew = "GroupNew";
    public const string GroupActions = "GroupActions";
    public const string GroupRights = "GroupRights";
    public const string GroupExtras = "GroupExtras";
    public const string GroupPassword = "GroupPassword";
    public const string GroupClipboard = "GroupClipboard";
    public const string GroupStart = "GroupStart";
    public const string GroupOpen = "GroupOpen";
    public const string GroupLegitimates = "GroupLegitimates";
    public const string GroupRightTemplate = "GroupRightTemplate";
    public const string GroupSettings = "GroupSettings";
    public const string GroupActiveDirectory = "GroupActiveDirectory";
    public const string GroupSecurity = "GroupSecurity";
    public const string GroupEdit = "GroupEdit";
    public const string GroupDocument = "GroupDocument";
    public const string GroupFormFields = "GroupFormFields";
    public const string GroupMove = "GroupMove";
    public const string GroupRdp = "GroupRdp";
    public const string GroupSsh = "GroupSsh";
    public const string GroupSso = "GroupSso";
    public const string GroupDashboard = "GroupDashboard";
    public const string GroupAddWidget = "GroupAddWidget";
    public const string GroupScripts = "GroupScripts";
    public const string GroupConnectedPasswords = "GroupConnectedPasswords";
    public const string GroupDebug = "GroupDebug";
    public const string GroupHistory = "GroupHistory";
    public const string GroupFullscreen = "GroupFullscreen";
    public const string GroupPasswordReset = "GroupPasswordReset";
    public const string GroupOptionChanges = "GroupOptionChanges";

    /// <summary>
    /// Split button keys, used in the same way as group keys.
    /// </summary>
    public const string SplitButtonRights = "SplitButtonRights";
    public const string SplitButtonExternalLink = "SplitButtonExternalLink";
    public const string SplitButtonOrganisationUnit = "SplitButtonOrganisationUnit";
    public const string SplitButtonDocuments = "SplitButtonDocuments";
    public const string SplitButtonApplications = "SplitButtonApplications";
    public const string SplitButtonExport = "SplitButtonExport";
    public const string SplitButtonPrint = "SplitButtonPrint";
    public const string SplitButtonLanguage = "SplitButtonLanguage";
    public const string SplitButtonPasswords = "SplitButtonPasswords";

    /// <summary>
    /// Has no Page, Group or SplitButton prefix and stands apart from the three lists above.
    /// </summary>
    public const string BaseGroupRightTemplates = "BaseGroupRightTemplates";
  }
}
