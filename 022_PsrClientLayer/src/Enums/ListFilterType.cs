/*
 * Names the list a filter applies to. Values count from 0 in declaration order, so
 * ListFilterTypeDiscoveryService is 12.
 */
namespace PsrClientLayer.Enums
{
    public enum ListFilterType
    {
        ListFilterTypeContainerPassword,
        ListFilterTypeContainerFormular,
        ListFilterTypeContainerDocument,
        ListFilterTypeRole,
        ListFilterTypeOrganiastionUnit,
        ListFilterTypeNotification,
        ListFilterTypeDataRights,
        ListFilterTypeLogbook,
        ListFilterTypeApplication,
        ListFilterTypePasswordReset,
        ListFilterTypeSealTemplate,
        ListFilterTypeTags,
        ListFilterTypeDiscoveryService,
    }
}
