/*
 * Pairs a field name with the id and name of an element.
 */
namespace PsrClientLayer.Models
{
    public class MobileAdditionalDataField
    {
        public string FieldName { get; set; }
        public string ElementId { get; set; }
        public string ElementName { get; set; }
    }
}
