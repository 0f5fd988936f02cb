namespace QuaveVia
{
    /// <summary>
    /// This specifies the actions which can be taken while importing a folder structure based on the corresponding directory structure.
    /// </summary>
    public enum FolderStructureActionType
    {
        /// <summary>
        /// The folder structure item is imported as a tag.
        /// </summary>
        CreateAsTag,
        /// <summary>
        /// The folder structure item is imported as OU.
        /// </summary>
        CreateAsOrganisationUnit,
        /// <summary>
        /// The folder structure item is ignored.
        /// </summary>
        Ignore
    }
}
