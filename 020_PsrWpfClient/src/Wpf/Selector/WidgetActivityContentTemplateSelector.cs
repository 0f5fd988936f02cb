/*
 * Maps a widget chart type value to the template that draws that chart: pie, XY diagram, XY area
 * or grid.
 */
using PsrClientLayer.Utils;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class WidgetActivityContentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate WidgetChartTypePieSeries2DTemplate { get; set; }
        public DataTemplate WidgetChartTypeXyDiagram2DTemplate { get; set; }
        public DataTemplate WidgetChartTypeXyDiagram2DAreaTemplate { get; set; }
        public DataTemplate WidgetChartTypeGridTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The pattern matches the boxed enum value itself, so the bound item must be a
            // WidgetChartType, not an object that holds one.
            if (item is WidgetChartType widgetChartType)
            {
                switch (widgetChartType)
                {
                    case WidgetChartType.WidgetChartTypePieSeries2D:
                        return WidgetChartTypePieSeries2DTemplate;
                    case WidgetChartType.WidgetChartTypeXyDiagram2D:
                        return WidgetChartTypeXyDiagram2DTemplate;
                    case WidgetChartType.WidgetChartTypeXyDiagram2DArea:
                        return WidgetChartTypeXyDiagram2DAreaTemplate;
                    case WidgetChartType.WidgetChartTypeGrid:
                        return WidgetChartTypeGridTemplate;
                    // An enum value with no case, for example an integer cast to WidgetChartType,
                    // throws instead of quietly showing nothing. The caller sees that as a failure
                    // while the template is applied.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Items that are not a WidgetChartType, including null, get no template.
            return null;
        }
    }
}
