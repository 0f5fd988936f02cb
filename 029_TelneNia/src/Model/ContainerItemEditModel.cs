/*
 * Holds the editing state for a single container item and exposes its name, type, policy and list
 * entries for binding. The name is validated again on every change, and a set of visibility flags
 * derived from the item type is re-announced whenever the type changes. The new-item constructor
 * leaves ContainerItem null until Initialize creates a text item, so Initialize must run before
 * ContainerItemType, SelectedPolicy or any visibility flag is read, because those dereference
 * ContainerItem unchecked. The existing-item constructor edits the object returned by
 * CopyContainerItem. List entries live in ContainerItemListItems and reach the item only through
 * SaveContainerItemFieldes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AlleLio.Language;
using TelneNia.Base;
using TelneNia.BindingObjects;
using TelneNia.Extensions;
using TelneNia.Handler;
using TelneNia.Utils;
using PelreTec.Structure;

namespace TelneNia.Model
{
    public class ContainerItemEditModel : PsrModelBase
    {
        /// <summary>
        /// When true, each type change replaces the name with that type's default text;
        /// UserHasChangedName turns it off and nothing shown turns it back on.
        /// </summary>
        private bool _setDefaultTextOnChange;
        private OmContainerItem _containerItem;
        private bool _isNewItem;
        private bool _isReadonly;
        private ObservableCollection<ContainerItemBinding> _containerItems;
        /// <summary>
        /// Cache for ContainerItemTypeDictionary, filled on its first read and reused afterwards.
        /// </summary>
        private IOrderedEnumerable<KeyValuePair<OmContainerItem.OmContainerItemType, string>> _sortedDict;
        /// <summary>
        /// Working copy of the list entries for list-type items; it stays null until
        /// LoadContainerItemFields fills it or AddListItem creates it.
        /// </summary>
        private ObservableCollection<string> _containerItemListItems;
        private string _selectedListItem;

        public string ContainerItemName
        {
            get => ContainerItem?.Name;
            // Assignments are dropped while ContainerItem is null, for example on a new-item model
            // before Initialize, and then no validation runs.
            set
            {
                if (ContainerItem == null)
                {
                    return;
                }

                ContainerItem.Name = value;
                CheckPlausi();

                OnPropertyChanged();
            }
        }

        public OmContainerItem ContainerItem
        {
            get => _containerItem;
            set
            {
                _containerItem = value;
                OnPropertyChanged();
            }
        }

        public bool IsNewItem
        {
            get => _isNewItem;
            set
            {
                _isNewItem = value;
                OnPropertyChanged();
            }
        }

        public bool IsReadonly
        {
            get => _isReadonly;
            set
            {
                _isReadonly = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ContainerItemBinding> ContainerItems
        {
            get => _containerItems;
            set => SetProperty(ref _containerItems, value);
        }

        public OmContainerItem.OmContainerItemType ContainerItemType
        {
            get => ContainerItem.ContainerItemType;
            // The getter and setter both dereference ContainerItem without a null check.
            set
            {
                ContainerItem.ContainerItemType = value;
                // Only password and password-memo items keep a policy; switching to any other type
                // sets Policy to null.
                if (ContainerItem.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemPassword &&
                    ContainerItem.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo)
                {
                    ContainerItem.Policy = null;
                }

                // The flags are re-announced before validation and before any default name, so the
                // view already shows the new type's settings.
                UpdateContainerItemSettingsVisibility();
                CheckPlausi();

                // The type itself is always stored above; only the automatic rename depends on the
                // flag.
                if (!_setDefaultTextOnChange)
                {
                    return;
                }

                // Goes through the ContainerItemName setter, so the default name is validated and
                // announced; for example, switching to ContainerItemUrl while the flag is set
                // makes the name FieldDefaultValueUrl.
                ContainerItemName = GetNewContainerItemName(ContainerItemType);
            }
        }

        public OmPolicy SelectedPolicy
        {
            get => ContainerItem.Policy;
            // Keeps PolicyId in step with Policy: a policy stores its Id, and null clears the id
            // as well.
            set
            {
                ContainerItem.Policy = value;
                if (ContainerItem.Policy != null)
                {
                    ContainerItem.PolicyId = ContainerItem.Policy.Id;
                }
                else
                {
                    ContainerItem.PolicyId = null;
                }

                OnPropertyChanged();
                OnPropertyChanged(nameof(ContainerItem));
                // These two flags also depend on SelectedPolicy being non-null, so they must be
                // re-announced here as well as on type changes.
                OnPropertyChanged(nameof(ContainerItemGenerateOnlyVisibility));
                OnPropertyChanged(nameof(ContainerItemCheckPasswordPolicyVisibility));
            }
        }

        /// <summary>
        /// New-item mode: ContainerItem stays null until Initialize, and default names follow type
        /// changes unless the caller passes false.
        /// </summary>
        public ContainerItemEditModel(OmSessionId sessionId, bool setDefaultTextOnChange = true)
            : base(sessionId)
        {
            IsNewItem = true;
            _setDefaultTextOnChange = setDefaultTextOnChange;
        }

        /// <summary>
        /// Edit mode: the flag defaults to false so that loading or changing the type keeps the
        /// stored name.
        /// </summary>
        public ContainerItemEditModel(OmSessionId sessionId, OmContainerItem containerItem, bool setDefaultTextOnChange = false)
            : base(sessionId)
        {
            IsNewItem = false;
            _setDefaultTextOnChange = setDefaultTextOnChange;

            // The policy is resolved on the caller's object before CopyContainerItem is called,
            // and this sets Policy on the caller's item too.
            if (containerItem.PolicyId.HasValue)
            {
                containerItem.Policy = Session.PolicyHandler.GetPolicy(containerItem.PolicyId.Value);
            }

            ContainerItem = containerItem.CopyContainerItem();

            LoadContainerItemFields();
        }

        /// <summary>
        /// Maps each known type to its localized default name; a type without a case falls through
        /// to a fixed English text.
        /// </summary>
        public static string GetNewContainerItemName(OmContainerItem.OmContainerItemType type)
        {
            return type switch
            {
                OmContainerItem.OmContainerItemType.ContainerItemIp => ContainerItemEditViewResource.FieldDefaultValueIp,
                OmContainerItem.OmContainerItemType.ContainerItemPassword => ContainerItemEditViewResource.FieldDefaultValuePassword,
                OmContainerItem.OmContainerItemType.ContainerItemUserName => ContainerItemEditViewResource.FieldDefaultValueUsername,
                OmContainerItem.OmContainerItemType.ContainerItemText => ContainerItemEditViewResource.FieldDefaultValueText,
                OmContainerItem.OmContainerItemType.ContainerItemUrl => ContainerItemEditViewResource.FieldDefaultValueUrl,
                OmContainerItem.OmContainerItemType.ContainerItemEmail => ContainerItemEditViewResource.FieldDefaultValueEmail,
                OmContainerItem.OmContainerItemType.ContainerItemPhone => ContainerItemEditViewResource.FieldDefaultValuePhone,
                OmContainerItem.OmContainerItemType.ContainerItemDate => ContainerItemEditViewResource.FieldDefaultValueDate,
                OmContainerItem.OmContainerItemType.ContainerItemCheck => ContainerItemEditViewResource.FieldDefaultValueCheck,
                OmContainerItem.OmContainerItemType.ContainerItemList => ContainerItemEditViewResource.FieldDefaultValueList,
                OmContainerItem.OmContainerItemType.ContainerItemHeader => ContainerItemEditViewResource.FieldDefaultValueHeader,
                OmContainerItem.OmContainerItemType.ContainerItemMemo => ContainerItemEditViewResource.FieldDefaultValueMemo,
                OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo => ContainerItemEditViewResource.FieldDefaultValuePasswordMemo,
                OmContainerItem.OmContainerItemType.ContainerItemInt => ContainerItemEditViewResource.FieldDefaultValueInt,
                OmContainerItem.OmContainerItemType.ContainerItemDecimal => ContainerItemEditViewResource.FieldDefaultValueDecimal,
                OmContainerItem.OmContainerItemType.ContainerItemHostName => ContainerItemEditViewResource.FieldDefaultValueHostName,
                OmContainerItem.OmContainerItemType.ContainerItemOtp => ContainerItemEditViewResource.FieldDefaultValueOtp,
                _ => "Default text not found!"
            };
        }

        /// <summary>
        /// Call once after construction. For a new item this creates a text item through the
        /// container handler.
        /// </summary>
        public void Initialize()
        {
            if (IsNewItem)
            {
                ContainerItem = Session.ContainerHandler.InitContainerItem(OmContainerItem.OmContainerItemType.ContainerItemText);
            }

            // Assigns the type to itself so that the setter's side effects run: the policy is
            // cleared for non-password types, the flags are announced, the name is validated and,
            // when enabled, the default name is set.
            ContainerItemType = ContainerItem.ContainerItemType;

            // Runs after the type assignment, so a stored non-empty PolicyId fills Policy again
            // even for a type whose setter just cleared it.
            if (ContainerItem.PolicyId != null && ContainerItem.PolicyId != System.Guid.Empty)
            {
                ContainerItem.Policy = Session.PolicyHandler.GetPolicy(ContainerItem.PolicyId.Value);
            }

            CheckPlausi();
        }

        public bool ApplyCanExecute()
        {
            // True exactly when the base class holds no validation errors, which CheckPlausi
            // rebuilds on every name or type change.
            return !HasErrors;
        }

        /// <summary>
        /// This flag and the ones below are computed from the current type on each read; the view
        /// learns of a change only through UpdateContainerItemSettingsVisibility or the
        /// SelectedPolicy setter.
        /// </summary>
        public bool ContainerItemMandatoryVisibility
        {
            get => ContainerItem.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemCheck &&
                   ContainerItem.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemHeader;
        }

        public bool ContainerItemAllowedCharsVisibility
        {
            get => ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText ||
                   ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUserName;
        }

        public bool ContainerItemRegexVisibility
        {
            get => ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText ||
                   ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUserName;
        }

        public bool ContainerItemMinLengthVisibility
        {
            get => ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText ||
                   ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUserName;
        }

        public bool ContainerItemMaxLengthVisibility
        {
            get => ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemText ||
                   ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemUserName;
        }

        /// <summary>
        /// Requires both a password-type item and a selected policy; with a password type but no
        /// policy it is false.
        /// </summary>
        public bool ContainerItemGenerateOnlyVisibility
        {
            get => (ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword ||
                    ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo) &&
                    SelectedPolicy != null;
        }

        public bool ContainerItemCheckPasswordPolicyVisibility
        {
            get => (ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword ||
                    ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo) &&
                    SelectedPolicy != null;
        }

        public bool ContainerItemHeaderVisibility
        {
            get => ContainerItem.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemCheck &&
                   ContainerItem.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemHeader;
        }

        public bool ContainerItemRevealOnlyWithReasonVisibility
        {
            get => ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword ||
                   ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo;
        }

        public bool ContainerItemPolicyVisibility
        {
            get => ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword ||
                   ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo;
        }

        public bool ContainerItemListVisibility
        {
            get => ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemList;
        }

        /// <summary>
        /// Differs from ContainerItemPolicyVisibility in that it also returns false while the model
        /// is read-only.
        /// </summary>
        public bool IsPolicyTypeSelected()
        {
            return IsReadonly == false && (ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPassword
            || ContainerItem.ContainerItemType == OmContainerItem.OmContainerItemType.ContainerItemPasswordMemo);
        }

        public IOrderedEnumerable<KeyValuePair<OmContainerItem.OmContainerItemType, string>>
            ContainerItemTypeDictionary
        {
            // On first use, every value of the type enum is paired with the resource string named
            // like the enum member and sorted by that text. The cached value is a deferred OrderBy
            // query over that dictionary, so it is sorted again each time it is enumerated.
            get
            {
                if (_sortedDict != null)
                {
                    return _sortedDict;
                }

                var dict = ((OmContainerItem.OmContainerItemType[])System.Enum.GetValues(typeof(OmContainerItem.OmContainerItemType)))
                    .ToDictionary(e => e, e => LanguageHelper.GetStringResourceByName(e.ToString(), typeof(ContainerItemEditViewResource)));
                _sortedDict = dict.OrderBy(entry => entry.Value);

                return _sortedDict;
            }
        }

        public ObservableCollection<string> ContainerItemListItems
        {
            get => _containerItemListItems;
            private set
            {
                _containerItemListItems = value;
                OnPropertyChanged();
            }
        }

        public string SelectedListItem
        {
            get => _selectedListItem;
            set
            {
                _selectedListItem = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns false when there is no item, when the item is not a list type, or when the exact
        /// text is already present; otherwise it creates the collection on first use and adds the
        /// entry.
        /// </summary>
        public bool AddListItem(string newItemText)
        {
            if (ContainerItem?.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemList)
            {
                return false;
            }

            if (ContainerItemListItems == null)
            {
                ContainerItemListItems = new ObservableCollection<string>();
            }

            if (ContainerItemListItems.Contains(newItemText))
            {
                return false;
            }

            // The duplicate check above compares the text as given, but the entry is stored
            // trimmed.
            ContainerItemListItems.Add(newItemText.Trim());

            return true;
        }

        /// <summary>
        /// Returns true whenever a list item is selected, whether or not Remove found it;
        /// SelectedListItem is left unchanged.
        /// </summary>
        public bool RemoveListItem()
        {
            if (ContainerItem?.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemList)
            {
                return false;
            }

            if (ContainerItemListItems == null)
            {
                return false;
            }

            if (SelectedListItem == null)
            {
                return false;
            }

            ContainerItemListItems.Remove(SelectedListItem);

            return true;
        }

        public bool RenameCurrentListItem(string newName)
        {
            if (ContainerItem?.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemList)
            {
                return false;
            }

            if (ContainerItemListItems == null)
            {
                return false;
            }

            if (SelectedListItem == null)
            {
                return false;
            }

            // Removing the entry and inserting at its old index keeps the entry's position. If the
            // selection is not in the list, IndexOf gives -1 and Insert throws
            // ArgumentOutOfRangeException.
            var itemIndex = ContainerItemListItems.IndexOf(SelectedListItem);
            ContainerItemListItems.Remove(SelectedListItem);
            ContainerItemListItems.Insert(itemIndex, newName);
            // Moves the selection to the new text so that a later rename or remove targets the
            // renamed entry.
            SelectedListItem = newName;

            return true;
        }

        /// <summary>
        /// Must run before the item is used if list edits should stick; until then they exist only
        /// in ContainerItemListItems. Each call stores a new List, so the item never shares the
        /// bound collection.
        /// </summary>
        public void SaveContainerItemFieldes()
        {
            if (ContainerItem?.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemList)
            {
                return;
            }

            if (ContainerItemListItems == null)
            {
                return;
            }

            ContainerItem.ListItems = new List<string>(ContainerItemListItems);
        }

        /// <summary>
        /// Once this is called, type changes no longer overwrite the name.
        /// </summary>
        public void UserHasChangedName()
        {
            if (_setDefaultTextOnChange)
            {
                _setDefaultTextOnChange = false;
            }
        }

        public void UpdateContainerItemSettingsVisibility()
        {
            OnPropertyChanged(nameof(ContainerItemMandatoryVisibility));
            OnPropertyChanged(nameof(ContainerItemAllowedCharsVisibility));
            OnPropertyChanged(nameof(ContainerItemRegexVisibility));
            OnPropertyChanged(nameof(ContainerItemMinLengthVisibility));
            OnPropertyChanged(nameof(ContainerItemMaxLengthVisibility));
            OnPropertyChanged(nameof(ContainerItemGenerateOnlyVisibility));
            OnPropertyChanged(nameof(ContainerItemCheckPasswordPolicyVisibility));
            OnPropertyChanged(nameof(ContainerItemHeaderVisibility));
            OnPropertyChanged(nameof(ContainerItemRevealOnlyWithReasonVisibility));
            OnPropertyChanged(nameof(ContainerItemPolicyVisibility));
            OnPropertyChanged(nameof(ContainerItemListVisibility));
            OnPropertyChanged(nameof(ContainerItemBinding));
        }

        /// <summary>
        /// Returns null when ContainerItems is unset or when no existing entry's DataName equals
        /// the value exactly; otherwise it returns the localized duplicate message.
        /// </summary>
        private string GetErrorForValueAlreadyExists(string value)
        {
            var item = ContainerItems?.FirstOrDefault(x => x.ContainerItem.DataName() == value);

            if (item == null)
            {
                return null;
            }

            return ExceptionResource.ContainerItemAlreadyExists;
        }

        /// <summary>
        /// All errors are cleared first, so only the three name checks below survive each run.
        /// </summary>
        private void CheckPlausi()
        {
            ClearErrorsForAllProperties();

            AddError(GetErrorForValueAlreadyExists(ContainerItemName), nameof(ContainerItemName));
            AddError(GetErrorForNullOrWhitespace(ContainerItemName), nameof(ContainerItemName));
            AddError(GetErrorForValueExceeds50Chars(ContainerItemName), nameof(ContainerItemName));

            ApplyCanExecute();
        }

        protected override void DisposeModel()
        {

        }

        /// <summary>
        /// Only list-type items with stored entries are loaded. A new collection is built so that
        /// edits leave the item's own list untouched until SaveContainerItemFieldes.
        /// </summary>
        private void LoadContainerItemFields()
        {
            if (ContainerItem?.ContainerItemType != OmContainerItem.OmContainerItemType.ContainerItemList)
            {
                return;
            }

            if (ContainerItem.ListItems == null)
            {
                return;
            }

            ContainerItemListItems = new ObservableCollection<string>(ContainerItem.ListItems);
        }
    }
}
