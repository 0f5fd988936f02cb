/*
 * Names the groups a list filter can contain. Values are implicit, counting up from 0 for
 * ListFilterGroupContent in declaration order, so inserting a member shifts every later value;
 * ListFilterGroupValidState ends the list at 27.
 */
namespace PsrClientLayer.Enums
{
    public enum ListFilterGroupType
    {
        ListFilterGroupContent,
        ListFilterGroupDataObject,
        ListFilterGroupDocumentExtension,
        ListFilterGroupForm,
        ListFilterGroupLogbookEvent,
        ListFilterGroupOrganisationUnit,
        ListFilterGroupOrganisationUnitType,
        ListFilterGroupRight,
        ListFilterGroupTag,
        ListFilterGroupLogbook,
        ListFilterGroupTrigger,
        ListFilterGroupTriggerRead,
        ListFilterGroupTriggerType,
        ListFilterGroupApplicationType,
        ListFilterGroupSealType,
        ListFilterGroupFavourite,
        ListFilterGroupDeactivated,
        ListFilterGroupHasTag,
        ListFilterGroupRightTemplate,
        ListFilterGroupHasLock,
        /// <summary>
        /// The six discovered account source groups take the values 20 to 25.
        /// </summary>
        ListFilterGroupDiscoveredAccountSourceTypes,
        ListFilterGroupDiscoveredAccountSourceResetImportance,
        ListFilterGroupDiscoveredAccountSourceTransferedToContainer,
        ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset,
        ListFilterGroupDiscoveredAccountSourceResetable,
        ListFilterGroupDiscoveredAccountSourceTask,
        ListFilterGroupCredentialCheckResult,
        ListFilterGroupValidState,
    }
}
