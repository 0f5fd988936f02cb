using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using QuaveVia;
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

        public virtual void GetDataFromDataPath()
        {
        }

        public abstract void SaveOptions();

        public abstract void LoadOptions();
    }
}
