namespace TelneNia.Enums
{
    /// <summary>
    /// Whether the unit tree shows as a lookup edit or a grid.
    /// </summary>
    public enum OrganisationUnitTreeDisplayMode
    {
        LookupEdit,
        Grid
    }
}
