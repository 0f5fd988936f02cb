/*
 * Option groups: one system group, five numbered security groups and a user-rights group.
 */
namespace PelreTec.Structure {
    public enum OmOptionGroup {
        OptionGroupSystem,
        OptionGroupSecurity1,
        OptionGroupSecurity2,
        OptionGroupSecurity3,
        OptionGroupSecurity4,
        OptionGroupSecurity5,
        OptionGroupUserRights,
    }
}
