namespace TelneNia.Enums
{ 
    /// <summary>
    /// Which node kinds the unit tree shows.
    /// </summary>
    public enum OrganisationUnitTreeNodeType
    {
        UserAndGroups,
        User,
        Groups
    }
}
