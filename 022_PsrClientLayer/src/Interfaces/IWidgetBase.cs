/*
 * Widget state: whether its options show, and its display name.
 */
using PsrClientLayer.Models;

namespace PsrClientLayer.Interfaces
{
    public interface IWidgetBase
    {
        bool ShowWidgetOptions { get; set; }
        string WidgetDisplayName { get; set; }
    }
}
