/*
 * Binding objects for a data-rights template editor. DataRightTemplateBinding keeps seven checkbox
 * fields, an "all" flag and an enable flag in step with the template's Rights bit mask. Checkbox
 * setters push their change into the mask through SetRight, and SetRightProperties copies the mask
 * back into the fields, after which RefreshRights re-announces them. Several steps write backing
 * fields directly instead of going through setters, so that the setters' side effects do not
 * cascade. DataRightTemplateTargetBinding groups such right bindings and tag bindings under one
 * target and derives a display name, an image and a string key from the target and an optional
 * entity type.
 */
using System;
using System.Windows.Media;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Wraps one JalrotorDataRightTemplate for editing. The seven nullable checkbox properties mirror
    /// bits of DataRightTemplate.Rights, and each setter writes its bit straight through to the
    /// template.
    /// </summary>
    public class DataRightTemplateBinding: PsrBindableBase
    {
        #region Public Properties

        /// <summary>
        /// The rights-mask members, OwnerRight and SetImage dereference this instance, while the
        /// constructor and SetRightProperties tolerate a null template.
        /// </summary>
        private JalrotorDataRightTemplate _dataRightTemplate;
        /* Public property DataRightTemplate */
        public JalrotorDataRightTemplate DataRightTemplate
        {
            get => _dataRightTemplate;
            set
            {
                _dataRightTemplate = value;
                OnPropertyChanged(nameof(DataRightTemplate));
            }
        }

        /// <summary>
        /// Copied from the template in the constructor; IsUser and the default branch of SetImage
        /// read this copy, not the template's own Legitimate.
        /// </summary>
        private JalrotorData _legitimate;
        /* Public property Legitimate */
        public JalrotorData Legitimate
        {
            get => _legitimate;
            set
            {
                _legitimate = value;
                OnPropertyChanged(nameof(Legitimate));
            }
        }

        private Guid _legitimateId;
        /* Public property LegitimateId */
        public Guid LegitimateId
        {
            get => _legitimateId;
            set => SetProperty(ref _legitimateId, value);
        }

        private string _dataName;
		/* Public property DataName */
        public string DataName
        {
            get => _dataName;
            set
            {
                _dataName = value;
                OnPropertyChanged(nameof(DataName));
            }
        }

        /// <summary>
        /// Reads and writes the template's OwnerRight directly with no backing field; it is
        /// separate from the Rights mask and from the checkbox fields.
        /// </summary>
        public bool OwnerRight
        {
            get => DataRightTemplate.OwnerRight;
            set
            {
                DataRightTemplate.OwnerRight = value;
                OnPropertyChanged(nameof(OwnerRight));
            }
        }

        /// <summary>
        /// Exactly the seven AllRights bits give the "all" text, and those seven plus RightAppend
        /// give "all + (append)". Any other mask lists each Rights value that IsRightSet accepts,
        /// in the order Enum.GetValues returns them, named by the session's right handler and
        /// joined with "/". For example, Read|Write gives the read text, then "/", then the write
        /// text.
        /// </summary>
        public string RightsDisplayText
        {
            get
            {
                if (DataRightTemplate.Rights == AllRights)
                    return DataRightViewResource.RightsAll;
                if (DataRightTemplate.Rights == (AllRights | Rights.RightAppend))
                    return $"{DataRightViewResource.RightsAll} + ({RightHandlerResource.RightAppend})";

                var stringRight = string.Empty;
                var rights = Enum.GetValues(typeof(Rights));

                foreach (Rights right in rights)
                {
                    // IsRightSet needs every bit of the value, so an enum member made of several
                    // bits is listed only when all of its bits are present.
                    if (!IsRightSet(right)) continue;
                    if (!string.IsNullOrEmpty(stringRight))
                        stringRight += "/";
                    stringRight += Session.RightHandler.GetRightsString(right);
                }
                return stringRight;
            }
        }

        private Guid _templageGroupId;
        /* Public property TemplateGroup */
        public Guid TemplateGroupId
        {
            get => _templageGroupId;
            set
            {
                _templageGroupId = value;
                OnPropertyChanged(nameof(TemplateGroupId));
            }
        }
        
        /// <summary>
        /// This is a type test on the binding's Legitimate copy, so it is false while Legitimate is
        /// null.
        /// </summary>
        public bool IsUser
        {
            get => Legitimate is JalrotorOrganisationUnitUser;
        }
        #endregion

        #region Rights

        /// <summary>
        /// RightAppend is not part of this mask. SetRight(AllRights, false) therefore clears the
        /// seven checkbox bits and leaves an Append bit in place.
        /// </summary>
        public const Rights AllRights = Rights.RightRead | Rights.RightWrite | Rights.RightDelete | Rights.RightRight | Rights.RightMove | Rights.RightExport | Rights.RightPrint;

        private ImageSource _legitimateImage;
        /* Public property LegitimiateImage */
        public ImageSource LegitimateImage
        {
            get => _legitimateImage;
            set => SetProperty(ref _legitimateImage, value);
        }

        private bool _rightAllChecked;
        /// <summary>
        /// Setting this, even to its current value, overwrites all seven checkbox fields and their
        /// mask bits through SetAllRights. Internal recalculation writes _rightAllChecked directly
        /// to avoid that.
        /// </summary>
        public bool RightAllChecked
        {
            get => _rightAllChecked;
            set
            {
                SetProperty(ref _rightAllChecked, value);
                SetAllRights();
            }
        }

        private bool? _rightReadChecked;
        /// <summary>
        /// The order matters. First the mask bit is updated and the all flag is recomputed, and
        /// then SetRightsOnReadDisabled runs. Unchecking Read, with false or null, sets the six
        /// other checkboxes to false through their setters and clears the enable flag, so no other
        /// right stays granted without Read.
        /// </summary>
        public bool? RightReadChecked
        {
            get => _rightReadChecked;
            set
            {
                SetProperty(ref _rightReadChecked, value);
                RightChanged(Rights.RightRead, value);
                SetRightsOnReadDisabled();
            }
        }

        private bool? _rightWriteChecked;
        /// <summary>
        /// This works like the other five non-Read rights: a null value clears the bit just as
        /// false does, because RightChanged uses value ?? false, while the field itself keeps the
        /// null.
        /// </summary>
        public bool? RightWriteChecked
        {
            get => _rightWriteChecked;
            set
            {
                SetProperty(ref _rightWriteChecked, value);
                RightChanged(Rights.RightWrite, value);
            }
        }

        private bool? _rightDeleteChecked;
        public bool? RightDeleteChecked
        {
            get => _rightDeleteChecked;
            set
            {
                SetProperty(ref _rightDeleteChecked, value);
                RightChanged(Rights.RightDelete, value);
            }
        }

        private bool? _rightRightChecked;
        public bool? RightRightChecked
        {
            get => _rightRightChecked;
            set
            {
                SetProperty(ref _rightRightChecked, value);
                RightChanged(Rights.RightRight, value);
            }
        }

        private bool? _rightMoveChecked;
        public bool? RightMoveChecked
        {
            get => _rightMoveChecked;
            set
            {
                SetProperty(ref _rightMoveChecked, value);
                RightChanged(Rights.RightMove, value);
            }
        }

        private bool? _rightExportChecked;
        public bool? RightExportChecked
        {
            get => _rightExportChecked;
            set
            {
                SetProperty(ref _rightExportChecked, value);
                RightChanged(Rights.RightExport, value);
            }
        }

        private bool? _rightPrintChecked;
        public bool? RightPrintChecked
        {
            get => _rightPrintChecked;
            set
            {
                SetProperty(ref _rightPrintChecked, value);
                RightChanged(Rights.RightPrint, value);
            }
        }

        public bool ManuallyAdded { get; set; }


        private bool _isRightEnabled;

        /// <summary>
        /// This is false whenever the template's LegitimateId is Guid.Empty, whatever the stored
        /// flag says. With a null template, null != Guid.Empty is true, so the stored flag alone
        /// decides.
        /// </summary>
        public bool IsRightEnabled
        {
            get => DataRightTemplate?.LegitimateId != Guid.Empty && _isRightEnabled;
            set => SetProperty(ref _isRightEnabled, value);
        }

        private bool _isRightReadEnabled;

        /// <summary>
        /// The constructor sets this to true, and the class itself never changes it afterwards.
        /// </summary>
        public bool IsRightReadEnabled
        {
            get => _isRightReadEnabled;
            set => SetProperty(ref _isRightReadEnabled, value);
        }

        /// <summary>
        /// A null template sets only the template field and the read-enable flag, and it skips the
        /// name, image and rights setup. SetImage and the mask members therefore must not be used
        /// until a template is assigned.
        /// </summary>
        public DataRightTemplateBinding(JalrotorDataRightTemplate dataRightTemplate)
        {
            _dataRightTemplate = dataRightTemplate;
            _isRightReadEnabled = true;

            if (dataRightTemplate == null)
                return;

            Legitimate = dataRightTemplate.Legitimate;
            LegitimateId = dataRightTemplate.LegitimateId;
            // An empty id is the "Everyone" entry. Otherwise the name is the legitimate's extended
            // name, or the raw id string when the template carries no Legitimate object.
            DataName = dataRightTemplate.LegitimateId == Guid.Empty ? DataRightViewResource.Everyone
                    : Legitimate?.ExtendedDataName() ?? dataRightTemplate.LegitimateId.ToString();
            TemplateGroupId = dataRightTemplate.TemplateGroupId;

            // This copies the mask into the checkbox fields; SetImage then reads the Legitimate
            // assigned above.
            SetRightProperties();

            SetImage();
        }

        /// <summary>
        /// The cases are tested in order. An empty LegitimateId picks ImageRoleMulti even if a
        /// Legitimate exists. A template without a Legitimate picks ImageHelpMulti. Otherwise the
        /// image name comes from the binding's Legitimate copy.
        /// </summary>
        public void SetImage()
        {
            switch (DataRightTemplate.LegitimateId)
            {
                case Guid a when a == Guid.Empty:
                    LegitimateImage = ImageResourceHelper.GetImageSource("ImageRoleMulti");
                    return;
                case Guid a when DataRightTemplate.Legitimate == null:
                    LegitimateImage = ImageResourceHelper.GetImageSource("ImageHelpMulti");
                    return;
                default:
                    LegitimateImage = ImageResourceHelper.GetImageSource(Legitimate.GetImageName());
                    return;
            }
        }

        /// <summary>
        /// With add set, the bits are OR-ed in; otherwise the mask is AND-ed with their complement,
        /// so a multi-bit mask changes all of its bits at once. Example: with Rights =
        /// Read|Write|Append, SetRight(AllRights, false) leaves only Append. Only RightsDisplayText
        /// is notified, and the checkbox fields are not touched.
        /// </summary>
        public void SetRight(Rights right, bool add)
        {
            if (add)
            {
                DataRightTemplate.Rights |= right;
            }
            else
            {
                DataRightTemplate.Rights &= ~right;
            }
            OnPropertyChanged(nameof(RightsDisplayText));
        }

        /// <summary>
        /// This is true when OR-ing adds nothing, that is, when every bit of right is already
        /// present. With Rights = Read|Write, Write gives true and Read|Delete gives false.
        /// </summary>
        public bool IsRightSet(Rights right)
        {
            return (DataRightTemplate.Rights | right) == DataRightTemplate.Rights;
        }

        /// <summary>
        /// Call this after Rights has changed outside this binding. SetRightProperties rewrites the
        /// fields without notifications, and RefreshRights then raises them.
        /// </summary>
        public void UpdateRightData()
        {
            SetRightProperties();
            RefreshRights();
        }


        /// <summary>
        /// This runs after every Read change. Read true only sets the enable flag again; it does
        /// not restore the rights that an earlier uncheck cleared.
        /// </summary>
        private void SetRightsOnReadDisabled()
        {
            if (_rightReadChecked == true)
            {
                IsRightEnabled = true;
                return;
            }

            RightWriteChecked = false;
            RightDeleteChecked = false;
            RightExportChecked = false;
            RightMoveChecked = false;
            RightPrintChecked = false;
            RightRightChecked = false;
            IsRightEnabled = false;
        }

        /// <summary>
        /// The fields are written directly so that the per-right setters, with their RightChanged
        /// calls and the Read cascade, do not run seven times. A single SetRight over AllRights
        /// then updates the mask, and RefreshRights announces the fields. The enable flag follows
        /// the all flag, so clearing all also clears it.
        /// </summary>
        private void SetAllRights()
        {
            _rightReadChecked = RightAllChecked;
            _rightWriteChecked = RightAllChecked;
            _rightDeleteChecked = RightAllChecked;
            _rightRightChecked = RightAllChecked;
            _rightExportChecked = RightAllChecked;
            _rightPrintChecked = RightAllChecked;
            _rightMoveChecked = RightAllChecked;
            IsRightEnabled = RightAllChecked;


            SetRight(AllRights, RightAllChecked);
            RefreshRights();
        }

        /// <summary>
        /// This only raises notifications, which are needed after fields were written directly.
        /// RightAllChecked and RightsDisplayText are announced by CheckIfAllRightsChecked and
        /// SetRight instead.
        /// </summary>
        private void RefreshRights()
        {
            OnPropertyChanged(nameof(RightReadChecked));
            OnPropertyChanged(nameof(RightWriteChecked));
            OnPropertyChanged(nameof(RightDeleteChecked));
            OnPropertyChanged(nameof(RightRightChecked));
            OnPropertyChanged(nameof(RightMoveChecked));
            OnPropertyChanged(nameof(RightExportChecked));
            OnPropertyChanged(nameof(RightPrintChecked));
            OnPropertyChanged(nameof(IsRightEnabled));
        }

        private void RightChanged(Rights right, bool? value)
        {
            SetRight(right, value ?? false);
            CheckIfAllRightsChecked();
        }

        /// <summary>
        /// This writes _rightAllChecked directly because the public setter would call SetAllRights
        /// and overwrite every right. For example, unchecking Write sets the flag to false here
        /// without clearing the other six. A null field counts as unchecked.
        /// </summary>
        private void CheckIfAllRightsChecked()
        {
            if (_rightReadChecked == true &&
                _rightWriteChecked == true &&
                _rightDeleteChecked == true &&
                _rightExportChecked == true &&
                _rightMoveChecked == true &&
                _rightPrintChecked == true &&
                _rightRightChecked == true)
                _rightAllChecked = true;
            else
                _rightAllChecked = false;

            OnPropertyChanged(nameof(RightAllChecked));
        }

        /// <summary>
        /// The seven fields are rebuilt from the mask without notifications, and each becomes true
        /// or false, never null. The enable flag follows Read. Only RightAllChecked is announced,
        /// through CheckIfAllRightsChecked, which is why UpdateRightData follows this with
        /// RefreshRights.
        /// </summary>
        private void SetRightProperties()
        {
            if (DataRightTemplate == null)
                return;

            _rightReadChecked = IsRightSet(Rights.RightRead);
            _rightWriteChecked = IsRightSet(Rights.RightWrite);
            _rightDeleteChecked = IsRightSet(Rights.RightDelete);
            _rightRightChecked = IsRightSet(Rights.RightRight);
            _rightMoveChecked = IsRightSet(Rights.RightMove);
            _rightExportChecked = IsRightSet(Rights.RightExport);
            _rightPrintChecked = IsRightSet(Rights.RightPrint);
            _isRightEnabled = RightReadChecked == true;

            CheckIfAllRightsChecked();
        }
        #endregion
    }

    public class DataRightTemplateTargetBinding: PsrBindableBase
    {
        public DataRightTemplateTargetBinding(JalrotorData target, JalrotorEntityObjectType? dataType)
        {
            // The collections are created before Initialize and are get-only, so HasConfig and the
            // Add and Remove methods always find an instance.
            DataRightBindings = new System.Collections.ObjectModel.ObservableCollection<DataRightTemplateBinding>();
            DataTagBindings = new System.Collections.ObjectModel.ObservableCollection<DataTagTemplateBinding>();
            Target = target;
            DataType = dataType;

            Initialize();
        }

        #region Public Properties

        private JalrotorData _target;
        /* Public property Target */
        public JalrotorData Target
        {
            get => _target;
            set
            {
                _target = value;
                OnPropertyChanged(nameof(Target));
            }
        }

        /// <summary>
        /// Initialize and TargetId read this value; changing it later does not recompute TargetName
        /// or Image.
        /// </summary>
        public JalrotorEntityObjectType? DataType { set; get; }

        private string _targetName;
        /* Public property TargetName */
        public string TargetName
        {
            get => _targetName;
            set
            {
                _targetName = value;
                OnPropertyChanged(nameof(TargetName));
            }
        }

        /* Public property Image */
        public ImageSource Image { set; get; }

        /* Property Parent */
        public DataRightTemplateTargetBinding Parent { set; get; }

        public System.Collections.ObjectModel.ObservableCollection<DataRightTemplateBinding> DataRightBindings { get; }

        public System.Collections.ObjectModel.ObservableCollection<DataTagTemplateBinding> DataTagBindings { get; }

        /// <summary>
        /// The key is the entity type name followed by the target id. With a null DataType,
        /// Nullable's ToString yields an empty string, so the key is the id alone. The key is empty
        /// when there is no target.
        /// </summary>
        public string TargetId
        {
            get => Target != null ? DataType.ToString() + Target.Id : string.Empty;
        }

        /// <summary>
        /// This is empty when there is no parent or the parent has no target.
        /// </summary>
        public string ParentId
        {
            get => Parent?.Target != null ? Parent.TargetId : string.Empty;
        }

        /// <summary>
        /// This value is computed, so the Add and Remove methods raise its notification themselves;
        /// changing the collections directly raises none for it.
        /// </summary>
        public bool HasConfig
        {
            get => (DataRightBindings != null && DataRightBindings.Count > 0) || (DataTagBindings != null && DataTagBindings.Count > 0);
        }

        private bool _isExpanded;
        /* Property IsExpanded */
        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }
        #endregion

        public void AddDataTag(DataTagTemplateBinding dataTagTemplateBinding)
        {
            DataTagBindings.Add(dataTagTemplateBinding);
            OnPropertyChanged(nameof(DataTagBindings));
            OnPropertyChanged(nameof(HasConfig));
        }

        public void AddDataRight(DataRightTemplateBinding dataRightTemplate)
        {
            DataRightBindings.Add(dataRightTemplate);
            OnPropertyChanged(nameof(DataRightBindings));
            OnPropertyChanged(nameof(HasConfig));
        }

        public void RemoveDataRight(DataRightTemplateBinding dataRightTemplate)
        {
            DataRightBindings.Remove(dataRightTemplate);
            OnPropertyChanged(nameof(DataRightBindings));
            OnPropertyChanged(nameof(HasConfig));
        }

        /// <summary>
        /// Only the right bindings are cleared. Tag bindings stay, so HasConfig can remain true.
        /// </summary>
        public void RemoveAllDataRights()
        {
            DataRightBindings.Clear();
            OnPropertyChanged(nameof(DataRightBindings));
            OnPropertyChanged(nameof(HasConfig));
        }

        /// <summary>
        /// The branches are checked in order. A null type, a container-item type with a
        /// JalrotorContainerItem target, or a formular type with a JalrotorContainer target take
        /// the name and image from the target. The application type uses a fixed label. Any other
        /// type, including a container-item or formular type whose target does not match, looks up
        /// a Global string resource by the enum member's name and uses the type's image.
        /// </summary>
        private void Initialize()
        {
            if (DataType == null)
            {
                TargetName = Target.DataName();
                Image = Target.GetImage();
            }
            else if (DataType == JalrotorEntityObjectType.EntityObjectTypeContainerItem && Target is JalrotorContainerItem)
            {
                TargetName = Target.DataName();
                Image = Target.GetImage();
            }
            else if (DataType == JalrotorEntityObjectType.EntityObjectTypeFormular && Target is JalrotorContainer)
            {
                TargetName = Target.DataName();
                Image = Target.GetImage();
            }
            else if (DataType == JalrotorEntityObjectType.EntityObjectTypeApplication)
            {
                TargetName = DataRightTemplateViewResource.Applications;
                Image = DataType.GetImage();
            }
            else
            {
                TargetName = LanguageHelper.GetStringResourceByName(DataType.ToString(), typeof(Global));
                Image = DataType.GetImage();
            }
        }
    }
}
