/*
 * Drives a CSV import step. It holds the user's parsing settings (separator, text qualifier,
 * header row and encoding), reads the file through one shared CsvFileParser, and turns the parsed
 * records into preview rows and column names for the view. Each settings setter re-runs
 * ShowDataPreview(5), sets HasSettingsChanged and recomputes IsValidData from the validation
 * errors, so a changed setting refreshes the preview at once. CreateListViewColumnBindings does
 * the parsing and the row-width check. ShowDataPreview and GetDataFromDataPath wrap it, publish
 * format errors and forward them to a running task. GetDataFromCsv prepares the assignment actions
 * and probes file access, and SaveOptions/LoadOptions store three of the settings per user.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using DevExpress.Mvvm.Native;
using DraviTro;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio;
using AlleLio.Language;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Relies on inherited state that is not declared here, such as ErrorList, FieldList,
    /// ListViewColumnBindingList, HasErrors, IsValidData, HasSettingsChanged,
    /// FailedImportLineIndexes and CurrentRunningTask.
    /// </summary>
    public class ImportCsvModel : BaseImportModel
    {
        #region private members

        /// <summary>
        /// The file read on every parse; it is handed to the parser in the constructor and again on
        /// each CreateListViewColumnBindings call.
        /// </summary>
        private readonly string _importDataPath;
        private readonly ImportStructureFormat _structureFormat;
        /// <summary>
        /// Receives the text of a file-access exception; it may be null, because it is invoked with
        /// ?. only.
        /// </summary>
        private readonly Action<string> _exceptionAction;
        /// <summary>
        /// Text of the last reported exception, kept so the same message is not passed to
        /// _exceptionAction twice in a row.
        /// </summary>
        private string _lastExceptionText;
        /// <summary>
        /// One parser instance serves both the preview and the separator guess;
        /// CreateListViewColumnBindings overwrites its encoding, path, qualifier and separator on
        /// every call.
        /// </summary>
        private readonly CsvFileParser _csvFileParser;

        #endregion

        #region public members

        /// <summary>
        /// Resource name whose localized text, followed by a 1-based column number, names columns
        /// when the first row is not a header; for example, the third column gets that text plus
        /// "3".
        /// </summary>
        public const string FieldName = "FieldName";
        /// <summary>
        /// Option key under which ImportSettings is stored for the current user.
        /// </summary>
        public const string ConstCsvImportSettingsOptionName = "CsvImportSettingsOption";

        /// <summary>
        /// The persisted subset of the settings; the chosen separator and the encoding are not part
        /// of it.
        /// </summary>
        public class ImportSettings
        {
            public string TextQualifier { get; set; }
            public bool RegardFirstRow { get; set; }
            public string CustomSeperatorText { get; set; }
        }

        #endregion

        #region observable Properties
        /// <summary>
        /// Staging list that CreateListViewColumnBindings fills before copying it into
        /// ListViewColumnBindingList. It is created only in ShowDataPreview, so ShowDataPreview
        /// must have run before CreateListViewColumnBindings is called directly, as
        /// GetDataFromDataPath does, or its Clear call meets a null.
        /// </summary>
        public ObservableCollection<ListViewColumnBinding> TemporareListViewColumnBindingList;

        private ObservableCollection<CsvSeparator> _seperatorList;
        /// <summary>
        /// Gets or sets the SeperatorListe
        /// </summary>
        public ObservableCollection<CsvSeparator> SeperatorList
        {
            get { return _seperatorList; }
            set { SetProperty(ref _seperatorList, value, nameof(SeperatorList)); }
        }
        /// <summary>
        /// Gets or sets Selected List View Column Helper
        /// </summary>
        private ListViewColumnBinding _selectedListViewColumnHelper;
        public ListViewColumnBinding SelectedListViewColumnHelper
        {
            get { return _selectedListViewColumnHelper; }
            set { SetProperty(ref _selectedListViewColumnHelper, value, nameof(SelectedListViewColumnHelper)); }
        }
        /// <summary>
        /// Gets or sets the visibility of the custom seperator text field.
        /// </summary>
        private Visibility _customSeperatorTextFieldVisibility;
        public Visibility CustomSeperatorTextFieldVisibility
        {
            get { return _customSeperatorTextFieldVisibility; }
            set { SetProperty(ref _customSeperatorTextFieldVisibility, value, nameof(CustomSeperatorTextFieldVisibility)); }
        }

        private Visibility _isCustomSeperatorValidErrorTextVisibility;

        public Visibility IsCustomSeperatorValidErrorTextVisibility
        {
            get { return _isCustomSeperatorValidErrorTextVisibility; }
            set
            {
                SetProperty(ref _isCustomSeperatorValidErrorTextVisibility, value, nameof(IsCustomSeperatorValidErrorTextVisibility));
                // Only forces invalid data while the error text is visible; hiding it does not set
                // IsValidData back to true.
                if (IsCustomSeperatorValidErrorTextVisibility == Visibility.Visible)
                {
                    IsValidData = false;
                }
            }
        }
        /// <summary>
        /// Gets or sets the IsOthersRadioButtonChecked.
        /// </summary>
        private bool _isOthersRadioButtonChecked;
        public bool IsOthersRadioButtonChecked
        {
            get { return _isOthersRadioButtonChecked; }
            set { SetProperty(ref _isOthersRadioButtonChecked, value, nameof(IsOthersRadioButtonChecked)); }
        }
        /// <summary>
        /// Gets or sets the RegardFirstRow.
        /// </summary>
        private bool _regardFirstRow;
        public bool RegardFirstRow
        {
            get { return _regardFirstRow; }
            set
            {
                SetProperty(ref _regardFirstRow, value, nameof(RegardFirstRow));
                // Re-reads the preview of five data rows with the new setting, before validity is
                // recomputed.
                ShowDataPreview(5);
                HasSettingsChanged = true;
                IsValidData = !HasErrors;
            }
        }
        /// <summary>
        /// Gets or sets the TextQualifier.
        /// </summary>
        private string _textQualifier;
        public string TextQualifier
        {
            get { return _textQualifier; }
            set
            {
                SetProperty(ref _textQualifier, value, nameof(TextQualifier));
                ShowDataPreview(5);
                HasSettingsChanged = true;
                IsValidData = !HasErrors;

            }
        }
        /// <summary>
        /// Gets or sets the CustomSeperator.
        /// </summary>
        private string _customSeperatorText;
        public string CustomSeperatorText
        {
            get { return _customSeperatorText; }
            set
            {
                // An empty custom separator is recorded as a validation error for this property
                // only while the "others" separator is selected.
                SetProperty(ref _customSeperatorText, value, nameof(CustomSeperatorText));
                // Cleared first so that repeated edits do not stack errors for this property.
                ClearErrors(nameof(CustomSeperatorText));
                // When "others" is chosen later, the SelectedSeperator setter validates the text
                // through CheckCostumSeperatorText instead.
                if (SelectedSeperator == CsvSeparator.SeparatorCustom)
                {
                    AddError(BaseErrorCheckedModel.GetErrorForNull(CustomSeperatorText), nameof(CustomSeperatorText));
                }
                ShowDataPreview(5);
                HasSettingsChanged = true;
                IsValidData = !HasErrors;

            }
        }

        /// <summary>
        /// Validates the custom text whatever separator is selected; the SelectedSeperator setter
        /// calls it only for the custom choice, and clears the error for every other choice.
        /// </summary>
        public void CheckCostumSeperatorText()
        {
            ClearErrors(nameof(CustomSeperatorText));
            AddError(BaseErrorCheckedModel.GetErrorForNull(CustomSeperatorText), nameof(CustomSeperatorText));
            IsValidData = !HasErrors;
        }

        #endregion

        #region public properties
        private List<ImportErrorItem> _errors;
        /// <summary>
        /// The rows the file could not be read at; a new list instance is assigned to notify the view.
        /// </summary>
        public List<ImportErrorItem> Errors
        {
            get { return _errors; }
            set { SetProperty(ref _errors, value, nameof(Errors)); }
        }
        /// <summary>
        /// Gets or sets the EncodingTyp.
        /// </summary>
        private Encoding _encodingTyp;
        public Encoding EncodingTyp
        {
            get { return _encodingTyp; }
            set
            {
                SetProperty(ref _encodingTyp, value, nameof(EncodingTyp));
                // Keeps the shared parser's encoding in step; SetGuessedSeperator returns early
                // while the parser has no encoding.
                _csvFileParser.Encoding = value;
            }
        }
        /// <summary>
        /// Gets or sets the Seperators
        /// </summary>
        public string[] Seperators { get; set; }

        /// <summary>
        /// Gets or sets the selected seperator
        /// </summary>
        private CsvSeparator _selectedSeperator;
        public CsvSeparator SelectedSeperator
        {
            get { return _selectedSeperator; }
            set
            {
                SetProperty(ref _selectedSeperator, value, nameof(SelectedSeperator));
                // The custom text field is shown only for the custom separator and collapsed for
                // all others.
                CustomSeperatorTextFieldVisibility = SelectedSeperator == CsvSeparator.SeparatorCustom
                    ? Visibility.Visible
                    : Visibility.Collapsed;
                if (SelectedSeperator == CsvSeparator.SeparatorCustom)
                {
                    CheckCostumSeperatorText();
                }
                else
                {
                    ClearErrors(nameof(CustomSeperatorText));
                }
                if (IsCustomSeperatorValidErrorTextVisibility == Visibility.Visible)
                {
                    IsValidData = false;
                }
                ShowDataPreview(5);
                HasSettingsChanged = true;
                IsValidData = !HasErrors;
            }
        }

        /// <summary>
        /// Gets or sets the ImportCsv.
        /// </summary>
        public ImportCsv ImportCsv { get; set; }
        #endregion

        #region constructor

        /// <summary>
        /// Backing fields are assigned directly rather than through the setters, so construction
        /// reads no preview and does not set HasSettingsChanged. The first preview comes from
        /// Loaded or from a changed setting. The defaults are a header row, a semicolon separator
        /// and a double quote as the qualifier.
        /// </summary>
        public ImportCsvModel(string importDataPath, ImportStructureFormat structureFormat, Action<string> exceptionAction) : base(structureFormat)
        {
            _csvFileParser = new CsvFileParser();
            #region save parameters

            _importDataPath = importDataPath;
            _structureFormat = structureFormat;
            _exceptionAction = exceptionAction;
            _regardFirstRow = true;
            _selectedSeperator = CsvSeparator.SeparatorSemicolon;
            _textQualifier = "\"";
            _customSeperatorText = string.Empty;
            _lastExceptionText = string.Empty;
            Errors = new List<ImportErrorItem>();
            // No error has been added yet, so validity starts from whatever the inherited error
            // state holds.
            IsValidData = !HasErrors;

            #endregion
            _csvFileParser.FilePath = _importDataPath;
        }

        #endregion
        
        #region public functions

        /// <summary>
        /// Loaded everything
        /// </summary>
        public void Loaded()
        {
            // With RegardFirstRow set, five data rows plus the header, six records in all, are
            // requested.
            ShowDataPreview(5);
        }

        /// <summary>
        /// Checks IsValidData
        /// </summary>        
        public void CheckIsValidData()
        {
            HasSettingsChanged = true;
            IsValidData = !HasErrors;
        }

        /// <summary>
        /// Fills the data preview table.
        /// </summary>
        public void ShowDataPreview(int count = 0)
        {
            // A fresh staging list is created here, which also makes sure it exists for
            // CreateListViewColumnBindings.
            TemporareListViewColumnBindingList = new ObservableCollection<ListViewColumnBinding>();
            ListViewColumnBindingList.Clear();
            // Drops a ReadCsv error left from an earlier read, and assigns a new list instance in
            // the same way as Errors.
            var error = ErrorList.FirstOrDefault(e => e.Id == (int)CwDataImportProgressNames.ReadCsv);
            if (error != null)
            {
                ErrorList.Remove(error);
                ErrorList = new List<ObjectBinding>(ErrorList.ToList());
            }

            // The returned list is the same instance as Errors, holding one entry per record whose
            // width differs from the first record.
            List<ImportErrorItem> lineErrors = CreateListViewColumnBindings(count);
            if (lineErrors.Count != 0)
            {
                // A summary entry is appended after the per-line entries. The individual line
                // errors are forwarded only when a task is running.
                Errors.Add(new ImportErrorItem()
                {
                    ErrorText = BaseCsvImportViewResource.ImportFormatWrong
                });
                Errors = new List<ImportErrorItem>(Errors);
                if (CurrentRunningTask != null)
                {
                    foreach (var importErrorItem in lineErrors)
                    {
                        CurrentRunningTask.AddError(importErrorItem.ErrorText, importErrorItem.DataName,
                            importErrorItem.DataId);
                    }
                }
            }

            var bindingList = TemporareListViewColumnBindingList.ToList();

            ListViewColumnBindingList =
                new ObservableCollection<ListViewColumnBinding>(bindingList);

            // With a header row, the descriptions came from that same record, so each ColumnArray
            // value equals its key; a header "Name;Mail" gives FieldList ["Name","Mail"].
            var columnBindingHelper = TemporareListViewColumnBindingList.FirstOrDefault(e => e.IsHeader);

            List<string> listViewColumnBindings = new List<string>();
            if (columnBindingHelper != null)
            {
                listViewColumnBindings.AddRange(columnBindingHelper.ColumnArray.Select(column => column.Value));

            }
            else
            {
                // Without a header, names are generated from the first row's column count; with no
                // rows at all, for example after a width error, FieldList becomes empty.
                var listViewColumnBindingHelper = ListViewColumnBindingList.FirstOrDefault();

                if (listViewColumnBindingHelper != null)
                {
                    for (var i = 0; i < listViewColumnBindingHelper.ColumnArray.Count; i++)
                    {
                        string columnName = LanguageHelper.GetStringResourceByName(FieldName, typeof(Global), null) + (i + 1);
                        listViewColumnBindings.Add(columnName);
                    }
                }
            }

            FieldList = listViewColumnBindings;
        }

        /// <summary>
        /// Guesses only among comma, semicolon and tab by counting each character in the raw file
        /// text and picking the most frequent. For "a;b;c" plus "1,5;2;3" that is semicolon, 4
        /// against 1. Space and custom are never guessed. Assigning SelectedSeperator runs its
        /// setter, which refreshes the preview.
        /// </summary>
        public void SetGuessedSeperator()
        {
            // Both a file path and an encoding are needed before the raw text can be read.
            if (string.IsNullOrEmpty(_csvFileParser.FilePath) || _csvFileParser.Encoding == null)
            {
                return;
            }
            _csvFileParser.ReloadFileIfNeeded();

            // Each candidate is a single character, and FirstOrDefault turns each string into that
            // char for counting.
            var items = new List<string>() { ",", ";", "\t" };
            var separator = items
                .Select(x => x.FirstOrDefault())
                .ToList()
                .MaxBy(x => _csvFileParser.UnformattedCsv.Count(y => y == x))
                .ToString();

            switch (separator)
            {
                case ",":
                    SelectedSeperator = CsvSeparator.SeparatorComma;
                    break;
                case ";":
                    SelectedSeperator = CsvSeparator.SeparatorSemicolon;
                    break;
                case "\t":
                    SelectedSeperator = CsvSeparator.SeparatorTabStop;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Splits the line into its items.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="separator">The seperators</param>
        /// <returns>string[] of items</returns>
        public string[] GetLineItems(string line, string separator)
        {
            // Every character of separator is its own split point, so "a;b,c" with ";," gives a, b
            // and c. An empty separator yields an empty char array, on which String.Split splits
            // at white space. A null line or separator throws inside the try, and null is
            // returned.
            try
            {
                return line.Split(separator.ToCharArray());
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Creates the line elements of the import data.
        /// </summary>
        private List<ImportCsvLine> CreateLineElements(IReadOnlyList<string> importData)
        {
            // All separators are joined into one string for the character-wise split used when a
            // text qualifier is set.
            string allSeperators = string.Empty;
            foreach (string seperator in Seperators)
            {
                allSeperators = allSeperators + seperator;
            }
            List<ImportCsvLine> result = new List<ImportCsvLine>();
            // The first line is taken as the header and split on whole separator strings;
            // importData must hold at least one line, or this index throws.
            var fieldDescriptionHelper = importData[0].Split(Seperators, StringSplitOptions.None);
            var fieldDescriptionList = fieldDescriptionHelper.Select((t, i) => new KeyValuePair<int, string>(i, t)).ToList();
            result.Add(new ImportCsvLine
            {
                ImportCsvLineValue = fieldDescriptionList
            });
            // Data rows start after the header line at index 0.
            for (int index = 1; index < importData.Count; index++)
            {
                string dataRow = importData[index];
                // Without a qualifier, rows are split on whole separator strings. Otherwise they
                // are split on each separator character through GetLineItems, and rows for which
                // it returns null are dropped, so the result can have fewer lines than the input.
                if (TextQualifier == string.Empty)
                {
                    var importCsvLineHelper = dataRow.Split(Seperators, StringSplitOptions.None);
                    // Each value is keyed by its 0-based column position.
                    var importCsvLine = importCsvLineHelper.Select((t, j) => new KeyValuePair<int, string>(j, t)).ToList();
                    result.Add(new ImportCsvLine
                    {
                        ImportCsvLineValue = importCsvLine
                    });
                }
                else
                {
                    var resultHelper = GetLineItems(dataRow, allSeperators);
                    if (resultHelper != null)
                    {
                        var importCsvLineList = resultHelper.Select((t, k) => new KeyValuePair<int, string>(k, t)).ToList();
                        result.Add(new ImportCsvLine
                        {
                            ImportCsvLineValue = importCsvLineList
                        });
                    }
                }
            }
            return result;
        }

        public List<ImportErrorItem> CreateListViewColumnBindings(int count = 0)
        {
            #region InitilizeParser
            // The parser is the shared instance; its settings are refreshed from the model on
            // every call so the preview matches the current choices.
            CsvFileParser csvParser = _csvFileParser; _csvFileParser.Encoding = EncodingTyp; _csvFileParser.FilePath = _importDataPath;
            string seperator = "";
            switch (SelectedSeperator)
            {
                case CsvSeparator.SeparatorSpace:
                    seperator = " ";
                    break;
                case CsvSeparator.SeparatorTabStop:
                    seperator = "\t";
                    break;
                case CsvSeparator.SeparatorSemicolon:
                    seperator = ";";
                    break;
                case CsvSeparator.SeparatorComma:
                    seperator = ",";
                    break;
                case CsvSeparator.SeparatorCustom:
                    seperator = CustomSeperatorText;
                    break;
                default:
                    // Any separator type that is not listed here throws. A new CsvSeparator value
                    // needs a case in this switch before it can be previewed.
                    throw new ArgumentOutOfRangeException(nameof(SelectedSeperator), SelectedSeperator, null);
            }
            csvParser.TextQualifier = TextQualifier;
            csvParser.Seperator = seperator;
            #endregion

            // A new list replaces the previous errors, so line errors from an earlier read
            // disappear.
            Errors = new List<ImportErrorItem>();

            // Both lists are cleared; TemporareListViewColumnBindingList must already exist here.
            ListViewColumnBindingList.Clear();
            TemporareListViewColumnBindingList.Clear();

            // One extra record is requested for the header row, so 5 becomes 6. A count of 0 is
            // passed to the parser unchanged.
            if (count != 0 && RegardFirstRow )
            {
                count = count + 1;
            }
            var importData = csvParser.ReadFormattedCsvData(count);

            if (importData != null && importData.Any())
            {
                // The first record sets the expected width. Any record of another width is
                // reported with its 0-based position in importData, not its file line; widths 3,
                // 3, 4 give an error at position 2. With a header, the header itself is position
                // 0.
                int recordLength = importData.First().RecordValues.Count;
                List<ImportErrorItem> errorList = importData
                    .Select((record, index) => new { record, index })
                    .Where(x => x.record.RecordValues.Count != recordLength)
                    .Select(x => new ImportErrorItem
                    {
                        ErrorText = string.Format(BaseCsvImportViewResource.ImportFailedAtLine, x.index)
                    }).ToList();
                // On any width mismatch, no rows are built, so the preview is empty and FieldList
                // is left as it was.
                if (errorList.Any())
                {
                    Errors.AddRange(errorList);
                }
                else
                {
                    var fieldDescriptions = new List<string>();
                    if (RegardFirstRow)
                    {
                        fieldDescriptions = importData.First().RecordValues;
                    }
                    else
                    {
                        fieldDescriptions = Enumerable.Range(1, recordLength)
                            .Select(x => LanguageHelper.GetStringResourceByName(FieldName, typeof(Global), null) + x)
                            .ToList();
                    }
                    // Every record, the header included, becomes a row that pairs each column name
                    // with its value. Only record 0 with RegardFirstRow set is flagged as header.
                    // DataLineIndex takes the parser's starting line number of the record.
                    foreach (ListViewColumnBinding listViewColumnBinding in importData
                                 .Select((record, index) => new ListViewColumnBinding()
                                 {
                                     ColumnArray = fieldDescriptions
                                         .Zip(record.RecordValues, (description, value) => new KeyValuePair<string, string>(description, value)).ToList(),
                                     IsFirstRowHeader = RegardFirstRow,
                                     IsHeader = RegardFirstRow && index == 0,
                                     DataLineIndex = record.LineNumberStart
                                 }).ToList())
                    {
                        TemporareListViewColumnBindingList.Add(listViewColumnBinding);
                    }
                    // The columns are named as the rows are keyed, for the field assignment.
                    FieldList = fieldDescriptions;
                }
            }

            // Published even when empty, so a failed read clears the preview.
            ListViewColumnBindingList = new ObservableCollection<ListViewColumnBinding>(TemporareListViewColumnBindingList);
            return Errors;
        }

        /// <summary>
        /// Strips the qualifier from both ends of the key and of the value, each on its own and
        /// only when both ends match. With "\"", the pair ("\"Name\"", "\"Bob\"") becomes ("Name",
        /// "Bob"), and an unquoted "Bob" stays as it is. It returns null when the qualifier is
        /// null, or when it is non-empty and the key or the value is not longer than it. An empty
        /// qualifier returns the pair unchanged.
        /// </summary>
        private KeyValuePair<string, string>? AppendTextQualifierOnItem(KeyValuePair<string, string> item)
        {
            if (!(item.Value.Length > TextQualifier?.Length && item.Key.Length > TextQualifier?.Length) &&
                TextQualifier?.Length != 0)
            {
                return null;
            }
            string xFirstCharacter = item.Value.Substring(0, TextQualifier.Length);
            string xLastItemCharacter =
                item.Value.Substring(item.Value.Length - TextQualifier.Length, TextQualifier.Length);
            string firstItemCharacter = item.Key.Substring(0, TextQualifier.Length);
            string lastItemCharacter = item.Key.Substring(item.Key.Length - TextQualifier.Length, TextQualifier.Length);
            string xObjectKey = item.Key;
            string textValue = item.Value;
            if (firstItemCharacter == TextQualifier && lastItemCharacter == TextQualifier)
            {
                xObjectKey = item.Key.Substring(TextQualifier.Length, item.Key.Length - (TextQualifier.Length * 2));
            }

            if (xFirstCharacter == TextQualifier && xLastItemCharacter == TextQualifier)
            {
                textValue = item.Value.Substring(TextQualifier.Length,
                    item.Value.Length - (TextQualifier.Length * 2));
            }
            return new KeyValuePair<string, string>(xObjectKey, textValue);
        }

        /// <summary>
        /// A line as wide as the header passes. So does a line with exactly one item, such as a
        /// blank line, which splits into a single empty item. Every other line is recorded in
        /// Errors and in FailedImportLineIndexes under the given lineIndex.
        /// </summary>
        private void CheckLineLength(IReadOnlyCollection<string> fieldDescriptionList,
            ImportCsvLine importCsvLine, int lineIndex)
        {
            if (fieldDescriptionList.Count == importCsvLine.ImportCsvLineValue.Count)
            {
                return;
            }
            if (importCsvLine.ImportCsvLineValue.Count == 1)
            {
                return;
            }

            Errors.Add(new ImportErrorItem()
            {
                ErrorText = string.Format(BaseCsvImportViewResource.ImportFailedAtLine, lineIndex)
            });
            FailedImportLineIndexes.Add(lineIndex);
        }

        /// <summary>
        /// Builds the field descriptions.
        /// </summary>
        private List<string> BuildFieldDescriptions(
            List<KeyValuePair<int, string>> fieldDescriptionList, IEnumerable<string> seperators)
        {
            // The names are first joined with all separators concatenated, then split again on
            // Seperators further down.
            string fieldDescriptionFormatted = string.Empty;
            string seperatorHelper = string.Empty;
            int numberOfColumns = 0;
            foreach (string seperator in seperators)
            {
                seperatorHelper = seperatorHelper + seperator;
            }

            foreach (KeyValuePair<int, string> fieldDescription in fieldDescriptionList)
            {
                if (fieldDescriptionFormatted != string.Empty)
                {
                    fieldDescriptionFormatted = fieldDescriptionFormatted + seperatorHelper;
                }

                if (RegardFirstRow)
                {
                    // The index is the entry's position among equally named entries, so the first
                    // keeps its name and later ones get that position appended;
                    // ["Id","Name","Id","Id"] gives Id, Name, Id1, Id2.
                    var index = fieldDescriptionList.Where(e => e.Value == fieldDescription.Value).IndexOf(fieldDescription);
                    if (fieldDescriptionList.Count(e => e.Value == fieldDescription.Value) > 1 && index != 0)
                    {
                        var fieldDescriptionHelper = fieldDescription.Value + index;
                        fieldDescriptionFormatted = fieldDescriptionFormatted + fieldDescriptionHelper;
                    }
                    else
                    {
                        var fieldDescriptionHelper = fieldDescription.Value;
                        fieldDescriptionFormatted = fieldDescriptionFormatted + fieldDescriptionHelper;
                    }
                }
                else
                {
                    // Without a header, names are the localized FieldName text plus a 1-based
                    // running number.
                    fieldDescriptionFormatted = fieldDescriptionFormatted + LanguageHelper.GetStringResourceByName(FieldName, typeof(Global), null) + (numberOfColumns + 1);
                }

                numberOfColumns = numberOfColumns + 1;

            }

            // This split uses the Seperators property, not the seperators parameter; a description
            // that itself contains a separator comes back as several entries.
            var result = fieldDescriptionFormatted.Split(Seperators, StringSplitOptions.None).ToList();
            foreach (string fieldDescription in result)
            {
                // Blank names add at most one CheckFieldDescription error to ErrorList; a second
                // blank name finds it present and adds nothing.
                if (!string.IsNullOrWhiteSpace(fieldDescription))
                {
                    continue;
                }

                if (ErrorList.FirstOrDefault(e => e.Id == (int)CwDataImportProgressNames.CheckFieldDescription) !=
                    null)
                {
                    continue;
                }

                ErrorList.Add(new ObjectBinding((int)CwDataImportProgressNames.CheckFieldDescription,
                    BaseCsvImportViewResource.FieldDescriptionEmptyError, null));
                ErrorList = new List<ObjectBinding>(ErrorList.ToList());
            }

            return result;
        }
        #endregion

        #region overrides

        /// <summary>
        /// gets the data from the data path.
        /// </summary>
        public override void GetDataFromDataPath()
        {
            // Removes a stale ReadCsv error before the full read, as ShowDataPreview does.
            var error = ErrorList.FirstOrDefault(e => e.Id == (int)CwDataImportProgressNames.ReadCsv);
            if (error != null)
            {
                ErrorList.Remove(error);
                ErrorList = new List<ObjectBinding>(ErrorList.ToList());
            }
            // Refreshes the assignment actions and checks file access before the file is parsed.
            GetDataFromCsv(false);
            ListViewColumnBindingList.Clear();
            // Reads every record with the default count of 0. It relies on
            // TemporareListViewColumnBindingList created by an earlier ShowDataPreview.
            List<ImportErrorItem> lineErrors = CreateListViewColumnBindings();
            if (lineErrors.Count == 0)
            {
                return;
            }
            // Errors are published and forwarded as in ShowDataPreview.
            Errors.Add(new ImportErrorItem()
            {
                ErrorText = BaseCsvImportViewResource.ImportFormatWrong
            });
            Errors = new List<ImportErrorItem>(Errors);
            if (CurrentRunningTask != null)
            {
                foreach (var importErrorItem in lineErrors)
                {
                    CurrentRunningTask.AddError(importErrorItem.ErrorText, importErrorItem.DataName, importErrorItem.DataId);
                }
            }
        }

        /// <summary>
        /// gets the data from the data path.
        /// </summary>
        public void GetDataFromCsv(bool hasSettingsChanged, int dataCount = 0)
        {
            // Rebuilt on every call, so user-right changes are picked up on the next read.
            AssignmentActionTypes = new Dictionary<AssignmentActionType, string>();
            // Inserting a column as an item or ignoring it is always offered.
            AssignmentActionTypes.Add(AssignmentActionType.ActionTypeInsert, LanguageHelper.GetStringResourceByName(AssignmentActionType.ActionTypeInsert.ToString(), typeof(WizardFieldAssignmentViewResource), null));
            AssignmentActionTypes.Add(AssignmentActionType.ActionTypeIgnore, LanguageHelper.GetStringResourceByName(AssignmentActionType.ActionTypeIgnore.ToString(), typeof(WizardFieldAssignmentViewResource), null));
            // The tag and organisation unit actions are offered only when the matching user-right
            // option is true; a missing option counts as false.
            if (Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false))
            {
                AssignmentActionTypes.Add(AssignmentActionType.ActionTypeInsertAsTag, LanguageHelper.GetStringResourceByName(AssignmentActionType.ActionTypeInsertAsTag.ToString(), typeof(WizardFieldAssignmentViewResource), null));
            }

            if (Session.OptionHandler.GetBoolOption("UserRightOptionCanAddOrganisationUnitGroup", false))
            {
                AssignmentActionTypes.Add(AssignmentActionType.ActionTypeInsertAsOrganisationUnit, LanguageHelper.GetStringResourceByName(AssignmentActionType.ActionTypeInsertAsOrganisationUnit.ToString(), typeof(WizardFieldAssignmentViewResource), null));
            }
            // A new ImportCsv with the current encoding is created for each access check.
            ImportCsv = new ImportCsv()
            {
                EncodingTyp = EncodingTyp
            };
            try
            {
                ImportCsv.TryAccessFile(_importDataPath);
                // HasSettingsChanged takes the argument only when the file could be accessed.
                HasSettingsChanged = hasSettingsChanged;
            }
            catch (Exception ex)
            {
                string exceptionText = ExceptionHelper.GetExceptionText(ex);
                // An identical message following the last reported one is not shown again.
                // _lastExceptionText is not reset after a successful access, so the same message
                // after a success is still suppressed. The trace is written every time.
                if (_lastExceptionText != exceptionText)
                {
                    _exceptionAction?.Invoke(exceptionText);
                }
                _lastExceptionText = exceptionText;
                PsrTrace.ReportMessage(null, "Exception on GetDataFromCsv", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.WarningMessage);
            }
        }

        #endregion

        public void InitializeBaseData()
        {
            // Only the KeePass CSV structure triggers the initial read, with HasSettingsChanged
            // true and 50 passed as dataCount; every other format does nothing.
            if (_structureFormat == ImportStructureFormat.ImportStructureCsvKeePass)
            {
                GetDataFromCsv(true, 50);

            }
        }

        public override void SaveOptions()
        {
            // Only these three settings are stored; the separator and the encoding are not.
            var importSettings = new ImportSettings
            {
                RegardFirstRow = RegardFirstRow,
                TextQualifier = TextQualifier,
                CustomSeperatorText = CustomSeperatorText,
            };
            // Stored under the current user's id, so each user keeps their own settings.
            Session.OptionHandler.UpdateOptionObject(ConstCsvImportSettingsOptionName,  null, importSettings, CurrentSession.User.Id);
        }

        public override void LoadOptions()
        {
            // A null result means nothing was saved, and the current settings stay as they are.
            var importSettings = Session.OptionHandler.GetObjectOption<ImportSettings>(ConstCsvImportSettingsOptionName, CurrentSession.User);
            if (importSettings == null)
            {
                return;
            }
            // Assigned through the setters, so each of the three lines reads a preview, sets
            // HasSettingsChanged and revalidates. The custom text is only checked if the custom
            // separator is already selected.
            RegardFirstRow = importSettings.RegardFirstRow;
            TextQualifier = importSettings.TextQualifier;
            CustomSeperatorText = importSettings.CustomSeperatorText;
        }
    }
}
