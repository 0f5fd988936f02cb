/*
 * Field kind in an assignment: additional, formular item, or new formular item.
 */
namespace PsrClientLayer.Models
{
    public enum FieldAssignmentItemType
    {
        AdditionalField,
        FormularItemField,
        NewFormularItemField
    }
}
