namespace PsrClientLayer.Models
{
    /// <summary>
    /// Contains the different option psa data value types
    /// </summary>
    public enum OptionDataType
    {
        /// <summary>
        /// Option Type for global options
        /// </summary>
        GlobalOptions,

        /// <summary>
        /// Option type for organisation unit user options
        /// </summary>
        OrganisationUnitUser,
        
        /// <summary>
        /// Option type for organisation unit group options
        /// </summary>
        OrganisationUnitGroup,
        
        /// <summary>
        /// Option type for container options
        /// </summary>
        Container,

        /// <summary>
        /// Option type for role options
        /// </summary>
        Role,

        /// <summary>
        /// Option type for an active directory profile
        /// </summary>
        ActiveDirectoryProfile
    }
}
