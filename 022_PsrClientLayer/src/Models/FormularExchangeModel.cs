/*
 * Moves a set of password containers that share one field layout onto a different template
 * container (a formular), then rewrites each password to match it. The constructor checks the
 * layout and offers the fields of the first password as possible sources. Setting
 * SelectedNewFormular rebuilds ExchangeItems, one per template field, each with a preselected
 * source and a list of candidates filtered by type. SaveChanges runs akt once per password in a
 * progress task. akt moves values into the template's fields, decrypting them where needed, saves
 * the password through the session, grants rights on newly created fields and publishes an edit
 * event.
 */
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Xml.Serialization;

namespace PsrClientLayer.Models
{
    public class FormularExchangeModel : Base.PsrModelBase, IFormularExchangeModelOperations
    {
        #region Private Fields
        /// <summary>
        /// Default-constructed filter that GetFormulars passes to GetContainerList; nothing in this
        /// class changes it.
        /// </summary>
        private readonly ContainerListFilter _containerListFilter;

        private FormularExchangeItem _selectedNewContainerItem;

        private JalrotorContainer _selectedNewFormular;

        /// <summary>
        /// Lists the extra source types a template field of the key type may take besides its own
        /// type. It is used only to fill the candidate lists, never for automatic preselection. A
        /// new Password field, for example, may also be fed from UserName, Text, Int, Date and
        /// similar old fields, while a UserName field accepts only Password as an extra. Types that
        /// are not keys accept only their own type.
        /// </summary>
        public readonly Dictionary<JalrotorContainerItemType, HashSet<JalrotorContainerItemType>> ExceptionalItemTypes
            = new Dictionary<JalrotorContainerItemType, HashSet<JalrotorContainerItemType>>()
            {
                {JalrotorContainerItemType.ContainerItemUserName, new HashSet<JalrotorContainerItemType>(){JalrotorContainerItemType.ContainerItemPassword}},
                {JalrotorContainerItemType.ContainerItemPassword, new HashSet<JalrotorContainerItemType>()
                {JalrotorContainerItemType.ContainerItemUserName, JalrotorContainerItemType.ContainerItemPasswordMemo, JalrotorContainerItemType.ContainerItemText, JalrotorContainerItemType.ContainerItemDecimal,JalrotorContainerItemType.ContainerItemIp,JalrotorContainerItemType.ContainerItemPasswordMemo,JalrotorContainerItemType.ContainerItemOtp,JalrotorContainerItemType.ContainerItemDate,JalrotorContainerItemType.ContainerItemMemo, JalrotorContainerItemType.ContainerItemInt}},
                {JalrotorContainerItemType.ContainerItemPasswordMemo, new HashSet<JalrotorContainerItemType>(){JalrotorContainerItemType.ContainerItemPassword}},
            };
        #endregion

        #region Constructors
        public FormularExchangeModel(IList<JalrotorContainer> passwords)
        {
            // Null, empty or mixed-layout input is rejected here, so the model always holds at
            // least one password and passwords[0] exists below.
            if (passwords == null)
            {
                throw new ArgumentNullException("passwords");
            }

            if (passwords.Count == 0)
            {
                throw new ArgumentException("No passwords to change.");
            }

            if (!AreAllContainerFieldsOfSameTypeAndCount(passwords))
            {
                throw new JalrotorException("All passwords must have the same containeritems count and types.",
                    JalrotorExceptionCode.ExportPasswordsBadContainerStructure);
            }

            PasswordsToChange = new ReadOnlyCollection<JalrotorContainer>(passwords);

            _containerListFilter = new ContainerListFilter();

            Formulars = new AddRangeObservableCollection<JalrotorContainer>();

            // Old fields are taken from passwords[0] only. This works because every password has
            // the same multiset of field types. akt later finds each selected source in every
            // password by its field name.
            ReadOnlyObservableCollection<FormularExchangeOldItem> tempCollection =
                new ReadOnlyObservableCollection<FormularExchangeOldItem>(new ObservableCollection<FormularExchangeOldItem>(passwords[0].Items.Select(i => new FormularExchangeOldItem(i))));

            PasswordContainerItems = tempCollection;
            ExchangeItems = new AddRangeObservableCollection<FormularExchangeItem>();
        }


        #endregion

        #region Public Properties
        public ReadOnlyCollection<JalrotorContainer> PasswordsToChange { get; }

        public AddRangeObservableCollection<JalrotorContainer> Formulars { get; }

        public ReadOnlyObservableCollection<FormularExchangeOldItem> PasswordContainerItems { get; }

        public AddRangeObservableCollection<FormularExchangeItem> ExchangeItems { get; }

        public FormularExchangeItem SelectedNewContainerItem
        {
            get => _selectedNewContainerItem;
            set
            {
                SetProperty(ref _selectedNewContainerItem, value);
            }
        }


        public JalrotorContainer SelectedNewFormular
        {
            get => _selectedNewFormular;
            set
            {
                // The field is set before UpdateExchangeItems runs because that method reads
                // SelectedNewFormular. The rebuild happens on every set, even when the value does
                // not change.
                SetProperty(ref _selectedNewFormular, value);
                UpdateExchangeItems();

            }
        }
        #endregion

        #region Private Equality Comparer
        /// <summary>
        /// Treats two items as equal when their types match, giving the type-only comparison in
        /// AreAllContainerFieldsOfSameTypeAndCount.
        /// </summary>
        private class ContainerItemExchangeEqualityComparer : IEqualityComparer<JalrotorContainerItem>
        {
            public bool Equals(JalrotorContainerItem x, JalrotorContainerItem y)
            {
                return x.ContainerItemType == y.ContainerItemType;
            }

            public int GetHashCode(JalrotorContainerItem obj)
            {
                return obj.GetHashCode();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Compares the field types of each password with those of the first, ignoring order: items
        /// are sorted by type and compared pairwise by type alone. For example, [Text, Password]
        /// and [Password, Text] sort to the same sequence and pass, while [Text, Text] against
        /// [Text, Password] fails. The count check rejects lists of different length before any
        /// sorting.
        /// </summary>
        private static bool AreAllContainerFieldsOfSameTypeAndCount(IList<JalrotorContainer> passwords)
        {
            if (passwords.Count == 0)
                return false;

            var comparer = new ContainerItemExchangeEqualityComparer();

            // This is a deferred query, so it is sorted again on each SequenceEqual call.
            var containerItemsWithType = passwords[0].Items.OrderBy(t => t.ContainerItemType);

            for (var i = 1; i < passwords.Count; i++)
            {
                if (passwords[i].Items.Count != passwords[0].Items.Count)
                    return false;

                var containerItems = passwords[i].Items.OrderBy(t => t.ContainerItemType);

                if (!containerItemsWithType.SequenceEqual(containerItems, comparer))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the mapping from template fields to old fields. A null selection leaves
        /// ExchangeItems empty and the old assignment flags untouched.
        /// </summary>
        private void UpdateExchangeItems()
        {
            ExchangeItems.Clear();

            if (SelectedNewFormular == null)
                return;

            // Flags are reset first so that only the sources picked in this pass stay marked.
            foreach (var item in PasswordContainerItems)
            {
                item.IsAssignedToNewField = false;
            }

            foreach (var containerItem in SelectedNewFormular.Items)
            {
                var filteredItems = GetFilteredContainerItemNames(containerItem.ContainerItemType);

                var newItem = new FormularExchangeItem(containerItem, filteredItems, this);

                // Preselection uses the exact type only. Exceptional types are offered but never
                // chosen automatically, and with no match the new field starts unassigned.
                var matchingItems = PasswordContainerItems.Where(i => i.ContainerItemType == containerItem.ContainerItemType).ToList();

                if (matchingItems.Count == 1)
                {
                    newItem.SelectedFormularExchangeOldItem = matchingItems[0];
                    matchingItems[0].IsAssignedToNewField = true;
                }
                else if(matchingItems.Count > 1)
                {
                    // When several old fields share the type, the one whose name equals the new
                    // field name wins; otherwise the first in field order is taken. For example,
                    // old Text fields "Url" and "Notes" feeding a new Text field "Notes" pick
                    // "Notes". The same old field can end up assigned to several new fields.
                    var item = matchingItems.FirstOrDefault(e => e.ContainerItemName == newItem.NewFieldName);
                    if (item == null)
                    {
                        newItem.SelectedFormularExchangeOldItem = matchingItems[0];
                        matchingItems[0].IsAssignedToNewField = true;
                    }
                    else
                    {
                        newItem.SelectedFormularExchangeOldItem = item;
                        item.IsAssignedToNewField = true;
                    }
                }

                ExchangeItems.Add(newItem);
            }
        }

        /// <summary>
        /// Builds the choices for one template field in the old field order. A default-constructed
        /// FormularExchangeOldItem always comes first, so the list has at least one entry. After it
        /// come old fields of the same type and those whose type ExceptionalItemTypes lists for it.
        /// For a type that is not a key, TryGetValue leaves exceptionalItemTypes null and only
        /// same-type fields are added.
        /// </summary>
        private IEnumerable<FormularExchangeOldItem> GetFilteredContainerItemNames(JalrotorContainerItemType containerItemType)
        {
            ExceptionalItemTypes.TryGetValue(containerItemType, out var exceptionalItemTypes);

            var filteredNames = new List<FormularExchangeOldItem> { new FormularExchangeOldItem() };

            foreach (var containerItem in PasswordContainerItems)
            {
                if (containerItem.ContainerItemType == containerItemType)
                {
                    filteredNames.Add(containerItem);
                }
                else if (exceptionalItemTypes != null && exceptionalItemTypes.Contains(containerItem.ContainerItemType))
                {
                    filteredNames.Add(containerItem);
                }
            }

            return filteredNames;
        }

        /// <summary>
        /// Returns null when there is no Session or InitContainerItem yields nothing. Otherwise it
        /// returns a fresh item of the same type carrying the source's settings and values.
        /// BaseContainerItemId is set to the source's Id, so a copy made from a template field
        /// points back to that field.
        /// </summary>
        private JalrotorContainerItem CreateNewContainerItemCopy(JalrotorContainerItem itemToCopy)
        {
            var newItem = Session?.ContainerHandler.InitContainerItem(itemToCopy.ContainerItemType);
            if (newItem is null)
            {
                return null;
            }

            newItem.Name = itemToCopy.Name;
            newItem.AllowOnlyGeneratedPasswords = itemToCopy.AllowOnlyGeneratedPasswords;
            newItem.AllowedChars = itemToCopy.AllowedChars;
            newItem.ContainerItemDescHighlightType = itemToCopy.ContainerItemDescHighlightType;
            newItem.Description = itemToCopy.Description;
            newItem.ListItems = itemToCopy.ListItems;
            newItem.Mandatory = itemToCopy.Mandatory;
            newItem.MaxLength = itemToCopy.MaxLength;
            newItem.MinLength = itemToCopy.MinLength;
            newItem.Position = itemToCopy.Position;
            newItem.Quality = itemToCopy.Quality;
            newItem.Regex = itemToCopy.Regex;
            newItem.SecretValueRequiredReason = itemToCopy.SecretValueRequiredReason;
            newItem.ContainerItemDescHighlightType = itemToCopy.ContainerItemDescHighlightType;
            newItem.Value = itemToCopy.Value;
            newItem.ValueBool = itemToCopy.ValueBool;
            newItem.ValueDate = itemToCopy.ValueDate;
            newItem.ValueDecimal = itemToCopy.ValueDecimal;
            newItem.ValueHash = itemToCopy.ValueHash;
            newItem.ValueInt = itemToCopy.ValueInt;
            newItem.ValueDateUtc = itemToCopy.ValueDateUtc;
            newItem.BaseContainerItemId = itemToCopy.Id;
            newItem.ValidTimeStampUtc = itemToCopy.ValidTimeStampUtc;
            newItem.PolicyId = itemToCopy.PolicyId;
            newItem.CheckPolicy = itemToCopy.CheckPolicy;

            return newItem;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Marks an old field as assigned when at least one exchange item currently selects it, and
        /// clears the mark otherwise; items are compared by reference. Each FormularExchangeItem
        /// receives this model in its constructor.
        /// </summary>
        public void RefreshExchangeOldItemAssignment(FormularExchangeOldItem formularExchangeOldItem)
        {
            if (formularExchangeOldItem == null)
            {
                return;
            }

            var assigned = ExchangeItems.Where(e => e.SelectedFormularExchangeOldItem == formularExchangeOldItem).ToList();
            formularExchangeOldItem.IsAssignedToNewField = assigned.Count > 0;
        }

        /// <summary>
        /// Returns null when there is no Session; otherwise it returns the password-type containers
        /// the handler lists for the default filter.
        /// </summary>
        public List<JalrotorContainer> GetFormulars()
        {
            return Session?.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, _containerListFilter);
        }

        /// <summary>
        /// Throws before any password is touched when no template is chosen. Otherwise akt runs for
        /// every password in PasswordsToChange, with progress text taken from each container's
        /// DataName and entries tracked by Id.
        /// </summary>
        public void SaveChanges()
        {
            if (SelectedNewFormular == null)
            {
                throw new JalrotorException("The new formular must not be null.", JalrotorExceptionCode.Unknown);
            }

            RunMultiProgressTask(FormularExchangeViewResource.TaskChangeFormularName, PsrAction.Edit,
                PsrActionType.Formular, PasswordsToChange.ToList(), akt,
                new ProgressMultiTaskBehaviour<JalrotorContainer>()
                {
                    ProgressInfoFormatString = FormularExchangeViewResource.TaskChangeFormularInfoSelector,
                    DataProgressInfoSelector = data => data.DataName(),
                    DataIdSelector = data => data.Id,
                    DataNameSelector = data => data.DataName()
                });
        }

        /// <summary>
        /// HasFlag needs every bit of rights to be set, so asking for two flags at once fails if
        /// the connection holds only one of them. A null rights value from the handler counts as no
        /// right.
        /// </summary>
        public bool CheckRight(Guid id, Rights rights)
        {
            var serverRights = Session.RightHandler.GetCurrentConnectionDataRights(id);

            if (serverRights == null)
            {
                return false;
            }

            return serverRights.Value.HasFlag(rights);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Rewrites one password onto SelectedNewFormular and saves it. The container's own rights
        /// are read first as the fallback for fields that did not exist before. Rights of the old
        /// source fields are collected per new field name while mapping.
        /// </summary>
        private void akt(JalrotorContainer container, ILoopHandle<JalrotorContainer> handle)
        {
            var legitimateRights = Session.RightHandler.GetLegitimateDataRights(container.Id).ToList();
            var itemsLegitimateRights = new Dictionary<string, List<JalrotorDataRight>>();
            // All work happens on a copy. The binding points it at the new template by id and
            // clears the BaseContainer reference.
            var copiedContainer = container.CopyContainer();

            ContainerBinding passwordBinding = new ContainerBinding(SessionId, copiedContainer, null)
            {
                Container =
                {
                    BaseContainerId = SelectedNewFormular.Id,
                    BaseContainer = null
                }
            };

            // CheckProtected is called for every item before any value is read or decrypted below.
            foreach (var containerItem in passwordBinding.ContainerItems)
            {
                containerItem.CheckProtected(null);
            }

            var oldItemBindings = new List<ContainerItemBinding>();

            var newItemBindings = new List<ContainerItemBinding>(); 

            // Each exchange item produces exactly one binding in oldItemBindings, and that list
            // becomes the full item list of the saved password.
            foreach (var exchangeItem in ExchangeItems)
            {
                // The template field is found by name. If none has the exchange item's
                // NewFieldName, the exception aborts this password.
                var templateItem = SelectedNewFormular.Items.FirstOrDefault(i=>i.Name == exchangeItem.NewFieldName);

                if (templateItem == null)
                {
                    throw new InvalidOperationException("The formularfield has vanished out to nowhere.");
                }

                ContainerItemBinding newItemBinding;

                JalrotorContainerItemType? tempcontainerItemType = null;

                var foundItemBinding = passwordBinding.ContainerItems.
                    FirstOrDefault(i => i.ContainerItem.Name == exchangeItem.NewFieldName);

                // When the password has no item of that name yet, a copy of the template field is
                // created with its values cleared, an empty Id and the password's container id. It
                // is remembered in newItemBindings so rights can be granted after saving.
                if (foundItemBinding == null)
                {
                    var newItem = CreateNewContainerItemCopy(templateItem);
                    newItemBinding = new ContainerItemBinding(SessionId, newItem, null)
                    {
                        Value = null,
                        PasswordValue = string.Empty,
                        TempValue = null
                    };

                    newItemBinding.ContainerItem.Id = Guid.Empty;
                    newItemBinding.ContainerItem.ContainerId = passwordBinding.Container.Id;
                    
                    newItemBindings.Add(newItemBinding);

                }
                else
                {
                    // An existing item of the same name is kept and takes the template's settings
                    // and base item link. Its type is switched to the template type only after the
                    // source value has been moved in below.
                    tempcontainerItemType = templateItem.ContainerItemType;

                    foundItemBinding.ContainerItem.Description = templateItem.Description;
                    foundItemBinding.ContainerItem.ContainerId = passwordBinding.Container.Id;
                    foundItemBinding.ContainerItem.BaseContainerItemId = templateItem.Id;
                    foundItemBinding.ContainerItem.Position = templateItem.Position;
                    foundItemBinding.ContainerItem.BaseContainerItem = templateItem.BaseContainerItem;
                    foundItemBinding.ContainerItem.ListItems = templateItem.ListItems;
                    foundItemBinding.ContainerItem.AllowOnlyGeneratedPasswords = templateItem.AllowOnlyGeneratedPasswords;
                    foundItemBinding.ContainerItem.AllowedChars = templateItem.AllowedChars;
                    foundItemBinding.ContainerItem.ContainerItemDescHighlightType = templateItem.ContainerItemDescHighlightType;
                    foundItemBinding.ContainerItem.Mandatory = templateItem.Mandatory;
                    foundItemBinding.ContainerItem.MaxLength = templateItem.MaxLength;
                    foundItemBinding.ContainerItem.MinLength = templateItem.MinLength;
                    foundItemBinding.ContainerItem.Regex = templateItem.Regex;
                    foundItemBinding.ContainerItem.SecretValueRequiredReason = templateItem.SecretValueRequiredReason;
                    foundItemBinding.ContainerItem.PolicyId = templateItem.PolicyId;
                    foundItemBinding.ContainerItem.CheckPolicy = templateItem.CheckPolicy;
                    newItemBinding = foundItemBinding;
                }

                // The source is looked up by the selected old field's name. The password's item
                // list still holds every original item here because it is cleared only after this
                // loop.
                var oldItemBinding = passwordBinding.ContainerItems.FirstOrDefault(i =>
                    i.ContainerItem.Name == exchangeItem.SelectedFormularExchangeOldItem?.ContainerItemName);

                if (oldItemBinding != null)
                {
                    // Only the first mapping per new field name records rights, taken from the
                    // source item.
                    if (!itemsLegitimateRights.ContainsKey(exchangeItem.NewFieldName))
                    { 
                        var oldItemRights =
                            Session.RightHandler.GetLegitimateDataRights(oldItemBinding.ContainerItem.Id).ToList();
                        itemsLegitimateRights.Add(exchangeItem.NewFieldName, oldItemRights);
                    }
                    
                    // Encrypted sources are decrypted into PasswordValue with a stated reason.
                    // Plain ones are carried as text in TempValue and written after the loop.
                    if (oldItemBinding.IsEncrypted)
                    {
                        newItemBinding.PasswordValue = oldItemBinding.ContainerItem.Decrypt(SessionId,
                            FormularExchangeViewResource.PasswordFieldDecryptReason);
                    }
                    else
                    {
                        newItemBinding.TempValue = oldItemBinding.ContainerItem.GetValueAsString();
                    }
                }
                else
                {
                    // Without a source, the new field ends up empty.
                    newItemBinding.Value = null;
                    newItemBinding.PasswordValue = string.Empty;
                }

                if (tempcontainerItemType != null)
                {
                    newItemBinding.ContainerItem.ContainerItemType = tempcontainerItemType.Value;
                }

                oldItemBindings.Add(newItemBinding);
            }

            // Items that no template field maps to are dropped here; only the bindings built above
            // are put back.
            passwordBinding.ContainerItems.Clear();

            foreach (var containerItemBinding in oldItemBindings)
            {
                // Text values are written only now, after the type changes. If the target binding
                // is encrypted, PasswordValue is emptied before SetValueAsString writes the text.
                if (containerItemBinding.TempValue != null)
                {
                    if (containerItemBinding.IsEncrypted)
                    {
                        containerItemBinding.PasswordValue = "";
                    }

                    containerItemBinding.ContainerItem.SetValueAsString(containerItemBinding.TempValue);
                }

                passwordBinding.ContainerItems.Add(containerItemBinding);
            }

            foreach (var containerItem in passwordBinding.ContainerItems)
            {
                containerItem.InitTypeFields();
            }

            // UpdatePassword returns the saved binding. With no Session the result is null, and
            // the rights and event steps are skipped.
            passwordBinding = Session?.PasswordHandler.UpdatePassword(passwordBinding);

            if (passwordBinding?.Container != null)
            {
                // Rights are granted only on items created in this run, matched by name against
                // newItemBindings; items that already existed are not touched here.
                foreach (var item in passwordBinding.Container.Items.Where(item =>
                    newItemBindings.Any(i => i.ContainerItem.Name == item.Name)))
                {
                    var gdrh = new GenericRightHandler(SessionId, item);
                    
                    List<JalrotorDataRight> mdrs = null; 

                    // Rights come from the source field mapped to the item. If none were recorded,
                    // or the list is empty, the container's rights captured at the start are used.
                    // For example, a new "Notes" field fed from "Comment" with two rights gets
                    // those two, while an unfed new field gets the container's rights.
                    if (itemsLegitimateRights.ContainsKey(item.Name))
                    {
                        mdrs = itemsLegitimateRights[item.Name];
                    }

                    if (mdrs == null || !mdrs.Any())
                    {
                        mdrs = legitimateRights;
                    }

                    // Each right is cloned with DataId and Data pointing at the saved item,
                    // keeping the legitimate, rights and secured data of the source right.
                    var drbs = mdrs.Select(jalrotorDataRight => new DataRightBinding(new JalrotorDataRight
                    {
                        DataId = item.Id, Data = item, LegitimateId = jalrotorDataRight.LegitimateId,
                        Legitimate = jalrotorDataRight.Legitimate, Rights = jalrotorDataRight.Rights,
                        SecuredData = jalrotorDataRight.SecuredData
                    })).ToList();
                    gdrh.ChangesFromDataRightBindings(drbs);
                    gdrh.SaveRights();
                }

                // The edit event for the saved container is published on the UI thread.
                RunOnUiThread(() =>
                    CurrentSession.Aggregators.PublishEditEvent(SessionId, passwordBinding.Container));
            }
        }
        #endregion
    }
}
