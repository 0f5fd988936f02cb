/*
 * Adds two tag-widget options, TagsForCurrendUser and SelectedWidgetDataCount, on top of the
 * shared chart settings.
 */
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;

namespace PsrClientLayer.Models
{
    public class WidgetTagSettings : WidgetSettingsChartBase
    {
        public bool TagsForCurrendUser { get; set; }
        public WidgetDataCount SelectedWidgetDataCount { get; set; }
    }
}
