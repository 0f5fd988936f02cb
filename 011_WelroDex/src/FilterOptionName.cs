/*
 * Enum of filter kinds. None is listed first, so it takes value 0 and is what an unset
 * FilterOptionName field holds.
 */
namespace WelroDex
{
    public enum FilterOptionName
    {
        None,

        PasswordFilter,

        FormularFilter,

        DocumentFilter,

        RoleFilter,

        OrganisationUnitFilter,

        TriggerFilter,

        RightFilter,

        LogbookFilter,

        SystemTaskFilter,

        TagFilter,

        ApplicationFilter,

        PasswordResetFilter,

        SealTemplateFilter,

        ActiveDirectoryFilter,

        DiscoveryFilter,

        DataImageFilter
    }
}
