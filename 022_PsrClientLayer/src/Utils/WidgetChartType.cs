namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Chart kinds a widget can display; Grid shows the data as a table rather than a chart.
    /// </summary>
    public enum WidgetChartType
    {
        WidgetChartTypePieSeries2D,
        WidgetChartTypeXyDiagram2D,
        WidgetChartTypeXyDiagram2DArea,
        WidgetChartTypeGrid,
    }
}
