namespace PsrClientLayer.Models
{
    /// <summary>
    /// Contains values which tab is wrong on SaveOptionWizard
    /// </summary>
    public enum OrganisationUnitWizardErrorType
    {
        /// <summary>
        /// Wrong tab = OrganisationUnitUser
        /// </summary>
        OrganisationUnitUser,

        /// <summary>
        /// Wrong tab = PasswordSafeGroup
        /// </summary>
        OrganisationUnitGroup,

        /// <summary>
        /// Wrong tab = OrganisationUnitParentBinding
        /// </summary>
        OrganisationUnitParentBinding,

        /// <summary>
        /// Wrong tab = Role
        /// </summary>
        Role,

        /// <summary>
        /// Wrong tab = Rights / Vault / Rechte
        /// </summary>
        Rights,

        /// <summary>
        /// Wrong tab = Rights Templates
        /// </summary>
        RightTemplates,

        /// <summary>
        /// Wrong tab = Policies
        /// </summary>
        Options,

        /// <summary>
        /// Wrong tab = Usermemberships
        /// </summary>
        UserMemberships
    }
}
