/*
 * Declares the enumerations that classify entity object kinds, label progress steps of
 * long-running operations by area, count policy categories and tell FIDO2 token actions apart by
 * client. A member with no explicit value takes the previous member's value plus one, or zero if
 * it is first, so each enum's numbers depend on declaration order.
 */
namespace AlleRo
{

    /// <summary>
    /// Numbered implicitly from zero, so EntityObjectTypeUnknown is 0 and is the default value of
    /// an unset field. Inserting a member anywhere but the end shifts every later value:
    /// EntityObjectTypeSeal is 7 only while seven members precede it.
    /// </summary>
    public enum JalrotorEntityObjectType
    {
        EntityObjectTypeUnknown,
        EntityObjectTypePassword,
        EntityObjectTypeFormular,
        EntityObjectTypeDocument,
        EntityObjectTypeRole,
        EntityObjectTypeUser,
        EntityObjectTypeGroup,
        EntityObjectTypeSeal,

        EntityObjectTriggerAlert,
        EntityObjectLogbookEntry,

        EntityObjectTypeContainerItem,

        EntityObjectTypeActiveDirectoryProfile,
        EntityObjectTypeSystemTask,
        EntityObjectTypeApplication,

        EntityObjectTypeMultiFactorAuthenticator,

        EntityObjectTypeTag,
        EntityObjectTypePolicy,

        EntityObjectTypeReportQueryConfig,

        EntityObjectServerKey,
        EntityObjectPasswordReset,

        EntityObjectTypeTemplateGroup,
        EntityObjectTypeSealTemplate,
        EntityObjectTypeDiscoveredContainer,
        EntityObjectTypeDiscoveredContainerItem,
        EntityObjectTypeDataImage,
    }

    /// <summary>
    /// Undifined is 0 and the default. The other codes form blocks by area, starting near multiples
    /// of 10000: 0x2710 is 10000, 0x4E21 is 20001, 0x7531 is 30001, 0x9C41 is 40001, 0xC350 is
    /// 50000 and 0xEA60 is 60000.
    /// </summary>
    public enum JalrotorProgressCode
    {
        Undifined = 0,

        //LoadingActiveDirectory
        ActiveDirectoryLoadingProfile       = 0x2710,   //10'000
        ActiveDirectorySavingProfileConfig  = 0x2711,
        ActiveDirectoryGeneratingSummary    = 0x2712,
        ActiveDirectoryLoadingImportData    = 0x2713,
        ActiveDirectoryLoadingSyncData      = 0x2714,
        ActiveDirectoryLoadingSummaryData   = 0x2715,
        ActiveDirectoryChangeData           = 0x2716,

        ActiveDirectoryAddJalrotorGroup          = 0x2717,
        ActiveDirectoryAddJalrotorUser           = 0x2718,
        ActiveDirectoryAddJalrotorRole           = 0x2719,

        ActiveDirectoryUpdateJalrotorGroup       = 0x271A,
        ActiveDirectoryUpdateJalrotorUser        = 0x271B,
        ActiveDirectoryUpdateJalrotorRole        = 0x271C,

        ActiveDirectoryRemoveJalrotorGroup       = 0x271D,
        ActiveDirectoryRemoveJalrotorUser        = 0x271E,
        ActiveDirectoryRemoveJalrotorRole        = 0x271F,

        ActiveDirectoryReimportJalrotorGroup     = 0x2720,
        ActiveDirectoryReimportJalrotorUser      = 0x2721,
        ActiveDirectoryReimportJalrotorRole      = 0x2722,

        ActiveDirectoryUpdateRoleRights     = 0x2723,
        ActiveDirectoryUpdateRightsOfRole   = 0x2724,
        ActiveDirectoryUpdatingDataRights   = 0x2725,
        ActiveDirectoryUpdatingDataRight    = 0x2726,
        ActiveDirectoryUpdatingDataBindings = 0x2727,
        ActiveDirectoryUpdatingDataBinding  = 0x2728,

        ActiveDirectorySummaryComplete      = 0x2729,
        ActiveDirectoryImportComplete       = 0x272A,
        ActiveDirectorySyncComplete         = 0x272B,

        //DataTagMgrUpdatingTags
        DataTagUpdatingAdd                  = 0x4E21,   //20001
        DataTagUpdatingRemove               = 0x4E22,

        //WebViewerLoadMasterDataComplete
        WebViewerLoadTags                   = 0x7531,
        /// <summary>
        /// Takes 0x7532 implicitly, and the members after it continue up to WebViewerFinish at
        /// 0x7536.
        /// </summary>
        WebViewerLoadKeys,
        WebViewerLoadPasswords,
        WebViewerLoadSettings,
        WebViewerLoadLanguages,
        WebViewerFinish,

        //ReportCreateReport
        ReportCreateReport                  = 0x9C41,

        //System Task
        SystemTaskDeleteTask                = 0xC350,

        //DiscoveryService
        DiscoveryServicePrepareItems        = 0xEA60,
        /// <summary>
        /// Implicitly 0xEA61, one above DiscoveryServicePrepareItems.
        /// </summary>
        DiscoveryServiceConvertDiscoverdContainer,
    }


    /// <summary>
    /// With implicit numbering, One to Four have the values 1 to 4, matching the count they name,
    /// while All is 0.
    /// </summary>
    public enum PolicyCategorieCount
    {
        PolicyCategorieCountAll,
        PolicyCategorieCountOne,
        PolicyCategorieCountTwo,
        PolicyCategorieCountThree,
        PolicyCategorieCountFour,
    }

    /// <summary>
    /// Values run from 0 to 3 in declaration order, as a configure and reset pair for the web
    /// client followed by the same pair for the add-on.
    /// </summary>
    public enum TokenType
    {
        WebClientConfigureFido2Token,
        WebClientResetFido2Token,
        AddonConfigureFido2Token,
        AddonResetFido2Token

    }

}
