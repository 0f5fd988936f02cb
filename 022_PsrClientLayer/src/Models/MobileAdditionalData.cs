/*
 * Holds a favourite position as latitude/longitude strings and a list of field entries, empty by
 * default.
 */
using System.Collections.Generic;

namespace PsrClientLayer.Models
{
    public class MobileAdditionalData
    {
        public string GeoFavLatitude { get; set; }
        public string GeoFavLongitude {  get; set; }
        public List<MobileAdditionalDataField> FieldDatas { get; set; } = new List<MobileAdditionalDataField>();
    }
}
