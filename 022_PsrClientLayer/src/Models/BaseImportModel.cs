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
        /// Imports every data row (a header row is skipped) as a password with one text item per
        /// column, in the default organisation unit, on a progress task. Rows that fail are added
        /// to FailedImportLineIndexes; onFinished runs when the task ends. Returns null when the
        /// import can't start: unknown type, no rows, an import still running or no new tasks allowed.
        /// itemTypes gives the item type of a column by its name; unassigned columns become text items.
        /// </summary>
        public Task StartImportAsync(SupportedImportTypes importType, Dictionary<string, JalrotorContainerItemType> itemTypes, Action onFinished)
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
                            var container = Session.ContainerHandler.InitContainer(JalrotorContainerType.ContainerPassword);
                            container.Name = name;
                            // Secrets are saved only encrypted, with a new key per item whose private key
                            // is given to the current user after the save, as ContainerHandler does for a copy.
                            var privateKeys = new Dictionary<int, byte[]>();
                            container.Items = row.ColumnArray.Select((column, index) =>
                            {
                                var item = Session.ContainerHandler.InitContainerItem(itemTypes != null && itemTypes.TryGetValue(column.Key, out var itemType) ? itemType : JalrotorContainerItemType.ContainerItemText);
                                item.Name = column.Key;
                                item.Position = index;
                                if (!item.IsEncrypted())
                                {
                                    item.Value = column.Value;
                                    return item;
                                }
                                byte[] privateKey = null;
                                item.PublicKey = null;
                                using (var handler = new GenericRightHandler(SessionId, item))
                                    handler.EncryptItemValue(JalrotorStringFunc.GetBytes(column.Value), ref privateKey);
                                privateKeys[index] = privateKey;
                                return item;
                            }).ToList();
                            var newContainer = Session.ContainerHandler.AddContainer(container, parentOrganisationUnitId);
                            foreach (var item in newContainer.Items.Where(i => privateKeys.ContainsKey(i.Position)))
                                Session.RightHandler.UpdateLegitimateDataRightKey(item.Id, CurrentSession.User.Id,
                                    JalrotorEncryption.EncryptWithPublicKey(CurrentSession.User.PublicKey, privateKeys[item.Position]));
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

        public virtual void GetDataFromDataPath()
        {
        }

        public abstract void SaveOptions();

        public abstract void LoadOptions();
    }
}
