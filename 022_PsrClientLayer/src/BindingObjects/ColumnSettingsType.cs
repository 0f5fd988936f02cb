/*
 * Column settings kinds, Default being 0 and Combo 1.
 */
namespace PsrClientLayer.BindingObjects
{
    public enum ColumnSettingsType
    {
        Default,
        Combo
    }
}
