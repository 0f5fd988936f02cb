namespace PelreTec.Structure {
    /// <summary>
    /// No explicit values, so numbering runs from 0 in declaration order; reordering changes stored
    /// numbers.
    /// </summary>
    public enum OmOptionGroup {
        OptionGroupSystem,
        OptionGroupSecurity1,
        OptionGroupSecurity2,
        OptionGroupSecurity3,
        OptionGroupSecurity4,
        OptionGroupSecurity5,
        OptionGroupUserRights,
        // Names callers use for the groups above
        StateNone = OptionGroupSystem, FunctionRequest = OptionGroupSecurity1, FunctionRelease = OptionGroupSecurity2,
        FunctionIndividual = OptionGroupSecurity3, SecurityLevelHigh = OptionGroupSecurity4, SecurityLevelVeryHigh = OptionGroupSecurity5,
        MasterData = OptionGroupUserRights, Unknown = OptionGroupSystem, User = OptionGroupUserRights,
    }
}
