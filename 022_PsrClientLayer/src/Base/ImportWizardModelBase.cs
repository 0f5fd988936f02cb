/*
 * Reads a delimited text file into rows of strings, maps header columns to property names supplied
 * by a subclass, and turns each remaining row into a T that the subclass imports.
 * LoadImportDataMappings must run before RunImport: it fills ParsedImportData, DataColumnNames and
 * ImportDataColumMappings, and GenerateDataItems reads all three. Subclasses build items through
 * AssignData and may use the typed parsing helpers, SetDataTags, ImportDataBindings and
 * SaveRightTemplates. SaveRightTemplates stores the progress task and the item being processed in
 * fields, so that InheritanceErrorOccurred can report errors against that item.
 */
using DevExpress.Mvvm;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Text;

namespace PsrClientLayer.Base
{
    public abstract class ImportWizardModelBase<T> : ImportModelBase<T>, IImportWizardModel
    {
        #region Fields
        /// <summary>
        /// Lower bound for parsed dates: the Windows file-time epoch, converted to local time.
        /// </summary>
        private readonly DateTime _dateTimeMinValue = DateTime.FromFileTime(0);

        /// <summary>
        /// Upper bound for parsed dates: the largest value a SQL Server datetime can hold. Together
        /// with the lower bound it forms the inclusive range that both date helpers check.
        /// </summary>
        private readonly DateTime _dateTimeMaxValue = (DateTime)SqlDateTime.MaxValue;

        /// <summary>
        /// The item whose right templates are being applied. InheritanceErrorOccurred reads it to
        /// name the failing item. It still holds the last item after SaveRightTemplates finishes.
        /// </summary>
        private JalrotorData _currentRightTemplateData;

        /// <summary>
        /// Set by SaveRightTemplates. While it is null, InheritanceErrorOccurred discards every
        /// error.
        /// </summary>
        private ProgressTask _task;
        /// <summary>
        /// Reserved characters. CheckSign rejects any separator or text qualifier that contains one
        /// of these three.
        /// </summary>
        protected const char ListBeginSign = '﴾';

        protected const char ListEndSign = '﴿';

        protected const char ListSeparatorSign = '֏';

        private ImportType _selectedImportType;

        private string _selectedSeparator;

        private string _textQualifier;

        private string _importPath;

        private Encoding _selectedEncoding;

        private AddRangeObservableCollection<DataRightTemplateBinding> _currentDataRightTemplates;
        #endregion

        /// <summary>
        /// The defaults are CSV, a semicolon separator, a double-quote qualifier and the system
        /// default encoding. The empty path makes DoesFileExists false until a path is set. The
        /// collections are created once here; all except CurrentDataRightTemplates are get-only and
        /// are never replaced.
        /// </summary>
        protected ImportWizardModelBase()
        {
            _selectedImportType = ImportType.Csv;
            _selectedSeparator = ";";
            _textQualifier = @"""";
            _importPath = string.Empty;
            _selectedEncoding = Encoding.Default;

            ParsedImportData = new List<string[]>();

            ImportDataColumMappings = new AddRangeObservableCollection<PropertyMapping>();
            DataColumnNames = new AddRangeObservableCollection<Tuple<int, string>>();
            CurrentDataRightTemplates = new AddRangeObservableCollection<DataRightTemplateBinding>();
            Tags = new List<JalrotorTag>();
        }

        #region Properties
        public ImportType SelectedImportType
        {
            get { return _selectedImportType; }
            set { SetProperty(ref _selectedImportType, value, nameof(SelectedImportType)); }
        }

        /// <summary>
        /// Never returns false. A reserved character throws instead, and a null value also throws
        /// on the Contains call. So the guards in the setters below never take their early return.
        /// </summary>
        private static bool CheckSign(string value)
        {
            if (value.Contains(ListBeginSign) || value.Contains(ListEndSign) || value.Contains(ListSeparatorSign))
            {
                throw new JalrotorException(@"This sign is invalid!", JalrotorExceptionCode.ValueNotAllowed);
            }

            return true;
        }

        public string SelectedSeparator
        {
            get { return _selectedSeparator; }
            set
            {
                // An invalid value throws out of the setter, so the field keeps its old value and
                // no change notification is raised.
                if (!CheckSign(value)) return;

                SetProperty(ref _selectedSeparator, value, nameof(SelectedSeparator));
            }
        }

        public string TextQualifier
        {
            get { return _textQualifier; }
            set
            {
                if (!CheckSign(value)) return;
                SetProperty(ref _textQualifier, value, nameof(TextQualifier));                
            }
        }

        public string ImportPath
        {
            get => _importPath;
            set => SetProperty(ref _importPath, value, nameof(ImportPath));
        }

        public Encoding SelectedEncoding
        {
            get { return _selectedEncoding; }
            set { SetProperty(ref _selectedEncoding, value, nameof(SelectedEncoding)); }
        }

        /// <summary>
        /// Passed as ParentId to every InheritanceModel created in SaveRightTemplates.
        /// </summary>
        public virtual Guid ParentOrganisationUnitId { get; set; }

        public virtual bool ParentOrganisationUnitIdRequired => false;

        /// <summary>
        /// One string array per CSV record, and the first record, the header row, is included.
        /// ParseCsvImportData refills it, and GenerateDataItems works on a copy.
        /// </summary>
        public List<string[]> ParsedImportData { get; }

        public AddRangeObservableCollection<PropertyMapping> ImportDataColumMappings { get; }

        /// <summary>
        /// Pairs of a column index and that column's header text from the first record. Set on the
        /// UI thread in LoadImportDataMappings.
        /// </summary>
        public AddRangeObservableCollection<Tuple<int,string>> DataColumnNames { get; }

        public AddRangeObservableCollection<DataRightTemplateBinding> CurrentDataRightTemplates
        {
            get => _currentDataRightTemplates;
            set => SetProperty(ref _currentDataRightTemplates, value, nameof(CurrentDataRightTemplates));
        }
        #endregion

        private Guid _selectedTemplateGroupId;
        public Guid SelectedTemplateGroupId
        {
            get => _selectedTemplateGroupId;
            set => SetProperty(ref _selectedTemplateGroupId, value, nameof(SelectedTemplateGroupId));
        }

        #region Protected/Private Methods
        /// <summary>
        /// Flags records whose column count differs from the mean count rounded to an integer.
        /// Example: counts 5,5,5,4 give a mean of 4.75, which rounds to 5, so record 4 is reported.
        /// Convert.ToInt32 rounds halves to even: counts 4 and 5 give 4.5, which becomes 4, so
        /// record 2 is flagged. With counts 3,3,6 the mean is 4 and all three records are flagged.
        /// </summary>
        private IEnumerable<Exception> CheckForInvalidDataRecords()
        {
            var exceptions = new List<Exception>();
            if (ParsedImportData == null || ParsedImportData.Count == 0)
            {
                return exceptions;
            }

            var numberOfColumns = new Dictionary<int, int>();
            for (var i = 0; i < ParsedImportData.Count; i++)
            {
                var columns = ParsedImportData[i];
                var columnsCount = columns.Length;
                // Keys are zero-based record indexes. The reported record number and
                // PlausibilityFieldValue add 1.
                numberOfColumns.Add(i, columnsCount);
            }

            // Average is called only on a non-empty dictionary, because the empty case returned
            // above.
            var averageCount = Convert.ToInt32(numberOfColumns.Average(pair => pair.Value));
            var invalidItems = numberOfColumns.Where(pair => pair.Value != averageCount);
            exceptions.AddRange(invalidItems.Select(item => new JalrotorExceptionPlausibility($"Error reading data of file. Invalid record: '{item.Key+1}'", JalrotorExceptionCode.InvalidCsvDataRecord){ PlausibilityFieldValue = (item.Key+1).ToString() }));

            return exceptions;
        }

        private void ParseCsvImportData()
        {
            // Cleared before any check, so a missing or unreadable file leaves ParsedImportData
            // empty.
            ParsedImportData.Clear();

            if (!DoesFileExists(ImportPath))
            {
                throw new JalrotorException("Invalid import path!", JalrotorExceptionCode.InvalidPath);
            }

            if (!HasReadAccessToFile(ImportPath))
            {
                throw new JalrotorException("No read access to the file path!", JalrotorExceptionCode.FileAccessDenied);
            }

            var aggregateExceptionList = new List<Exception>();
            try
            {
                var csvParser = new CsvFileParser(ImportPath, SelectedEncoding)
                {
                    TextQualifier = TextQualifier,
                    Seperator = SelectedSeparator
                };

                csvParser.ReloadFile();
                var csvRecords = csvParser.ReadFormattedCsvData();

                // Rows are stored before the consistency check. When the AggregateException below
                // is thrown, ParsedImportData still holds every parsed row.
                ParsedImportData.AddRange(csvRecords.Select(x => x.RecordValues.ToArray()));
                aggregateExceptionList.AddRange(CheckForInvalidDataRecords());

                // Not caught by the IOException or UnauthorizedAccessException handlers below, so
                // it reaches the caller unchanged.
                if (aggregateExceptionList.Count > 0)
                {
                    throw new AggregateException("Errors because of inconsistent CSV-File!", aggregateExceptionList);
                }
            }
            catch (IOException io)
            {
                // IO and access failures during parsing are rethrown as FileAccessDenied with the
                // original exception kept as the inner one.
                throw new JalrotorException("No read access to the file path!", JalrotorExceptionCode.FileAccessDenied, io);
            }
            catch (UnauthorizedAccessException uex)
            {
                throw new JalrotorException("No read access to the file path!", JalrotorExceptionCode.FileAccessDenied, uex);
            }
        }

        /// <summary>
        /// Handler attached to each InheritanceModel in SaveRightTemplates. Errors go to the stored
        /// task. When no item is current, the error is recorded with a null name and Guid.Empty.
        /// </summary>
        private void InheritanceErrorOccurred(object sender, InheritanceExceptionEventArgs args)
        {
            if (_task == null) return;
            if (args?.Exception == null) return;

            if (_currentRightTemplateData == null)
            {
                _task.AddError(ExceptionHelper.GetExceptionText(args.Exception), null, Guid.Empty);
                return;
            }

            _task?.AddError(ExceptionHelper.GetExceptionText(args.Exception), _currentRightTemplateData.DataName(), _currentRightTemplateData.Id);
        }
        #endregion

        /// <summary>
        /// This method checks and assigns the CSV data to the class properties
        /// </summary>
        /// <param name="dataItem">key: class property name; value: value to assign</param>
        /// <returns></returns>
        protected abstract T AssignData(IDictionary<string, string> dataItem);

        protected abstract void RunCsvImport(ProgressTask task, IList<T> items);

        /// <summary>
        /// Adds each binding through the session's binding handler and publishes the add on the UI
        /// thread. A failure in one binding becomes an ErrorItem and the loop goes on with the
        /// next. A null list or task throws. An empty list returns an empty result.
        /// </summary>
        protected IEnumerable<ErrorItem> ImportDataBindings(IList<JalrotorDataBinding> dataBindings, ProgressTask task)
        {
            if (dataBindings == null)
            {
                throw new ArgumentNullException(nameof(dataBindings));
            }
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            var errors = new List<ErrorItem>();
            if (dataBindings.Count == 0)
            {
                return errors;
            }

            foreach (var dataBinding in dataBindings)
            {
                try
                {
                    task.CheckIfCancelRequested();

                    task.SetProgressInfo(string.Format(DynamicImportWizardViewResource.ProgressAddDataBinding, dataBinding.Data?.ExtendedDataName()), true);

                    //Bei einer OU sicherstellen, dass es immer nur ein ParentObject gibt
                    if (dataBinding.Data is JalrotorOrganisationUnit)
                    {
                        // For an organisation unit, looks up its existing bindings. If one already
                        // has the same parent, this binding is skipped. Otherwise existing
                        // bindings whose parent is a user or group type and differs are removed
                        // before the new one is added.
                        var parentBindings = Session?.DataBindingHandler.GetDataBindingByData(dataBinding.Data.Id, JalrotorEntityObjectType.EntityObjectTypeGroup);
                        if (parentBindings != null && parentBindings.Count > 0)
                        {
                            if (parentBindings.Any(b => b.ParentDataId == dataBinding.ParentDataId)) //exists already
                            {
                                continue;
                            }

                            foreach (var existingBinding in parentBindings)
                            {
                                if (existingBinding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser || existingBinding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup)
                                {
                                    if (existingBinding.ParentDataId != dataBinding.ParentDataId)
                                    {
                                        Session?.DataBindingHandler.RemoveDataBinding(existingBinding.DataId, existingBinding.ParentDataId);
                                        // Each foreach iteration has its own existingBinding
                                        // variable, so every queued UI call publishes the binding
                                        // from its own iteration.
                                        RunOnUiThread(() =>
                                        {
                                            CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, existingBinding);
                                        });
                                    }
                                }
                            }
                        }

                        // After the old parents are removed, a new binding is added only when the
                        // new parent is a cluster or an organisation unit, the kinds removed above.
                        if (dataBinding.ParentDataType != JalrotorEntityObjectType.EntityObjectTypeUser && dataBinding.ParentDataType != JalrotorEntityObjectType.EntityObjectTypeGroup) continue;
                    }

                    Session?.DataBindingHandler.AddDataBinding(dataBinding.DataId, dataBinding.DataType, dataBinding.ParentDataId, dataBinding.ParentDataType);
                    RunOnUiThread(() =>
                    {
                        CurrentSession.Aggregators?.PublishAddEvent(SessionId, dataBinding);
                    });
                }
                catch (Exception e)
                {
                    // The binding's Data may be null, so DataName is read with a null-conditional
                    // and the name may be null.
                    errors.Add(new ErrorItem { DataId = dataBinding.DataId, DataName = dataBinding.Data?.DataName(), ErrorText = ExceptionHelper.GetExceptionText(e) });
                }
            }

            return errors;
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here. It accepts names and numeric strings, and a number
        /// such as "42" parses even if no member has that value. Anything else returns
        /// defaultValue.
        /// </summary>
        protected JalrotorEntityObjectType GetObjectTypeValue(string value, JalrotorEntityObjectType defaultValue = JalrotorEntityObjectType.EntityObjectTypeUnknown)
        {
            if (!Enum.TryParse(value, out JalrotorEntityObjectType returnValue))
            {
                return defaultValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Accepts "true" or "false" in any letter case, with surrounding spaces. "1" or "yes"
        /// gives defaultValue.
        /// </summary>
        protected bool GetBoolValue(string value, bool defaultValue = false)
        {
            if (!bool.TryParse(value, out var returnValue))
            {
                return defaultValue;
            }

            return returnValue;
        }
        /// <summary>
        /// Parses with the current culture. Empty, non-numeric or out-of-range text gives
        /// defaultValue.
        /// </summary>
        protected int GetIntValue(string value, int defaultValue = 0)
        {
            if (!int.TryParse(value, out var returnValue))
            {
                return defaultValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Uses the current culture, and group separators are allowed. So "1,5" is 1.5 where the
        /// comma is the decimal separator, but 15 where it is the group separator.
        /// </summary>
        protected decimal GetDecimalValue(string value, decimal defaultValue = 0)
        {
            if (!decimal.TryParse(value, out var returnValue))
            {
                return defaultValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Same culture rule as GetDecimalValue. Unparsable text gives defaultValue.
        /// </summary>
        protected double GetDoubleValue(string value, double defaultValue = 0)
        {
            if (!double.TryParse(value, out var returnValue))
            {
                return defaultValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns Guid.Empty for bad input, so bad input cannot be told apart from an empty GUID.
        /// GetNullableGuidValue returns null for bad input instead.
        /// </summary>
        protected Guid GetGuidValue(string value)
        {
            if (!Guid.TryParse(value, out var returnValue))
            {
                return Guid.Empty;
            }

            return returnValue;
        }

        protected Guid? GetNullableGuidValue(string value)
        {
            return Guid.TryParse(value, out var returnValue) ? returnValue : (Guid?)null;
        }

        /// <summary>
        /// Parses with the current culture and keeps the value only within the file-time epoch and
        /// the SQL datetime maximum. DateTime.MinValue marks failure, and it lies below that range,
        /// so it cannot be mistaken for a parsed value.
        /// </summary>
        protected DateTime GetDateTimeValue(string value)
        {
            return DateTime.TryParse(value, out var returnValue) && returnValue >= _dateTimeMinValue && returnValue <= _dateTimeMaxValue ? returnValue : DateTime.MinValue;
        }

        protected DateTime? GetNullableDateTimeValue(string value)
        {
            // Same range check as GetDateTimeValue, but failure gives null. A successful result is
            // marked as local time without being converted.
            return DateTime.TryParse(value, out var returnValue) && returnValue >= _dateTimeMinValue && returnValue <= _dateTimeMaxValue ? DateTime.SpecifyKind(returnValue, DateTimeKind.Local) : (DateTime?)null;
        }

        /// <summary>
        /// Enum.Parse throws on null, empty or unknown text, and on a TEnum that is not an enum.
        /// Every one of these exceptions is swallowed and defaultValue is returned. Names are
        /// matched case-sensitively.
        /// </summary>
        protected TEnum GetEnumTypeValue<TEnum>(string value, TEnum defaultValue = default(TEnum))
        {
           var type = typeof(TEnum);

            try
            {
                return (TEnum)Enum.Parse(type, value);
            }
            catch (Exception)
            {
                //ignore
            }
            return defaultValue;
        }

        /// <summary>
        /// Replaces DataTags with a fresh list linking every entry in Tags, both by object and by
        /// id. With no tags, the item's existing DataTags are left untouched.
        /// </summary>
        protected void SetDataTags(JalrotorData jalrotorData)
        {
            if (Tags.Count > 0)
            {
                jalrotorData.DataTags = new List<JalrotorDataTag>();
                foreach (var tag in Tags)
                {
                    jalrotorData.DataTags.Add(new JalrotorDataTag { Data = jalrotorData, DataId = jalrotorData.Id, Tag = tag, TagId = tag.Id });
                }
            }
        }

        /// <summary>
        /// Applies the selected right templates to each item, one InheritanceModel per item. The
        /// item is made current before Start so that handler errors name it. If
        /// CurrentDataRightTemplates is null, nothing runs and _task is not set.
        /// </summary>
        public void SaveRightTemplates(ProgressTask task, IEnumerable<JalrotorData> jalrotorDatas)
        {
            if (CurrentDataRightTemplates == null)
            {
                return;
            }

            _task = task;

            // The template list is snapshotted once, so every item gets the same templates even if
            // the bound collection changes during the loop.
            var dataRightTemplates = CurrentDataRightTemplates.Select(t => t.DataRightTemplate).ToList();
            foreach (var jalrotorData in jalrotorDatas)
            {
                task.SetProgressInfo(string.Format(DynamicImportWizardViewResource.ProgressSaveRightTemplate, jalrotorData.ExtendedDataName()), true);

                _currentRightTemplateData = jalrotorData;
                var modul = new InheritanceModel(dataRightTemplates, jalrotorData)
                {
                    ParentId = ParentOrganisationUnitId,
                    TemplateGroupId = SelectedTemplateGroupId
                };
                // A new handler is attached to each model, so errors raised during Start are
                // reported against this jalrotorData.
                modul.InheritanceErrorOccurred += InheritanceErrorOccurred;
                modul.Start();
            }
        }

        /// <summary>
        /// Treats the first record as the header row. If the number of non-blank headers equals the
        /// number of import properties, each property is matched to a header by name, ignoring
        /// case, and a property with no match gets a mapping without a column. Otherwise the
        /// mappings are positional.
        /// </summary>
        public void LoadImportDataMappings(string fallbackColumnHeaderNamePrefix)
        {
            var importPropertyNames = new List<string>();
            var properties = GetImportPropertyNames();
            if (properties != null)
            {
                importPropertyNames.AddRange(properties);
            }          

            // Throws on a missing or unreadable file or on inconsistent records, before any
            // mapping is built.
            ParseCsvImportData();

            if (ParsedImportData == null || ParsedImportData.Count == 0)
            {
                throw new JalrotorException("No import data found!", JalrotorExceptionCode.NoImportDataFound);
            }

            var importDataColumMappings = new List<PropertyMapping>();
            var columnHeaders = ParsedImportData[0];
            // Example: properties Name and Email with headers "name", "email" and "" count 2
            // non-blank names, so they are matched by name at indexes 0 and 1. Headers "a", "b",
            // "c" count 3, so the positional branch runs.
            var numNames = columnHeaders.Count(c => !string.IsNullOrWhiteSpace(c));
            if (importPropertyNames.Count == numNames)
            {
                foreach (var propertyName in importPropertyNames)
                {
                    var propertyIndex = columnHeaders.FindIndex(c => string.Equals(c, propertyName, StringComparison.CurrentCultureIgnoreCase));
                    if (propertyIndex < 0)
                    {
                        importDataColumMappings.Add(new PropertyMapping { ObjectPropertyName = propertyName });
                    }
                    else
                    {
                        importDataColumMappings.Add(new PropertyMapping { ObjectPropertyName = propertyName, DataColumnName = columnHeaders[propertyIndex], Index = propertyIndex });
                    }
                }
            }
            else
            {
                for (int i = 0; i < importPropertyNames.Count; i++)
                {
                    // Positional mappings carry an index and a name built from the prefix, so a
                    // prefix of "Column {0}" gives "Column 0", "Column 1" and so on.
                    // ObjectPropertyName stays unset, so GenerateDataItems ignores these mappings
                    // until a property is assigned to them.
                    importDataColumMappings.Add(new PropertyMapping{ Index = i, DataColumnName = string.Format(fallbackColumnHeaderNamePrefix, i) });
                }
            }

            // With no import properties, nothing is replaced, and the earlier column names and
            // mappings remain.
            if (importDataColumMappings.Count > 0)
            {
                // Both bound collections are replaced on the UI thread. SetRange swaps their whole
                // contents.
                RunOnUiThread(() =>
                {
                    var headerList = columnHeaders.Select((t, index) => new Tuple<int, string>(index, t))
                        .ToList();
                    DataColumnNames.SetRange(headerList);
                    ImportDataColumMappings.SetRange(importDataColumMappings);
                });
               
            }
        }

        protected abstract string[] GetImportPropertyNames();

        /// <summary>
        /// Builds a property-to-value dictionary per record from the mappings whose Index equals
        /// the cell's column, then asks AssignData for an item. A null result is dropped without an
        /// error.
        /// </summary>
        private IList<T> GenerateDataItems(ProgressTask task)
        {
            if (task == null)
            {
                throw new ArgumentNullException(nameof(task));
            }

            if (ParsedImportData == null || ParsedImportData.Count == 0)
            {
                return new List<T>();
            }

            var parsedData = ParsedImportData.ToList();
            var retResult = new List<T>();
            foreach (string[] csvRecord in parsedData)
            {
                var currentDic = new Dictionary<string, string>();
                bool ignoreCsvRecord = false;
                for (int index = 0; index < csvRecord.Length; index++)
                {
                    var csvRecordData = csvRecord[index];
                    foreach (var m in ImportDataColumMappings.Where(m => m.Index == index))
                    {
                        if (string.IsNullOrWhiteSpace(m.ObjectPropertyName)) continue;

                        // In the header row every mapped cell equals its own DataColumnName, so
                        // the flag ends up set and that record is skipped rather than imported.
                        ignoreCsvRecord = csvRecordData == m.DataColumnName;
                        if (ignoreCsvRecord)
                        {
                            break;
                        }

                        if (currentDic.ContainsKey(m.ObjectPropertyName))
                        {
                            // This is thrown outside the per-record try, so a property mapped
                            // twice aborts the whole run rather than one record.
                            throw new JalrotorException($"Invalid property mapping! The objectPropertyName '{m.ObjectPropertyName}' is assigned multiple times, but a property can only have one value!", JalrotorExceptionCode.InvalidImportMapping);
                        }
                        currentDic.Add(m.ObjectPropertyName, csvRecordData);
                    }
                }

                if (ignoreCsvRecord) continue;

                try
                {
                    var item = AssignData(currentDic);
                    if (item != null)
                    {
                        retResult.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    // The error is labelled with the first mapped column name, not with the record
                    // or the column that failed.
                    var propertyMap = ImportDataColumMappings.FirstOrDefault(m => !string.IsNullOrWhiteSpace(m.DataColumnName));
                    task.AddError(AlleLio.ExceptionHelper.GetExceptionText(ex), propertyMap?.DataColumnName, Guid.Empty);
                }

            }

            return retResult;
        }

        /// <summary>
        /// Generates the items and passes them to the subclass's RunCsvImport. Every exception is
        /// traced and rethrown.
        /// </summary>
        public void RunImport(ProgressTask task)
        {
            try
            {
                // CSV is the only supported type. Any other value throws, is logged below and
                // reaches the task like any other failure.
                if (SelectedImportType == ImportType.Csv) //default is CSV
                {
                    task.ProgressInfo = DynamicImportWizardViewResource.ProgressGeneratingData;
                    var getDataLength = GenerateDataItems(task);

                    RunCsvImport(task, getDataLength);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(SelectedImportType));
                }

            }
            catch (Exception ex)
            {
                PrisaRio.PsrTrace.ReportMessage(null, "ImportWizardModelBase->RunImport", ex,
                    PrisaRio.PsrTraceCategories.Wcf,
                    PrisaRio.EscalationLevels.ErrorMessage);
                throw;
            }
        }

        public List<JalrotorTag> Tags { get; }

        /// <summary>
        /// A null, empty or whitespace path counts as missing.
        /// </summary>
        public bool DoesFileExists(string filePath) => !string.IsNullOrWhiteSpace(filePath) && File.Exists(filePath);

        /// <summary>
        /// Tests readability by opening the file with FileShare.None. A file that another process
        /// holds open throws IOException here and gives false. An UnauthorizedAccessException is
        /// not caught and reaches the caller.
        /// </summary>
        public bool HasReadAccessToFile(string filePath)
        {
            if (!DoesFileExists(filePath))
            {
                return false;
            }

            FileStream fs = null;
            try
            {
                var fileInfo = new FileInfo(filePath);
                fs = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return false;
            }
            finally
            {
                // Runs on every path, so the probe stream is always closed before returning.
                fs?.Close();
            }
            return true;
        }

        /// <summary>
        /// Subclasses state whether the parent organisation unit and right templates apply, supply
        /// the task name, and prepare themselves in Initialize.
        /// </summary>
        public abstract bool ConfigureParentOrganisationUnitId { get; }
        public abstract bool UseDataRightTemplates { get; }
        public abstract string ImportTaskName { get; }
        public abstract void Initialize();

        public abstract bool UserCanAddTag { get; }
    }
}
