/*
 * Backs an editor for one container item: it holds a working item, exposes its settings for data
 * binding, and checks length limits and the name on each relevant change. The editor builds the
 * model with either constructor, then calls Initialize, which for a new item creates a text item
 * and for both kinds applies the type's side effects. Changing ContainerItemType clears settings
 * the new type cannot use, drops the cached ContainerItemBinding and can rename the item. The list
 * methods work on the binding's ListItems, using SelectedListItem as the current entry.
 */
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace PsrClientLayer.Models;

public class ContainerItemEditModel : BaseErrorCheckedModel
{
    /// <summary>
    /// When true, each type change overwrites the name with that type's default text;
    /// UserHasChangedName turns it off for good once the user types.
    /// </summary>
    private bool _setDefaultTextOnChange;
    /// <summary>
    /// Read only by CanSetDefaultValue and IsDefaultValueVisible.
    /// </summary>
    private readonly JalrotorContainerType _containerType;
    private JalrotorContainerItem _containerItem;
    private ContainerItemBinding _containerItemBinding;
    private bool _isNewItem;
    private bool _isReadonly;
    private ObservableCollection<ContainerItemBinding> _containerItems;
    /// <summary>
    /// Cache for ContainerItemTypeDictionary; it holds the sorted query, which is re-run over the
    /// same dictionary each time it is enumerated.
    /// </summary>
    private IOrderedEnumerable<KeyValuePair<JalrotorContainerItemType, string>> _sortedDict;
    private string _selectedListItem;
    /// <summary>
    /// Keys that only move focus or are modifiers, so pressing them in the name box does not count
    /// as editing the name.
    /// </summary>
    private readonly Key[] _ignoredKeysForNameChange = { Key.Tab, Key.LeftShift, Key.RightShift, Key.LeftCtrl, Key.RightCtrl, Key.LeftAlt, Key.RightAlt };

    /// <summary>
    /// Raised after either length setter has run its checks, after the new value is stored on
    /// ContainerItem.
    /// </summary>
    public EventHandler MinMaxLengthChanged;

    /// <summary>
    /// ContainerItem stays null until Initialize runs, and most properties dereference it, so
    /// Initialize must be called first. Default-text switching is on by default for new items.
    /// </summary>
    public ContainerItemEditModel(JalrotorContainerType containerType, bool setDefaultTextOnChange = true)
    {
        IsNewItem = true;
        _setDefaultTextOnChange = setDefaultTextOnChange;
        _containerType = containerType;
    }

    /// <summary>
    /// The policy is loaded onto the caller's item before the copy is made. From then on the model
    /// edits the copy returned by CopyContainerItem, not the item that was passed in.
    /// </summary>
    public ContainerItemEditModel(JalrotorContainerItem containerItem, JalrotorContainerType containerType, bool setDefaultTextOnChange = false)
    {
        IsNewItem = false;
        _setDefaultTextOnChange = setDefaultTextOnChange;
        _containerType = containerType;
        if (containerItem.PolicyId.HasValue)
        {
            containerItem.Policy = Session.PolicyHandler.GetPolicy(containerItem.PolicyId.Value);
        }

        ContainerItem = containerItem.CopyContainerItem();
    }

    public void Initialize()
    {
        // A new item starts as a text item from the container handler.
        if (IsNewItem)
            ContainerItem = Session.ContainerHandler.InitContainerItem(JalrotorContainerItemType.ContainerItemText);

        if (ContainerItem != null)
            ContainerItemType = ContainerItem.ContainerItemType;

        // Unlike the constructor, this also skips an empty Guid, so no lookup is made for it.
        if (ContainerItem?.PolicyId != null && ContainerItem.PolicyId != Guid.Empty)
        {
            ContainerItem.Policy = Session.PolicyHandler.GetPolicy(ContainerItem.PolicyId.Value);
        }

        CheckPlausi();
    }

    public bool ApplyCanExecute()
    {
        return !HasErrors;
    }

    public bool IsPolicyTypeSelected()
    {
        return !IsReadonly && ContainerItem.IsPasswordItem();
    }

    /// <summary>
    /// The text is trimmed and rejected if an equal string is already in the list. Matching is
    /// exact and case-sensitive, so " a " is refused when "a" exists, but "A" is accepted. A null
    /// newItemText throws on Trim. Only list items accept entries, and ListItems is created on
    /// first use.
    /// </summary>
    public bool AddListItem(string newItemText)
    {
        if (ContainerItem?.ContainerItemType != JalrotorContainerItemType.ContainerItemList)
            return false;

        if (ContainerItemBinding.ListItems == null)
            ContainerItemBinding.ListItems = new AddRangeObservableCollection<string>();

        // check if list already contains the item
        var newItem = newItemText.Trim();
        if (ContainerItemBinding.ListItems.Contains(newItem))
            return false;

        ContainerItemBinding.ListItems.Add(newItem);
        OnPropertyChanged(nameof(ContainerItemBinding));
        return true;
    }

    /// <summary>
    /// Removes the selected entry and then refreshes the binding's value properties, since the
    /// removed entry may have been the chosen value. SelectedListItem keeps the removed text
    /// afterwards.
    /// </summary>
    public bool RemoveListItem()
    {
        if (ContainerItem?.ContainerItemType != JalrotorContainerItemType.ContainerItemList)
            return false;

        if (SelectedListItem == null)
            return false;

        var selected = SelectedListItem;
        ContainerItemBinding.ListItems.Remove(selected);
        OnPropertyChanged(nameof(ContainerItemBinding));
        ContainerItemBinding.UpdateValueProperties();
        return true;
    }

    /// <summary>
    /// SelectedListItem must be in ListItems, because IndexOf returns -1 otherwise and the indexer
    /// would throw. The new name is neither trimmed nor checked for duplicates.
    /// </summary>
    public bool RenameCurrentListItem(string newName)
    {
        if (ContainerItem?.ContainerItemType != JalrotorContainerItemType.ContainerItemList)
            return false;

        if (SelectedListItem == null)
            return false;

        var find = SelectedListItem;
        var wasSelected = find == ContainerItemBinding.Value;
        var index = ContainerItemBinding.ListItems.IndexOf(find);
        ContainerItemBinding.ListItems[index] = newName;
        SelectedListItem = newName;
        // The value follows the rename. With items ["a","b"], Value "b" and "b" selected, renaming
        // to "c" gives ["a","c"] with Value "c".
        if (wasSelected)
        {
            ContainerItemBinding.Value = SelectedListItem;
        }

        OnPropertyChanged(nameof(ContainerItemBinding));
        return true;
    }

    /// <summary>
    /// Called on key presses in the name field. Any key not in the ignored set stops later type
    /// changes from replacing the user's name.
    /// </summary>
    public void UserHasChangedName(KeyEventArgs e)
    {
        if (_ignoredKeysForNameChange.Contains(e.Key))
            return;
        if (_setDefaultTextOnChange)
            _setDefaultTextOnChange = false;
    }

    /// <summary>
    /// The Can checks guard the move, so oldIndex is at least 1 here. IndexOf finds the first
    /// match, which is the only one while entries come from AddListItem.
    /// </summary>
    public void MoveListItemUp()
    {
        if (!CanMoveListItemUp())
            return;

        var oldIndex = ContainerItemBinding.ListItems.IndexOf(SelectedListItem);
        ContainerItemBinding.ListItems.Move(oldIndex, oldIndex - 1);
        OnPropertyChanged(nameof(ContainerItemBinding));
    }

    public void MoveListItemDown()
    {
        if (!CanMoveListItemDown())
            return;

        var oldIndex = ContainerItemBinding.ListItems.IndexOf(SelectedListItem);
        ContainerItemBinding.ListItems.Move(oldIndex, oldIndex + 1);
        OnPropertyChanged(nameof(ContainerItemBinding));
    }

    /// <summary>
    /// Needs at least two entries and a selection. The selection must not be first, for example
    /// index 0 of 3 returns false.
    /// </summary>
    public bool CanMoveListItemUp()
    {
        if (ContainerItemBinding.ListItems == null || ContainerItemBinding.ListItems.Count <= 1)
            return false;

        if (SelectedListItem == null)
            return false;

        return ContainerItemBinding.ListItems.IndexOf(SelectedListItem) > 0;
    }

    /// <summary>
    /// The selection must not be the last entry, so with 3 entries only indexes 0 and 1 can move
    /// down.
    /// </summary>
    public bool CanMoveListItemDown()
    {
        if (ContainerItemBinding.ListItems == null || ContainerItemBinding.ListItems.Count <= 1)
            return false;

        if (SelectedListItem == null)
            return false;

        return ContainerItemBinding.ListItems.IndexOf(SelectedListItem) < ContainerItemBinding.ListItems.Count - 1;
    }

    /// <summary>
    /// Clears length limits and allowed characters for every type except Text and UserName, the
    /// only types whose visibility properties show these settings. The fields are written on
    /// ContainerItem directly, so the MinLength and MaxLength setters do not run: no revalidation
    /// and no MinMaxLengthChanged.
    /// </summary>
    public void FixPlausibilitySettings()
    {
        if (ContainerItemType != JalrotorContainerItemType.ContainerItemText && ContainerItemType != JalrotorContainerItemType.ContainerItemUserName)
        {
            ContainerItem.MaxLength = 0;
            ContainerItem.MinLength = 0;
            ContainerItem.AllowedChars = null;
        }
    }

    /// <summary>
    /// The visibility properties are computed from the item type and have no setters, so they must
    /// be raised by hand whenever the type changes.
    /// </summary>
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

    public string ContainerItemName
    {
        get => ContainerItem?.Name;
        set
        {
            // Throws if ContainerItem is null. Any name change re-runs all checks, including the
            // duplicate-name check.
            ContainerItem.Name = value;
            CheckPlausi();
            OnPropertyChanged(nameof(ContainerItemName));
        }
    }

    public JalrotorContainerItem ContainerItem
    {
        get => _containerItem;
        set
        {
            // The subscription moves from the old item to the new one, so only the current item's
            // changes are forwarded.
            if (_containerItem != null)
                _containerItem.PropertyChanged -= ContainerItemChanged;

            _containerItem = value;

            if (_containerItem != null)
                _containerItem.PropertyChanged += ContainerItemChanged;

            OnPropertyChanged(nameof(ContainerItem));
        }
    }

    /// <summary>
    /// Any property change on the item is reported as a Regex change.
    /// </summary>
    private void ContainerItemChanged(object sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(Regex));
    }

    /// <summary>
    /// Built lazily on first read and then cached until the type setter clears it. IsReadonly is
    /// copied only when it is built, so a later IsReadonly change does not reach an existing
    /// binding.
    /// </summary>
    public ContainerItemBinding ContainerItemBinding => _containerItemBinding ??
                                                        (_containerItemBinding = new ContainerItemBinding(SessionId, ContainerItem)
                                                        {
                                                            PlausibilityCheckEnabled = false, IsReadonly = IsReadonly
                                                        });

    public string Regex
    {
        get => ContainerItem.Regex;
        set
        {
            ContainerItem.Regex = value;
            OnPropertyChanged(nameof(Regex));
            // The binding is notified as well because it is built from the same item.
            OnPropertyChanged(nameof(ContainerItemBinding));
        }
    }

    public bool IsNewItem
    {
        get => _isNewItem;
        set
        {
            _isNewItem = value;
            OnPropertyChanged(nameof(IsNewItem));
        }
    }

    public bool IsReadonly
    {
        get => _isReadonly;
        set => SetProperty(ref _isReadonly, value);
    }

    public ObservableCollection<ContainerItemBinding> ContainerItems
    {
        get => _containerItems;
        set => SetProperty(ref _containerItems, value);
    }

    public JalrotorContainerItemType ContainerItemType
    {
        get => ContainerItem.ContainerItemType;
        set
        {
            // The old type is kept so the value can be cleared only when leaving a password type.
            var oldForm = ContainerItem.ContainerItemType;
            ContainerItem.ContainerItemType = value;

            // Non-password types cannot hold a policy or the password-only flags, so these are
            // reset before validation and rebinding.
            if (!ContainerItem.IsPasswordItem())
            {
                ContainerItem.Policy = null;
                ContainerItem.AllowOnlyGeneratedPasswords = false;
                ContainerItem.CheckPolicy = false;

                switch (oldForm)
                {
                    // clean up the value in the following cases
                    // switching from a generatable type to a non generatable type. If not cleaned
                    // up the later binding would crash the app
                    case JalrotorContainerItemType.ContainerItemPassword:
                    case JalrotorContainerItemType.ContainerItemPasswordMemo:
                        ContainerItem.Value = null;
                        break;
                }
            }

            UpdateContainerItemSettingsVisibility();
            CheckPlausi();
            OnPropertyChanged(nameof(IsDefaultValueVisible));
            // Dropping the cache makes the next read of ContainerItemBinding build a binding for
            // the new type.
            _containerItemBinding = null;
            OnPropertyChanged(nameof(ContainerItemBinding));
            //Switch default text of the value if requested (on user interface)
            if (!_setDefaultTextOnChange)
                return;

            // Goes through the ContainerItemName setter, so the new name is validated too. For
            // example, a new item switched to Url without typing gets the Url default text.
            ContainerItemName = GetNewContainerItemName(ContainerItemType);
        }
    }

    public JalrotorPolicy SelectedPolicy
    {
        get => ContainerItem.Policy;
        set
        {
            ContainerItem.Policy = value;
            // Keeps PolicyId in step with Policy; choosing null clears both.
            ContainerItem.PolicyId = ContainerItem.Policy?.Id;
            OnPropertyChanged(nameof(SelectedPolicy));
            OnPropertyChanged(nameof(ContainerItem));
        }
    }

    /// <summary>
    /// Errors are rebuilt from scratch on each call, so a fixed problem disappears at the next
    /// change. The min/max comparison is checked in both directions and reported on both length
    /// fields.
    /// </summary>
    private void CheckPlausi()
    {
        ClearErrorsForAllProperties();
        AddError(GetErrorForValueIsTooLow(MinLength, MaxLength), nameof(MaxLength));
        AddError(GetErrorForValueIsTooHigh(MinLength, MaxLength), nameof(MinLength));
        AddError(GetErrorForValueAlreadyExists(ContainerItemName), nameof(ContainerItemName));
        AddError(GetErrorForNullOrWhitespace(ContainerItemName), nameof(ContainerItemName));
        AddError(GetErrorForValueExceeds50Chars(ContainerItemName), nameof(ContainerItemName));
        ApplyCanExecute();
    }

    /// <summary>
    /// No error when ContainerItems is null. Otherwise the name is compared by exact string
    /// equality with DataName() of each listed item.
    /// </summary>
    private string GetErrorForValueAlreadyExists(string value) => ContainerItems?.FirstOrDefault(e => e.ContainerItem.DataName() == value) == null ? null : ExceptionResource.ContainerItemAlreadyExists;

    /// <summary>
    /// Static, so callers can look up a default name without a model. Enum values not listed fall
    /// back to a literal message.
    /// </summary>
    public static string GetNewContainerItemName(JalrotorContainerItemType type)
    {
        return type switch
        {
            JalrotorContainerItemType.ContainerItemIp => ContainerItemEditViewResource.FieldDefaultValueIp,
            JalrotorContainerItemType.ContainerItemPassword => ContainerItemEditViewResource.FieldDefaultValuePassword,
            JalrotorContainerItemType.ContainerItemUserName => ContainerItemEditViewResource.FieldDefaultValueUsername,
            JalrotorContainerItemType.ContainerItemText => ContainerItemEditViewResource.FieldDefaultValueText,
            JalrotorContainerItemType.ContainerItemUrl => ContainerItemEditViewResource.FieldDefaultValueUrl,
            JalrotorContainerItemType.ContainerItemEmail => ContainerItemEditViewResource.FieldDefaultValueEmail,
            JalrotorContainerItemType.ContainerItemPhone => ContainerItemEditViewResource.FieldDefaultValuePhone,
            JalrotorContainerItemType.ContainerItemDate => ContainerItemEditViewResource.FieldDefaultValueDate,
            JalrotorContainerItemType.ContainerItemCheck => ContainerItemEditViewResource.FieldDefaultValueCheck,
            JalrotorContainerItemType.ContainerItemList => ContainerItemEditViewResource.FieldDefaultValueList,
            JalrotorContainerItemType.ContainerItemHeader => ContainerItemEditViewResource.FieldDefaultValueHeader,
            JalrotorContainerItemType.ContainerItemMemo => ContainerItemEditViewResource.FieldDefaultValueMemo,
            JalrotorContainerItemType.ContainerItemPasswordMemo => ContainerItemEditViewResource.FieldDefaultValuePasswordMemo,
            JalrotorContainerItemType.ContainerItemInt => ContainerItemEditViewResource.FieldDefaultValueInt,
            JalrotorContainerItemType.ContainerItemDecimal => ContainerItemEditViewResource.FieldDefaultValueDecimal,
            JalrotorContainerItemType.ContainerItemHostName => ContainerItemEditViewResource.FieldDefaultValueHostName,
            JalrotorContainerItemType.ContainerItemOtp => ContainerItemEditViewResource.FieldDefaultValueOtp,
            _ => "Default text not found!"
        };
    }

    /// <summary>
    /// Check and Header items have no mandatory setting.
    /// </summary>
    public bool ContainerItemMandatoryVisibility => !(ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemCheck || ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemHeader);

    public bool ContainerItemAllowedCharsVisibility => ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemText || ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName;
    public bool ContainerItemRegexVisibility => ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemText || ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName;
    public bool ContainerItemMinLengthVisibility => ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemText || ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName;
    public bool ContainerItemMaxLengthVisibility => ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemText || ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName;
    /// <summary>
    /// Generated-only and policy checking need both a password item and a chosen policy.
    /// </summary>
    public bool ContainerItemGenerateOnlyVisibility => ContainerItem.IsPasswordItem() && SelectedPolicy != null;
    public bool ContainerItemCheckPasswordPolicyVisibility => ContainerItem.IsPasswordItem() && SelectedPolicy != null;
    public bool ContainerItemHeaderVisibility => ContainerItem.ContainerItemType != JalrotorContainerItemType.ContainerItemHeader;
    public bool ContainerItemRevealOnlyWithReasonVisibility => ContainerItem.IsPasswordItem();
    public bool ContainerItemPolicyVisibility => ContainerItem.IsPasswordItem();
    public bool ContainerItemListVisibility => ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemList;
    /// <summary>
    /// Default values apply only in the ContainerFormular container type and never to OTP items.
    /// </summary>
    public bool CanSetDefaultValue => JalrotorContainerType.ContainerFormular == _containerType && !ContainerItem.IsOtpItem();
    /// <summary>
    /// Also hidden for the password types and headers, even where CanSetDefaultValue is true.
    /// </summary>
    public bool IsDefaultValueVisible => !new[] { JalrotorContainerItemType.ContainerItemPassword, JalrotorContainerItemType.ContainerItemPasswordMemo, JalrotorContainerItemType.ContainerItemHeader }.Contains(ContainerItem.ContainerItemType) && CanSetDefaultValue;

    /// <summary>
    /// Maps every enum value to the resource string found by its name, ordered by that display
    /// text. It is built once and then reused.
    /// </summary>
    public IOrderedEnumerable<KeyValuePair<JalrotorContainerItemType, string>> ContainerItemTypeDictionary
    {
        get
        {
            if (_sortedDict != null)
                return _sortedDict;

            var enums = (JalrotorContainerItemType[])Enum.GetValues(typeof(JalrotorContainerItemType));
            var dict = enums.ToDictionary(e => e, e => LanguageHelper.GetStringResourceByName(e.ToString(),
                typeof(ContainerItemEditViewResource)));

            //sort dict by value.
            _sortedDict = from entry in dict orderby entry.Value select entry;

            return _sortedDict;
        }
    }

    public string SelectedListItem
    {
        get => _selectedListItem;
        set
        {
            _selectedListItem = value;
            OnPropertyChanged(nameof(SelectedListItem));
        }
    }

    public int MinLength
    {
        // Reads 0 while there is no item, so validation can run before one is set.
        get => ContainerItem?.MinLength ?? 0;
        set
        {
            ContainerItem.MinLength = value;
            CheckPlausi();
            MinMaxLengthChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(MinLength));
            OnPropertyChanged(nameof(MaxLength));
        }
    }

    public int MaxLength
    {
        // Both length properties are raised from each setter because the validity of each depends
        // on the other.
        get => ContainerItem?.MaxLength ?? 0;
        set
        {
            ContainerItem.MaxLength = value;
            CheckPlausi();
            MinMaxLengthChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(MaxLength));
            OnPropertyChanged(nameof(MinLength));
        }
    }

    /// <summary>
    /// Nothing to release here.
    /// </summary>
    protected override void DisposeModel()
    {
    }
}
