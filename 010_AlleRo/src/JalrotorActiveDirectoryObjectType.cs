namespace AlleRo
{
    /// <summary>
    /// Kind of an object read from the Active Directory.
    /// </summary>
    public enum JalrotorActiveDirectoryObjectType
    {
        User,
        Group,
        WellknownGroup,
        Role,
        OrganisationUnit,
        MultiTenantProtectionOrganisationUnit,
        Domain,
        DomainUser,
        RemoteDesktop
    }
}
