/*
 * Reads an import file into a list of lines and writes the lines whose import failed into a
 * separate error file. TryAccessFile and ReadAllLines open the file read-only while letting other
 * processes keep it open for reading and writing, and both turn IO and permission errors into a
 * JalrotorException. SaveImportErrorsToCsvData takes the list from ReadAllLines together with
 * one-based numbers of the failed lines, so its indexes point back into that same list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Policy;
using System.Text;
using JalrotorExceptionLib;
using QuaveVia;
using static QuaveVia.FolderStructureBase;

namespace PsrClientLayer.Utils
{
    public class ImportCsv
    {
        public Encoding EncodingTyp { get; set; }

        /// <summary>
        /// Opens and closes the file only to turn IO and permission errors into a JalrotorException
        /// before reading begins. FileShare.ReadWrite allows files that another process holds open.
        /// </summary>
        public void TryAccessFile(string importDataPath)
        {
            try
            {
                using (var fileStream = new FileStream(importDataPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // just try to open
                }
            }
            catch (IOException ex)
            {
                throw new JalrotorException("No read access to the file path!", JalrotorExceptionCode.IoUnText, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new JalrotorException("No read access to the file path!", JalrotorExceptionCode.IoUnText, ex);
            }
        }

        public List<string> ReadAllLines(string importDataPath)
        {
            try
            {
                List<string> tempReader = new List<string>();
                // Reads the whole file into memory, and StreamReader uses its default UTF-8
                // decoding with byte-order-mark detection. An IO error part-way through goes to
                // the catch, so no partial list is ever returned.
                using (var fileStream = new FileStream(importDataPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var streamReader = new StreamReader(fileStream))
                    {
                        string line;
                        while ((line = streamReader.ReadLine()) != null)
                        {
                            tempReader.Add(line);
                        }
                    }
                }
                return tempReader;
            }
            catch (IOException ex)
            {
                throw new JalrotorException("No read access to the file path!", JalrotorExceptionCode.IoUnText, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new JalrotorException("No read access to the file path!", JalrotorExceptionCode.IoUnText, ex);
            }
        }

        /// <summary>
        /// Returns the path of the written error file, or an empty string without writing anything
        /// when there are no failed line numbers.
        /// </summary>
        public string SaveImportErrorsToCsvData(string importDataPath, List<string> importCsvData, List<int> failedImportLineIndexes)
        {
            if (failedImportLineIndexes == null || failedImportLineIndexes.Count == 0)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            foreach (var failedImportLineIndex in failedImportLineIndexes)
            {
                // Numbers are one-based, so failure 1 maps to importCsvData[0]. Numbers of zero or
                // less are skipped, and a number past the list's end throws
                // ArgumentOutOfRangeException.
                var index = failedImportLineIndex - 1;
                if (index >= 0)
                {
                    builder.AppendLine(importCsvData[index]);
                }
            }

            // For an import file named users.csv, the error file is ImportErrors_users.csv, placed
            // first in the same directory.
            var fileName = "ImportErrors_" + Path.GetFileName(importDataPath);
            string resultExportPath;
            try
            {
                var exportPath = Path.GetDirectoryName(importDataPath) + "\\" + fileName;
                File.WriteAllText(exportPath, builder.ToString());
                resultExportPath = exportPath;
            }
            catch (Exception)
            {
                var exportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + fileName;
                File.WriteAllText(exportPath, builder.ToString());
                resultExportPath = exportPath;
            }

            return resultExportPath;
        }
    }
}
