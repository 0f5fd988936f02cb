using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using JalrotorExceptionLib;
using PsrClientLayer.Singletons;
using AlleLio.Language;
using Language = AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Base
{
    /// <summary>
    /// Adds CSV settings, preview and file output to the export model. Subclasses implement
    /// RunCsvExport and RefreshPreview.
    /// </summary>
    public abstract class ExportWizardModelBase<T, TFilter> : ExportModelBase<T, TFilter>, IExportWizardModel where TFilter : ListFilter
    {
        #region Fields

        /// <summary>
        /// A header equal to this key is written as the localized organisation unit caption.
        /// </summary>
        protected const string OrganisationUnitHeaderKey = "ExportOrganisationUnit";

        /// <summary>
        /// The begin, end and separator signs delimit list values in WriteProperty output, so
        /// CheckSign rejects them as separator or text qualifier.
        /// </summary>
        protected const string ListBeginSign = "﴾";

        protected const string ListEndSign = "﴿";

        protected const string ListSeparatorSign = "֏";

        private ExportType _selectedExportType;
        private string _selectedSeparator;
        private string _textQualifier;
        private bool _takeColumnCaption;
        private string _exportPath;
        private Encoding _selectedEncoding;

        #endregion


        /// <summary>
        /// Gets the export files description. This is displayed in the save file dialog and can be translated in the View.
        /// </summary>
        public abstract string ExportFilesDescription { get; }

        /// <summary>
        /// Gets the export task name. This is displayed in the ProgressFormModel and can be translated in the View
        /// </summary>
        public abstract string ExportTaskName { get; }

        /// <summary>
        /// Runs an csv export using the given items and the given task. 
        /// </summary>
        /// <param name="items">The items to export.</param>
        /// <param name="task">The task.</param>
        protected abstract void RunCsvExport(IList<T> items, ProgressTask task);


        public abstract void RefreshPreview();

        /// <summary>
        /// Defaults are CSV, a semicolon separator, a double-quote qualifier, a header row and
        /// UTF-8.
        /// </summary>
        protected ExportWizardModelBase()
        {
            _selectedExportType = ExportType.Csv;
            _selectedSeparator = ";";
            _textQualifier = "\"";
            _takeColumnCaption = true;
            _exportPath = string.Empty;
            _selectedEncoding = Encoding.UTF8;
            PreviewItems = new ObservableCollection<string>();
        }

        public ExportType SelectedExportType
        {
            get { return _selectedExportType; }
            set { SetProperty(ref _selectedExportType, value); }
        }

        /// <summary>
        /// Checks the sign. Throws an exception if it is invalid.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        /// <exception cref="JalrotorException"></exception>
        private static bool CheckSign(string value)
        {
            // Throws instead of returning false, so a rejected value leaves the field unchanged
            // and the exception reaches the caller of the setter.
            if (value == ListBeginSign || value == ListEndSign || value == ListSeparatorSign)
            {
                throw new JalrotorException("This sign is invalid!", JalrotorExceptionCode.ClientExportValidationInvalidArgument);
            }
            return true;
        }

        public string SelectedSeparator
        {
            get { return _selectedSeparator; }
            set
            {
                if (CheckSign(value))
                {
                    SetProperty(ref _selectedSeparator, value);
                }
           }
        }

        public string TextQualifier
        {
            get { return _textQualifier; }
            set
            {
                if (CheckSign(value))
                {
                    SetProperty(ref _textQualifier, value);
                }
            }
        }

        public bool TakeColumnCaption
        {
            get { return _takeColumnCaption; }
            set { SetProperty(ref _takeColumnCaption, value); }
        }

        public string ExportPath
        {
            get { return _exportPath; }
            set
            {
                SetProperty(ref _exportPath, value);
            }
        }

        public Encoding SelectedEncoding
        {
            get { return _selectedEncoding; }
            set { SetProperty(ref _selectedEncoding, value); }
        }

        /// <summary>
        /// Gets the preview items.
        /// </summary>
        public ObservableCollection<string> PreviewItems { get; }

        /// <summary>
        /// Removes the non extended ascii chars. (Just allows <c>0x00</c> to <c>0xFF</c></summary>
        /// <param name="value">The value.</param>
        /// <returns>The clean string.</returns>
        protected string RemoveNonExtendedAsciiChars(string value)
        {
            // Strips every character above U+00FF. For example, "Zürich€" becomes "Zürich",
            // because ü is U+00FC and € is U+20AC.
            return value == null ? null : Regex.Replace(value, @"[^\u0000-\u00FF]+", string.Empty);
        }

        /// <summary>
        /// Escape the text qualifier string to prevent getting 3 times of it.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected string EscapeTextQualifier(string value)
        {
            // With a double-quote qualifier, a"b becomes a"\"b.
            return value?.Replace(TextQualifier, TextQualifier + @"\" + TextQualifier);
        }

        /// <summary>
        /// Writes the property value after removing invalid chars to the StringBuilder.
        /// </summary>
        /// <param name="sb">The sb.</param>
        /// <param name="value">The value.</param>
        protected void WriteProperty(StringBuilder sb, string value, bool first = false, bool last = false, bool removeNonExtendedAsciiChars = true)
        {
            // Writes one element of a list value. The first element opens with the begin sign,
            // later ones with the separator sign, and the last appends the end sign. For example,
            // "a" then "b" gives begin sign, a, separator sign, b, end sign.
            if (removeNonExtendedAsciiChars)
            {
                value = RemoveNonExtendedAsciiChars(value);
            }
            // A null value appends nothing after the sign. A value containing the qualifier is
            // wrapped in qualifiers and escaped with EscapeTextQualifier.
            if (value == null || !value.Contains(TextQualifier))
            {
                if (first)
                {
                    sb.Append(ListBeginSign);
                }
                else
                {
                    sb.Append(ListSeparatorSign);
                }
                sb.Append(value);
                if (last)
                {
                    sb.Append(ListEndSign);
                }
            }
            else
            {
                if (first)
                {
                    sb.Append(ListBeginSign);
                    sb.Append(TextQualifier);
                }
                else
                {
                    sb.Append(ListSeparatorSign + TextQualifier);
                }
                sb.Append(EscapeTextQualifier(value));
                if (last)
                {
                    sb.Append(TextQualifier);
                    sb.Append(ListEndSign);
                }
                else
                {
                    sb.Append(TextQualifier);
                }
            }
        }

        /// <summary>
        /// Generates a csv string which could be written to file.
        /// </summary>
        /// <param name="headerItems">The header items.</param>
        /// <param name="exportData">The export data.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// </exception>
        protected string GetCsvExportText(IList<string> headerItems, string[,] exportData)
        {
            if (headerItems == null)
            {
                throw new ArgumentNullException(nameof(headerItems));
            }
            if (exportData == null)
            {
                throw new ArgumentNullException(nameof(exportData));
            }
            var sb = new StringBuilder();
            // The header row is written only when TakeColumnCaption is set and at least one header
            // exists.
            if (TakeColumnCaption && headerItems.Count > 0)
            {
                var maxHeaderIndex = headerItems.Count - 1;
                for (var i = 0; i < headerItems.Count; i++)
                {
                    sb.Append(TextQualifier);
                    var header = headerItems[i] == OrganisationUnitHeaderKey ? Language.ExportWizardViewRessource.OrganisationUnitHeader : headerItems[i];
                    // Embedded qualifiers are doubled, so My "A" is written as "My ""A""".
                    header = header.Replace(TextQualifier, TextQualifier + TextQualifier);
                    sb.Append(header);
                    sb.Append(TextQualifier);
                    if (i < maxHeaderIndex) //Do not append the separator on the last item
                    {
                        sb.Append(SelectedSeparator);
                    }
                }

                sb.Append(Environment.NewLine);
            }

            // Every cell is wrapped in qualifiers. A null cell in a non-empty row becomes an empty
            // pair "".
            int rows = exportData.GetLength(0);
            for (var i = 0; i < rows; i++)
            {
                int cols = exportData.GetLength(1);
                var maxColIndex = cols - 1;

                // Skip empty rows
                bool isEmptyRow = true;
                // A row is skipped only when every cell is null. Empty strings keep the row.
                for (var j = 0; j < cols; j++)
                {
                    if (exportData[i, j] != null)
                    {
                        isEmptyRow = false;
                        break;
                    }
                }

                if (!isEmptyRow)
                {
                    for (var j = 0; j < cols; j++)
                    {
                        var item = exportData[i, j];

                        // CRLF inside a cell becomes LF, so only Environment.NewLine ends a
                        // record. A lone CR or LF is kept.
                        item = item?.Replace(Environment.NewLine, "\n");
                        // Qualifiers are doubled here, unlike the backslash escape used by
                        // WriteProperty.
                        item = item?.Replace(TextQualifier, TextQualifier + TextQualifier);

                        sb.Append(TextQualifier);
                        sb.Append(item);
                        sb.Append(TextQualifier);
                        if (j < maxColIndex)     //Do not append the separator on the last item
                        {
                            sb.Append(SelectedSeparator);
                        }
                    }
                    sb.Append(Environment.NewLine);
                }
            }
            return sb.ToString();
        }

        protected void WriteCsvTextToFile(string exportPath, string csvExportText)
        {
            // Appends a timestamp and extension: exportPath "users" becomes
            // users_yyyy-MM-dd_hh-mm-ss.csv, with hh on the 12-hour clock. FileMode.Create
            // replaces an existing file with that name.
            string finalPath = exportPath + "_" + DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss") + ".csv";
            // StreamWriter writes the encoding's preamble, so the default UTF8 encoding starts the
            // file with a byte order mark.
            using (var sw = new StreamWriter(new FileStream(finalPath, FileMode.Create, FileAccess.ReadWrite), SelectedEncoding))
            {
                sw.Write(csvExportText);
            }
        }

        /// <summary>
        /// Run the export by the given items. This must NOT be loadend inside the task as it will freeze the UI.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="task">The task.</param>
        /// <exception cref="JalrotorException">items</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">SelectedExportType</exception>
        public void RunExportByList(IList<T> items, ProgressTask task)
        {
            // A null list throws, but an empty list is still passed to RunCsvExport.
            if (items == null)
            {
                throw new JalrotorException("RunExportByList - No Items", JalrotorExceptionCode.ClientExportRunByListNoItems);
            }
            // CSV is the only handled export type. Any other value throws.
            if (SelectedExportType == ExportType.Csv)
            {
                RunCsvExport(items, task);
                return;
            }
            throw new ArgumentOutOfRangeException(nameof(SelectedExportType));
        }

        /// <summary>
        /// Run the export by the given filter. May take more time to load data
        /// </summary>
        /// <param name="listFilter">The list filter.</param>
        /// <param name="task">The task.</param>
        /// <exception cref="System.ArgumentNullException">listFilter</exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public void RunExportByFilter(TFilter listFilter, ProgressTask task)
        {
            if (listFilter == null)
            {
                throw new ArgumentNullException(nameof(listFilter));
            }

            task.SetProgressInfo(string.Format(Language.ExportWizardViewRessource.LoadFilterOfExport, ExportTaskName));

            // All pages are loaded in full before the export starts.
            IList<T> items = GetListPaged(listFilter);
            RunExportByList(items, task);
        }


        public bool DoesDirectoryExists(string folderPath)
        {
            // Null, empty or whitespace paths return false without touching the file system.
            return !string.IsNullOrWhiteSpace(folderPath) && Directory.Exists(folderPath);
        }

        public bool HasWriteAccessToFolder(string folderPath)
        {
            // Probes access by creating a uniquely named file. Any exception counts as no write
            // access.
            string fullPath = $@"{folderPath}\{Guid.NewGuid()}.txt";
            try
            {
                using (FileStream fs = File.Create(fullPath)) { fs.Close(); }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // The probe file is removed whether or not creation succeeded.
                if (File.Exists(fullPath))
                    File.Delete(fullPath);
            }
            return true;
        }
    }
}
