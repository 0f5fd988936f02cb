/*
 * Widget settings: a base with a display name, and a chart variant adding time period and chart
 * type.
 */
namespace PsrClientLayer.Utils
{
    public class WidgetSettingsBase
    {
        public string DisplayName { get; set; }
    }

    public class WidgetSettingsChartBase : WidgetSettingsBase
    {
        public PsrClientLayer.Extensions.ListFilterTimePeriod ListFilterTimePeriod { get; set; }

        public WidgetChartType WidgetChartType { get; set; }
    }
}
