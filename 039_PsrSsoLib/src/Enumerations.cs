/*
 * Enumerations for SSO configuration: how fields are assigned, which kinds of steps are executed,
 * and how script input is sent.
 */
namespace PsrSsoLib
{
    /// <summary>
    /// Members use default numbering starting at 0, so reordering them changes their numeric
    /// values.
    /// </summary>
    public enum SsoConfigMode
    {
        SsoConfigModeAssignByElement,
        SsoConfigModeAssignByPositionDeprecated,
        SsoConfigModeAssignByPosition
    }

    public enum SsoExecuteItemType
    {
        SsoExecuteItemTypeScript,
        SsoExecuteItemTypeContainerItem,
        SsoExecuteItemTypeContainerItemType,
        SsoExecuteItemTypeClick,
        SsoExecuteItemTypeContainerItemName,
        SsoExecuteItemTypeSleep,
        SsoExecuteItemCheck,
        SsoExecuteItemUncheck,
        SsoExecuteItemSelectAll
    }

    public enum SsoScriptMethod
    {
        SsoScriptMethodInputSimulator,
        SsoScriptMethodSendKeys,
        SsoScriptMethodNone
    }
}
