using PsrClientLayer.Extensions;

namespace PsrClientLayer.Enums
{
    /// <summary>
    /// Values are the row counts shown; All is zero, which stands for no limit.
    /// </summary>
    public enum WidgetDataCount
    {
        DataCount5 = 5,
        DataCount10 = 10,
        DataCount20 = 20,
        DataCount50 = 50,
        All = 0,
    }
}
