/*
 * One chart point holding a float value and two string data-member fields.
 */
using PsrClientLayer.Extensions;

namespace PsrClientLayer.Utils
{
    public class WidgetChartPoint
    {
        public string DataMember { get; set; }

        public string ArgumentDataMember { get; set; }

        public float Value { get; set; }
    }
}
