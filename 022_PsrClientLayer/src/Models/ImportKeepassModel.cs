/*
 * Reads a KeePass XML export into folder units and password rows for the import wizard, and lets a
 * depth slider decide which folders become organisation units. Data is loaded only through
 * GetFoldersFromData, which runs every time EncodingTyp is assigned, so changing the encoding
 * re-reads the file and replaces every list. The slider's maximum comes from the loaded nesting
 * depth. Moving the slider marks each folder at or above the chosen depth for creation and every
 * deeper folder for ignoring. Each setter recomputes IsValidData from HasErrors.
 */
using System.Collections.Generic;

using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia;
using static QuaveVia.FolderStructureBase;

namespace PsrClientLayer.Models
{
    public class ImportKeepassModel : BaseImportModel
    {
        private ImportFolderStructureKeePassXml _keePassFolderImportXml;
        private readonly string _importDataPath;
        /// <summary>
        /// The constructor applies only the minimum constant, and the maximum follows the loaded
        /// folder depth.
        /// </summary>
        public const int ConstSliderMaximumValue = 5;
        public const int ConstSliderMinimumValue = 0;

        private Encoding _encodingTyp;
        private int _sliderMinimumValue;
        private int _sliderMaximumValue;
        private int _sliderActualValue;
        
        public ImportKeepassModel(string importDataPath, ImportStructureFormat structureFormat) :
            base(structureFormat)
        {
            _importDataPath = importDataPath;
            SliderMinimumValue = ConstSliderMinimumValue;
            IsValidData = !HasErrors;
        }

        /// <summary>
        /// Rebuilds the action choices, folder units, password rows and field names from the file,
        /// using the current EncodingTyp.
        /// </summary>
        public void GetFoldersFromData()
        {
            AssignmentActionTypes = new Dictionary<AssignmentActionType, string>();
            // Inserting a field as an item or ignoring it is always offered.
            AssignmentActionTypes.Add(AssignmentActionType.ActionTypeInsert, LanguageHelper.GetStringResourceByName(AssignmentActionType.ActionTypeInsert.ToString(), typeof(WizardFieldAssignmentViewResource)));
            AssignmentActionTypes.Add(AssignmentActionType.ActionTypeIgnore, LanguageHelper.GetStringResourceByName(AssignmentActionType.ActionTypeIgnore.ToString(), typeof(WizardFieldAssignmentViewResource)));
            // The option to insert a field as a tag appears only when the user option allows
            // adding tags.
            if (Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false, false))
            {
                AssignmentActionTypes.Add(AssignmentActionType.ActionTypeInsertAsTag,
                    LanguageHelper.GetStringResourceByName(AssignmentActionType.ActionTypeInsertAsTag.ToString(), typeof(WizardFieldAssignmentViewResource)));
            }
            ListViewColumnBindingList = new ObservableCollection<ListViewColumnBinding>();
            HeaderTextImportData = BaseXmlImportViewResource.FoldersKeePass;
            // A new reader is created on each call, so results from the previous encoding are not
            // kept.
            _keePassFolderImportXml = new ImportFolderStructureKeePassXml(_importDataPath, EncodingTyp);
            _keePassFolderImportXml.GetFoldersFromKeePassXmlData();
            PasswordTempGuidConnection = _keePassFolderImportXml.PasswordTempGuidConnection;
            FolderStructureOrganisationUnits = new ObservableCollection<FolderStructureOrganisationUnit>(_keePassFolderImportXml.FolderStructureOrganisationUnits);
            // The loop runs over a copy of the collection, so AddFolderChildren can change it
            // without breaking the enumeration.
            foreach (FolderStructureOrganisationUnit folderStructureOrganisationUnit in FolderStructureOrganisationUnits.ToList())
            {
                AddFolderChildren(folderStructureOrganisationUnit);
            }
            FolderStructureOrganisationUnits = new ObservableCollection<FolderStructureOrganisationUnit>(FolderStructureOrganisationUnits.ToList());

            // The slider can reach the deepest nesting level, so its highest position selects
            // every folder.
            SliderMaximumValue = FolderNestedDepth;
            // fieldList collects distinct field names in first-seen order, while each password
            // gets its own row of name/value pairs. For example, passwords with fields (Title,
            // UserName) and (Title, URL) give the field list Title, UserName, URL.
            var fieldList = new List<string>();
            var list = new List<ListViewColumnBinding>();
            foreach (FolderStructureOrganisationUnit folderStructureOrganisationUnit in FolderStructureOrganisationUnits)
            {
                foreach (FolderStructurePassword folderStructurePassword in folderStructureOrganisationUnit.FolderPasswords)
                {
                    var columnArray = new List<KeyValuePair<string, string>>();
                    foreach (FolderStructurePassword.PasswordContainerItemHelper passwordContainerItemHelper in folderStructurePassword.PasswordContainerItems)
                    {
                        // A name is added only once, even if many passwords contain it.
                        if (fieldList.FirstOrDefault(e => e == passwordContainerItemHelper.Name) == null)
                        {
                            fieldList.Add(passwordContainerItemHelper.Name);
                        }
                        columnArray.Add(new KeyValuePair<string, string>(passwordContainerItemHelper.Name, passwordContainerItemHelper.Value));
                    }
                    // The row keeps the password id and folder history, so an assigned field can
                    // be traced back to its password and folder.
                    var listViewColumnBinding = new ListViewColumnBinding
                    {
                        ColumnArray = columnArray,
                        IsFirstRowHeader = false,
                        FolderStructureHistory = folderStructurePassword.FolderStructureHistories,
                        PasswordGuid = folderStructurePassword.Id
                    };
                    list.Add(listViewColumnBinding);
                }
            }
            ListViewColumnBindingList = new ObservableCollection<ListViewColumnBinding>(list);
            FieldList = fieldList;
        }

        /// <summary>
        /// Both option overrides are empty, so this import saves and loads no settings.
        /// </summary>
        public override void SaveOptions()
        {
        }

        public override void LoadOptions()
        {
        }
        
        /// <summary>
        /// Ignore moves the slider to its minimum and CreateAsOrganisationUnit moves it to its
        /// maximum. Any other action type leaves the slider where it is. The slider is moved first,
        /// so the per-depth marking it triggers runs before ResetAllCheckBoxesToValue.
        /// </summary>
        public void ResetAllCheckBoxes(FolderStructureActionType folderStructureActionType)
        {
            if (folderStructureActionType == FolderStructureActionType.Ignore)
            {
                SliderActualValue = SliderMinimumValue;
            }
            else if (folderStructureActionType == FolderStructureActionType.CreateAsOrganisationUnit)
            {
                SliderActualValue = SliderMaximumValue;
            }
            ResetAllCheckBoxesToValue(folderStructureActionType);
        }

        /// <summary>
        /// Uses depth as an inclusive cut-off. With depth 1, folders at depth 0 and 1 become
        /// organisation units and folders at depth 2 or deeper are ignored. It returns early if no
        /// folders have been loaded yet.
        /// </summary>
        private void SetCheckedForDepth(int depth)
        {
            if (FolderStructureOrganisationUnits == null)
            {
                return;
            }
            var importFolderItem = FolderStructureOrganisationUnits.Where(f => f.NestingDepth <= depth).ToList();
            var ignoreInImportItem = FolderStructureOrganisationUnits.Where(f => f.NestingDepth > depth).ToList();
            foreach (FolderStructureOrganisationUnit folderStructureOrganisationUnit in importFolderItem)
            {
                folderStructureOrganisationUnit.SelectedFolderStructureActionType = FolderStructureActionType.CreateAsOrganisationUnit;
            }
            foreach (FolderStructureOrganisationUnit folderStructureOrganisationUnit in ignoreInImportItem)
            {
                folderStructureOrganisationUnit.SelectedFolderStructureActionType = FolderStructureActionType.Ignore;
            }
        }

        
        public Encoding EncodingTyp
        {
            get { return _encodingTyp; }
            // The setter reloads all data even when the value is unchanged, because the
            // SetProperty result is not checked.
            set
            {
                SetProperty(ref _encodingTyp, value, "EncodingTyp");
                GetFoldersFromData();
                HasSettingsChanged = true;
                IsValidData = !HasErrors;
            }
        }

        public int SliderMinimumValue
        {
            get { return _sliderMinimumValue; }
            set
            {
                SetProperty(ref _sliderMinimumValue, value, "SliderMinimumValue");
                IsValidData = !HasErrors;
            }
        }

        public int SliderMaximumValue
        {
            get { return _sliderMaximumValue; }
            set
            {
                SetProperty(ref _sliderMaximumValue, value, "SliderMaximumValue");
                IsValidData = !HasErrors;
            }
        }

        public int SliderActualValue
        {
            get { return _sliderActualValue; }
            set
            {
                SetProperty(ref _sliderActualValue, value, "SliderActualValue");
                // Every slider move re-marks all folders right away.
                SetCheckedForDepth(value);
                IsValidData = !HasErrors;
            }
        }
    }
}
