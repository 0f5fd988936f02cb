/*
 * Enumerates the organisation unit kinds a filter can target: user, group, light user.
 */
namespace ElnoTra.FilterObjects
{
    public enum FilterOrganisationUnitType
    {
        FilterOrganisationUnitTypeUser,
        FilterOrganisationUnitTypeGroup,
        FilterOrganisationUnitTypeLightUser
    }
}
