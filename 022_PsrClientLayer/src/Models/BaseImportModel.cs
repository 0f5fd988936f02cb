using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TorsaRo;
using AlleLio;
using AlleLio.Language;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using JalrotorStringLib;
using QuaveVia;
using QuaveVia.PsrService;
using static QuaveVia.FolderStructureBase;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Base of the CSV and KeePass import models.
    /// </summary>
    public abstract class BaseImportModel : PsrModelBase
    {
        /// <summary>
        /// Set while the offline sync runs, so a running import waits.
        /// </summary>
        public static bool PauseImport { get; set; }

        public enum SupportedImportTypes
        {
            Unknown,
            Csv,
            KeePass,
            KeepassCsv
        }

        /// <summary>
        /// Ids of the entries in ErrorList.
        /// </summary>
        public enum CwDataImportProgressNames
        {
            ReadCsv,
            CheckFieldDescription
        }

        private bool _isValidData;
        private bool _hasSettingsChanged;
        private List<ObjectBinding> _errorList = new List<ObjectBinding>();
        private ObservableCollection<ListViewColumnBinding> _listViewColumnBindingList = new ObservableCollection<ListViewColumnBinding>();
        private List<string> _fieldList = new List<string>();
        private Dictionary<AssignmentActionType, string> _assignmentActionTypes = new Dictionary<AssignmentActionType, string>();
        private string _headerTextImportData;
        private ObservableCollection<FolderStructureOrganisationUnit> _folderStructureOrganisationUnits;

        protected BaseImportModel(ImportStructureFormat structureFormat)
        {
            StructureFormat = structureFormat;
        }

        public bool IsValidData
        {
            get => _isValidData;
            set => SetProperty(ref _isValidData, value, nameof(IsValidData));
        }

        public bool HasSettingsChanged
        {
            get => _hasSettingsChanged;
            set => SetProperty(ref _hasSettingsChanged, value, nameof(HasSettingsChanged));
        }

        /// <summary>
        /// Errors shown in the wizard; a new list instance is assigned to notify the view.
        /// </summary>
        public List<ObjectBinding> ErrorList
        {
            get => _errorList;
            set => SetProperty(ref _errorList, value, nameof(ErrorList));
        }

        public ObservableCollection<ListViewColumnBinding> ListViewColumnBindingList
        {
            get => _listViewColumnBindingList;
            set => SetProperty(ref _listViewColumnBindingList, value, nameof(ListViewColumnBindingList));
        }

        public List<string> FieldList
        {
            get => _fieldList;
            set => SetProperty(ref _fieldList, value, nameof(FieldList));
        }

        public Dictionary<AssignmentActionType, string> AssignmentActionTypes
        {
            get => _assignmentActionTypes;
            set => SetProperty(ref _assignmentActionTypes, value, nameof(AssignmentActionTypes));
        }

        public string HeaderTextImportData
        {
            get => _headerTextImportData;
            set => SetProperty(ref _headerTextImportData, value, nameof(HeaderTextImportData));
        }

        /// <summary>
        /// Line indexes of the data lines the import could not read.
        /// </summary>
        public List<int> FailedImportLineIndexes { get; } = new List<int>();

        /// <summary>
        /// The progress task of the running import; null while none runs.
        /// </summary>
        public ProgressTask CurrentRunningTask { get; protected set; }

        public Dictionary<Guid, Guid> PasswordTempGuidConnection { get; set; }

        /// <summary>
        /// All folders of a folder structure import, nested ones included (see AddFolderChildren).
        /// </summary>
        public ObservableCollection<FolderStructureOrganisationUnit> FolderStructureOrganisationUnits
        {
            get => _folderStructureOrganisationUnits;
            set => SetProperty(ref _folderStructureOrganisationUnits, value, nameof(FolderStructureOrganisationUnits));
        }

        /// <summary>
        /// The deepest nesting depth of the folders.
        /// </summary>
        public int FolderNestedDepth => FolderStructureOrganisationUnits?.Select(f => f.NestingDepth).DefaultIfEmpty(0).Max() ?? 0;

        /// <summary>
        /// Adds the sub folders of the folder, and theirs, to FolderStructureOrganisationUnits.
        /// </summary>
        protected void AddFolderChildren(FolderStructureOrganisationUnit folder)
        {
            if (folder?.FolderOrganisationUnits == null)
                return;
            foreach (var child in folder.FolderOrganisationUnits)
            {
                FolderStructureOrganisationUnits.Add(child);
                AddFolderChildren(child);
            }
        }

        protected void ResetAllCheckBoxesToValue(FolderStructureActionType folderStructureActionType)
        {
            if (FolderStructureOrganisationUnits == null)
                return;
            foreach (var folder in FolderStructureOrganisationUnits)
            {
                folder.SelectedFolderStructureActionType = folderStructureActionType;
            }
        }

        public ImportStructureFormat StructureFormat { get; }

        /// <summary>
        /// Imports every data row (a header row is skipped) as a password on a progress task, in
        /// the default organisation unit (see ImportRow). Rows that fail are
        /// added to FailedImportLineIndexes; onFinished runs when the task ends. Returns null when
        /// the import can't start: unknown type, no rows, an import still running or no new tasks allowed.
        /// fields gives each column's action and item type by its name, as the field assignment page set them.
        /// </summary>
        public Task StartImportAsync(SupportedImportTypes importType, List<CsvField> fields, Action onFinished)
        {
            // Reads all data again with the final settings; the settings page may have left only a preview.
            GetDataFromDataPath();
            var rows = ListViewColumnBindingList?.ToList() ?? new List<ListViewColumnBinding>();
            if (rows.FirstOrDefault()?.IsFirstRowHeader == true)
                rows.RemoveAt(0);
            if (importType == SupportedImportTypes.Unknown || rows.Count == 0 || CurrentRunningTask != null || !SingletonTaskManager.Instance.AllowNewTasks)
                return null;

            FailedImportLineIndexes.Clear();
            return new ProgressTask(ImportWizardViewResource.StartImportPageTitle, PsrAction.Import, PsrActionType.None, task =>
            {
                CurrentRunningTask = task;
                try
                {
                    var parentOrganisationUnitId = GetDefaultOrganisationUnit()?.Id;
                    foreach (var row in rows)
                    {
                        // The offline sync pauses the import until it is done.
                        while (PauseImport)
                            Thread.Sleep(500);
                        task.CheckIfCancelRequested();
                        var name = row.ColumnArray.FirstOrDefault().Value;
                        try
                        {
                            task.SetProgressInfo(name);
                            var newContainer = ImportRow(row, fields, parentOrganisationUnitId);
                            RunOnUiThread(() => CurrentSession.Aggregators?.PublishAddEvent(SessionId, newContainer));
                        }
                        catch (Exception e)
                        {
                            task.AddError(ExceptionHelper.GetExceptionText(e), name, row.PasswordGuid);
                            // Only rows read from a file line (CSV) have a line index to save.
                            if (row.DataLineIndex > 0)
                                FailedImportLineIndexes.Add(row.DataLineIndex);
                        }
                    }
                }
                finally
                {
                    CurrentRunningTask = null;
                    onFinished?.Invoke();
                }
            }, null, rows.Count).Run();
        }

        private readonly Dictionary<string, JalrotorTag> _importTags = new Dictionary<string, JalrotorTag>();
        private readonly Dictionary<string, Guid> _importUnits = new Dictionary<string, Guid>();

        /// <summary>
        /// Saves one row as a password named by its first column. Each column follows its field:
        /// ignored, a tag, the name of the organisation unit (under the given one, made once) or an
        /// item of the assigned type (text when unassigned). A row of a folder structure goes to its
        /// folder's unit and gets its folder tags and its entry's tags and expiry (see GetColumnItems
        /// and GetFolderUnit).
        /// </summary>
        private JalrotorContainer ImportRow(ListViewColumnBinding row, List<CsvField> fields, Guid? parentOrganisationUnitId)
        {
            var container = Session.ContainerHandler.InitContainer(JalrotorContainerType.ContainerPassword);
            container.Name = row.ColumnArray.FirstOrDefault().Value;
            var tags = new List<FolderStructureTag>();
            var folder = FolderStructureOrganisationUnits?.FirstOrDefault(f => f.FolderPasswords.Any(p => p.Id == row.PasswordGuid));
            if (folder != null)
            {
                var password = folder.FolderPasswords.First(p => p.Id == row.PasswordGuid);
                container.ValidTimeStamp = password.ExpiryTime;
                tags.AddRange(password.FolderTags);
                parentOrganisationUnitId = GetFolderUnit(folder, FolderStructureOrganisationUnits, parentOrganisationUnitId, tags,
                    (f, parentId) => Session.OrganisationUnitHandler.AddOrganisationUnitGroup(f.Group, parentId).Id);
            }

            var unitNames = new List<string>();
            var columnItems = GetColumnItems(row, fields, tags, unitNames);
            foreach (var unitName in unitNames)
            {
                var unitKey = parentOrganisationUnitId + "/" + unitName;
                if (!_importUnits.TryGetValue(unitKey, out var unitId))
                    _importUnits[unitKey] = unitId = Session.OrganisationUnitHandler.AddOrganisationUnitGroup(new JalrotorOrganisationUnitGroup { GroupName = unitName }, parentOrganisationUnitId).Id;
                parentOrganisationUnitId = unitId;
            }
            // Secrets are saved only encrypted, with a new key per item whose private key
            // is given to the current user after the save, as ContainerHandler does for a copy.
            var privateKeys = new Dictionary<int, byte[]>();
            var items = new List<JalrotorContainerItem>();
            foreach (var columnItem in columnItems)
            {
                var item = Session.ContainerHandler.InitContainerItem(columnItem.Value);
                item.Name = columnItem.Key.Key;
                item.Position = items.Count;
                items.Add(item);
                if (!item.IsEncrypted())
                {
                    item.Value = columnItem.Key.Value;
                    continue;
                }
                byte[] privateKey = null;
                item.PublicKey = null;
                using (var handler = new GenericRightHandler(SessionId, item))
                    handler.EncryptItemValue(JalrotorStringFunc.GetBytes(columnItem.Key.Value), ref privateKey);
                privateKeys[item.Position] = privateKey;
            }
            container.Items = items;
            container.DataTags = new List<JalrotorDataTag>();
            foreach (var folderTag in tags.Where(t => !string.IsNullOrWhiteSpace(t.Name)).GroupBy(t => t.Name).Select(g => g.First()))
            {
                // Each tag is added once per import; an entry's tag keeps its colour.
                if (!_importTags.TryGetValue(folderTag.Name, out var tag))
                    _importTags[folderTag.Name] = tag = Session.TagHandler.AddOrUpdateTag(folderTag.Name, null, folderTag.Color != 0 ? folderTag.Color : (int?)null);
                container.DataTags.Add(new JalrotorDataTag { Data = container, Tag = tag, TagId = tag.Id });
            }
            var newContainer = Session.ContainerHandler.AddContainer(container, parentOrganisationUnitId);
            foreach (var item in newContainer.Items.Where(i => privateKeys.ContainsKey(i.Position)))
                Session.RightHandler.UpdateLegitimateDataRightKey(item.Id, CurrentSession.User.Id,
                    JalrotorEncryption.EncryptWithPublicKey(CurrentSession.User.PublicKey, privateKeys[item.Position]));
            return newContainer;
        }

        /// <summary>
        /// The columns of a row that become items, each with the item type of its field (text when
        /// unassigned), keyed by the column name as FieldList names it. A column whose field is
        /// ignored is left out; a tag column adds its value to tags, a unit column to unitNames
        /// (each nested in the one before); blank values add nothing.
        /// </summary>
        public static List<KeyValuePair<KeyValuePair<string, string>, JalrotorContainerItemType>> GetColumnItems(ListViewColumnBinding row, List<CsvField> fields,
            ICollection<FolderStructureTag> tags, ICollection<string> unitNames)
        {
            var columnItems = new List<KeyValuePair<KeyValuePair<string, string>, JalrotorContainerItemType>>();
            foreach (var column in row.ColumnArray)
            {
                var field = fields?.FirstOrDefault(f => f.FieldName == column.Key);
                switch (field?.NewFormAction ?? AssignmentActionType.ActionTypeInsert)
                {
                    case AssignmentActionType.ActionTypeIgnore:
                        break;
                    case AssignmentActionType.ActionTypeInsertAsTag:
                        if (!string.IsNullOrWhiteSpace(column.Value))
                            tags.Add(new FolderStructureTag { Name = column.Value });
                        break;
                    case AssignmentActionType.ActionTypeInsertAsOrganisationUnit:
                        if (!string.IsNullOrWhiteSpace(column.Value))
                            unitNames.Add(column.Value);
                        break;
                    default:
                        columnItems.Add(new KeyValuePair<KeyValuePair<string, string>, JalrotorContainerItemType>(column, field?.NewFormFieldItemType ?? JalrotorContainerItemType.ContainerItemText));
                        break;
                }
            }
            return columnItems;
        }

        /// <summary>
        /// The organisation unit that the passwords of a folder go to. A folder imported as unit gets
        /// its own, made once by addUnit under the unit of its parent folder; a folder imported as tag
        /// adds its name to tags and, like an ignored folder, passes on its parent's unit. The top
        /// folders' parent unit is parentOrganisationUnitId.
        /// </summary>
        public static Guid? GetFolderUnit(FolderStructureOrganisationUnit folder, IEnumerable<FolderStructureOrganisationUnit> folders, Guid? parentOrganisationUnitId,
            ICollection<FolderStructureTag> tags, Func<FolderStructureOrganisationUnit, Guid?, Guid> addUnit)
        {
            if (folder == null)
                return parentOrganisationUnitId;
            var parentUnitId = GetFolderUnit(folders.FirstOrDefault(f => f.FolderOrganisationUnits.Contains(folder)), folders, parentOrganisationUnitId, tags, addUnit);
            switch (folder.SelectedFolderStructureActionType)
            {
                case FolderStructureActionType.CreateAsOrganisationUnit:
                    if (folder.NewDataId == Guid.Empty)
                    {
                        folder.CreateOrganisationUnitGroup();
                        folder.NewDataId = addUnit(folder, parentUnitId);
                    }
                    return folder.NewDataId;
                case FolderStructureActionType.CreateAsTag:
                    tags.Add(new FolderStructureTag { Name = folder.Name });
                    return parentUnitId;
                default:
                    return parentUnitId;
            }
        }

        public virtual void GetDataFromDataPath()
        {
        }

        public abstract void SaveOptions();

        public abstract void LoadOptions();
    }
}
