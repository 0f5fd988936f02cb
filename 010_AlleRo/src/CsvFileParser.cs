using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AlleRo
{
    /// <summary>
    /// Reads a delimited text file. A field wrapped in TextQualifier may hold the separator and line
    /// breaks; a doubled qualifier inside it stands for one qualifier. Blank lines are skipped.
    /// </summary>
    public class CsvFileParser
    {
        private string _loadedPath;
        private Encoding _loadedEncoding;

        public CsvFileParser()
        {
        }

        public CsvFileParser(string filePath, Encoding encoding)
        {
            FilePath = filePath;
            Encoding = encoding;
        }

        public string FilePath { get; set; }
        public Encoding Encoding { get; set; }
        public string Seperator { get; set; } = ";";
        public string TextQualifier { get; set; } = "\"";

        /// <summary>
        /// The whole file text as last loaded.
        /// </summary>
        public string UnformattedCsv { get; private set; }

        public void ReloadFile()
        {
            using (var fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(fileStream, Encoding ?? Encoding.UTF8, true))
            {
                UnformattedCsv = reader.ReadToEnd();
            }
            _loadedPath = FilePath;
            _loadedEncoding = Encoding;
        }

        public void ReloadFileIfNeeded()
        {
            if (UnformattedCsv == null || _loadedPath != FilePath || !Equals(_loadedEncoding, Encoding))
            {
                ReloadFile();
            }
        }

        /// <summary>
        /// Splits the file into records; count 0 reads all of them.
        /// </summary>
        public List<CsvRecord> ReadFormattedCsvData(int count = 0)
        {
            ReloadFileIfNeeded();
            var text = UnformattedCsv;
            var separator = string.IsNullOrEmpty(Seperator) ? ";" : Seperator;
            var qualifier = TextQualifier ?? string.Empty;
            var records = new List<CsvRecord>();
            var line = 1;
            var i = 0;
            while (i < text.Length && (count == 0 || records.Count < count))
            {
                var record = new CsvRecord { LineNumberStart = line };
                var field = new StringBuilder();
                var quoted = false;
                var endOfRecord = false;
                while (i < text.Length && !endOfRecord)
                {
                    if (qualifier.Length > 0 && string.CompareOrdinal(text, i, qualifier, 0, qualifier.Length) == 0)
                    {
                        if (quoted && string.CompareOrdinal(text, i + qualifier.Length, qualifier, 0, qualifier.Length) == 0)
                        {
                            field.Append(qualifier);
                            i += 2 * qualifier.Length;
                        }
                        else
                        {
                            quoted = !quoted;
                            i += qualifier.Length;
                        }
                    }
                    else if (!quoted && string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
                    {
                        record.RecordValues.Add(field.ToString());
                        field.Clear();
                        i += separator.Length;
                    }
                    else if (!quoted && (text[i] == '\r' || text[i] == '\n'))
                    {
                        i += text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1;
                        line++;
                        endOfRecord = true;
                    }
                    else
                    {
                        if (text[i] == '\n') line++;
                        field.Append(text[i]);
                        i++;
                    }
                }

                record.RecordValues.Add(field.ToString());
                if (record.RecordValues.Count > 1 || record.RecordValues[0].Length > 0)
                {
                    records.Add(record);
                }
            }

            return records;
        }
    }
}
