/*
 * Whether an organisation unit tree shows as a combo box or a list.
 */
namespace PsrClientLayer.Enums
{
    public enum OrganisationUnitTreeDisplayMode
    {
        Combobox,
        List
    }
}
