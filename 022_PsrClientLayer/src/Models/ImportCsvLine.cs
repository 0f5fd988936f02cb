/*
 * Holds one import line as int-keyed string pairs, null until assigned.
 */
using System.Collections.Generic;

namespace PsrClientLayer.Models
{
    public class ImportCsvLine
    {
        public List<KeyValuePair<int, string>> ImportCsvLineValue
        {
            get; set;
        }
    }
}
