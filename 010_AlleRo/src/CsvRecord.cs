using System.Collections.Generic;

namespace AlleRo
{
    /// <summary>
    /// One record of a CSV file; LineNumberStart is the 1-based file line it begins on.
    /// </summary>
    public class CsvRecord
    {
        public int LineNumberStart { get; set; }
        public List<string> RecordValues { get; } = new List<string>();
    }
}
