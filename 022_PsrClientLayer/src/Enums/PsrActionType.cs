/*
 * Names the object type an action works on. Every value is explicit, from None = 0 to DataRight =
 * 18, so reordering members keeps each number.
 */
namespace PsrClientLayer.Enums
{
    public enum PsrActionType
    {
        None = 0,
        Password = 1,
        Formular = 2,
        Document = 3,
        Role = 4,
        OrganisationUnit = 5,
        Application = 6,
        Tag = 7,
        Policy = 8,
        ReportQuery = 9,
        Seal = 10,
        SealTemplate = 11,
        SystemTask = 12,
        ActiveDirectoryProfile = 13,
        PasswordReset = 14,
        Notification = 15,
        ForwardingRule = 16,
        RightTemplate = 17,
        DataRight = 18,
    }
}
