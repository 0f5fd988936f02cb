/*
 * Loads the version history of one stored container, either a password or a document, and feeds it
 * to a history view. Initialize fetches the current container into Data, builds one read-only
 * binding per history entry and puts them newest-first into History, selecting the newest. The
 * user picks one version as SelectedHistoryItem and may pin up to three others into
 * CompareHistoryItems. ConfigureCompare colours and compares those against the pick and refills
 * CompareHistory with the versions still available to pin. Password values are decrypted or
 * cleared across the selected and compared versions. A selected version can be written back as the
 * current password or document, after which an edit event is published.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using AlleRo;
using System.Linq;
using System.Diagnostics;
using System.Windows.Media;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrServiceClientLayer;
using QuaveVia.PsrService;
using AlleLio.Language;
using PsrClientLayer.Base;
using System.Collections.ObjectModel;
using System.Threading.Tasks;


namespace PsrClientLayer.Models
{
    public abstract class ContainerHistoryModel : PsrModelBase
    {
        /// <summary>
        /// These names are matched against container item names; in this class GuidSizeFieldName is
        /// the one compared, to find the document item that gets the open-document command.
        /// </summary>
        public const string GuidNameFieldName = "dbb7984c-5d9d-4e53-bf6e-dfcf1286898b";
        public const string GuidDescriptionFieldName = "c99ce41d-f949-4d1b-8bb6-7e29df7873d8";
        public const string GuidSizeFieldName = "a768e808-2ba7-40e0-bba5-cf35c5d53950";
        protected ContainerHistoryModel(Guid dataId, HistoryType historyType)
        {
            // Aggregators may be null; then no subscription is made and the changer shown on
            // history entries is not refreshed when an organisation unit user is edited.
            var aggegrators = CurrentSession.Aggregators;
            aggegrators?.SubscribeEditEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitUserChanged);
            // IsLoading stays true until the UI-thread callback at the end of Initialize clears
            // it.
            IsLoading = true;
            DataId = dataId;
            HistoryType = historyType;
            // Starts enabled; ConfigureCompare later sets it from whether any version is left to
            // compare.
            IsCompareEnabled = true;
            // The three collections are created once here and their properties have no setter, so
            // bindings to them never need to be re-attached.
            CompareHistoryItems = new AddRangeObservableCollection<ContainerHistoryBinding>();
            CompareHistory = new AddRangeObservableCollection<ContainerHistoryBinding>();
            History = new AddRangeObservableCollection<ContainerHistoryBinding>();

        }

        /// <summary>
        /// Builds one binding per history entry of the container, and returns an empty list for
        /// null data. For password containers, an entry is skipped when it has no item change
        /// against histories[i - 1], the previous entry in service order, even if that one was
        /// skipped too. For example, if B equals A and C equals B, only A is kept. The result is
        /// sorted newest first by container timestamp.
        /// </summary>
        private IEnumerable<ContainerHistoryBinding> LoadHistory(JalrotorData data, JalrotorContainerType containerType, ICommand<ContainerItemBinding> openHistoryDocumentCommand)
        {
            var historyBindings = new List<ContainerHistoryBinding>();
            if (data == null)
            {
                return historyBindings;
            }
            try
            {
                // The shared stopwatch times only this service call. Its time is added to
                // LoadingTime, which LoadContainer has just set, so the total covers both loads.
                _stopwatch.Restart();
                var histories = Session.ContainerHandler.GetContainerHistoryList(containerType, data.Id).ToList();
                if (histories.Count > 0)
                {
                    for (int i = 0; i < histories.Count; i++)
                    {
                        if (containerType == JalrotorContainerType.ContainerPassword)
                        {
                            // The first entry has no predecessor; DisplayItemInHistory returns
                            // true for a null prevHistory, so it is always shown.
                            var prevHistory = i > 0 ? histories[i - 1] : null;
                            if (!DisplayItemInHistory(histories[i], prevHistory))
                            {
                                continue;
                            }
                        }
                        var bindings = new ContainerHistoryBinding(SessionId, histories[i]);
                        foreach (var item in bindings.ContainerBinding.ContainerItems)
                        {
                            // Every item of an old version is flagged as history and read-only so
                            // the view cannot edit it.
                            item.IsHistoryItem = true;
                            item.IsReadonly = true;
                            if (containerType == JalrotorContainerType.ContainerDocument)
                            {
                                // Only document histories wire the command, and only to the item
                                // named GuidSizeFieldName; password histories pass null anyway.
                                if (item.ContainerItem.Name == GuidSizeFieldName)
                                {
                                    item.OpenHistoryDocumentCommand = openHistoryDocumentCommand;
                                }
                            }
                        }
                        historyBindings.Add(bindings);
                    }
                    // Runs again on the UI thread at the end of Initialize.
                    CheckUserCanRestore();
                }
                _stopwatch.Stop();
                LoadingTime += _stopwatch.ElapsedMilliseconds;
            }
            finally
            {
                // If the service call throws, this stops the stopwatch, LoadingTime is not
                // increased and the exception still propagates.
                if (_stopwatch.IsRunning)
                {
                    _stopwatch.Stop();
                }
            }
            // OrderByDescending is deferred, so the sort runs when the caller enumerates the
            // result, here inside History.SetRange.
            return historyBindings.OrderByDescending(i => i.History.Container.TimeStamp);
        }

        /// <summary>
        /// Returns true when at least one item of the binding has SecretValueRequiredReason set; a
        /// null binding, a null container or an empty item list gives false.
        /// </summary>
        public bool SecretValueRequiresReason(ContainerBinding password)
        {
            if (password?.Container == null || password.ContainerItems == null || password.ContainerItems.Count == 0)
            {
                return false;
            }
            int secretValuesInputCount = password.ContainerItems.Count(item => item.ContainerItem.SecretValueRequiredReason);
            return secretValuesInputCount > 0;
        }

        /// <summary>
        /// Returns true when historyBinding differs from prevHistory: an earlier item is missing by
        /// CompareItemId, or its Name, Value, ValueBool, ValueDate, ValueDecimal or ValueInt
        /// differs, or a new item appears. A change only in other fields such as Description,
        /// Position or MaxLength returns false, so that entry is hidden.
        /// </summary>
        public static bool DisplayItemInHistory(ContainerHistory historyBinding, ContainerHistory prevHistory)
        {
            if (historyBinding == null)
            {
                return false;
            }
            if (prevHistory == null)
            {
                return true;
            }
            foreach (var item in prevHistory.ItemHistoryBindings)
            {
                // FirstOrDefault means that if the current version has two items with the same
                // CompareItemId, only the first is compared.
                var currentHistoryItem = historyBinding.ItemHistoryBindings.FirstOrDefault(i => i.CompareItemId == item.CompareItemId);
                if (currentHistoryItem == null)
                {
                    return true;
                }

                if (currentHistoryItem.ContainerItem.Name != item.ContainerItem.Name)
                {
                    return true;
                }
                if (currentHistoryItem.ContainerItem.Value != item.ContainerItem.Value)
                {
                    return true;
                }
                if (currentHistoryItem.ContainerItem.ValueBool != item.ContainerItem.ValueBool)
                {
                    return true;
                }
                if (currentHistoryItem.ContainerItem.ValueDate != item.ContainerItem.ValueDate)
                {
                    return true;
                }
                if (currentHistoryItem.ContainerItem.ValueDecimal != item.ContainerItem.ValueDecimal)
                {
                    return true;
                }
                if (currentHistoryItem.ContainerItem.ValueInt != item.ContainerItem.ValueInt)
                {
                    return true;
                }
            }
            // The loop above only walks the previous version's items, so items added in the
            // current version are caught here. For example, prev {1:"a"} and current {1:"a",
            // 2:"b"} pass the loop but find item 2 here, giving true.
            var newItem = historyBinding.ItemHistoryBindings.FirstOrDefault(
                i => prevHistory.ItemHistoryBindings.All(y => y.CompareItemId != i.CompareItemId));
            if (newItem != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads the container, then its history for the model's HistoryType, and applies both on
        /// the UI thread. Any HistoryType other than password or documents leaves loadedHistory
        /// null, which clears History. The finished callback receives LoadingTime in milliseconds.
        /// </summary>
        public void Initialize(Action<long> finished, ICommand<ContainerItemBinding> openHistoryDocumentCommand)
        {
            var data = LoadContainer();
            if (data != null)
            {
                // A null result does not overwrite Data. LoadHistory then uses whatever Data
                // already held, or returns an empty list if it is null.
                Data = data;
            }
            IEnumerable<ContainerHistoryBinding> loadedHistory = null;
            switch (HistoryType)
            {
                case HistoryType.HistoryTypePassword:
                    loadedHistory = LoadHistory(Data, JalrotorContainerType.ContainerPassword, null);
                    break;
                case HistoryType.HistoryTypeDocuments:
                    loadedHistory = LoadHistory(Data, JalrotorContainerType.ContainerDocument, openHistoryDocumentCommand);
                    break;
                default:
                    break;
            }
            // History and the selection are bound to the view, so they are changed only inside
            // this UI-thread callback.
            RunOnUiThread(() =>
            {
                if (loadedHistory == null)
                {
                    History.Clear();
                }
                else
                {
                    History.SetRange(loadedHistory);
                    // This runs the SelectedHistoryItem setter, which clears password values and
                    // rebuilds the comparison. With an empty History the selection becomes null.
                    SelectedHistoryItem = History.FirstOrDefault();
                }
                CheckUserCanRestore();
                IsLoading = false;
                finished?.Invoke(LoadingTime);
            });
        }

        /// <summary>
        /// Moves the version picked in SelectedCompareHistoryItem into CompareHistoryItems. It is
        /// ignored while CompareHistory is being refilled, without a main selection or a pick, for
        /// a duplicate, or when three versions are already pinned. With 0, 1 or 2 pinned the pick
        /// is accepted; with 3 it is rejected.
        /// </summary>
        public void AddCompareItem()
        {
            if (_ignoreSelectionChange)
            {
                return;
            }
            if (SelectedHistoryItem == null || SelectedCompareHistoryItem == null)
            {
                return;
            }
            if (CompareHistoryItems.Count > 2 || CompareHistoryItems.Contains(SelectedCompareHistoryItem))
            {
                return;
            }
            // The list is rebuilt and re-added sorted newest first, so the position-based colours
            // in ConfigureCompare follow timestamps rather than the order of picking.
            var list = new List<ContainerHistoryBinding>(CompareHistoryItems)
            {
                SelectedCompareHistoryItem
            };
            CompareHistoryItems.Clear();
            CompareHistoryItems.AddRange(list.OrderByDescending(i => i.History.Container.TimeStamp));
            ConfigureCompare();
        }

        /// <summary>
        /// Checks if all password items are already decrypted, only no reason is neccessary
        /// </summary>
        public bool CheckIfPasswordItemValuesCached()
        {
            // If a version is selected but has no password items, the result is false. Compared
            // versions without password items pass. With no selection, only the compared versions
            // are checked.
            if (SelectedHistoryItem == null && !CompareHistoryItems.Any())
            {
                return false;
            }
            if (SelectedHistoryItem != null)
            {
                var passwordItems = SelectedHistoryItem.ContainerBinding.ContainerItems.Where(i => i.ContainerItem.IsPasswordItem()).ToList();
                if (!passwordItems.Any())
                {
                    return false;
                }
                if (passwordItems.Count(e => e.PasswordValue == null) != 0)
                {
                    return false;
                }
            }
            if (!CompareHistoryItems.Any())
            {
                return true;
            }
            foreach (var history in CompareHistoryItems)
            {
                var passwordItems = history.ContainerBinding.ContainerItems.Where(i => i.ContainerItem.IsPasswordItem()).ToList();
                if (passwordItems.Count(e => e.PasswordValue == null) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Drops decrypted values from the previously selected version, the current selection and
        /// every compared version. Only the previous selection is also hidden here with an empty
        /// reason. The others are hidden by the DecryptPasswordValues(false) call that follows in
        /// SelectionChanged.
        /// </summary>
        public void ClearPasswordValues(ContainerHistoryBinding preSelectedHistoryBinding)
        {
            if (preSelectedHistoryBinding != null)
            {
                var items = preSelectedHistoryBinding.ContainerBinding.ContainerItems.Where(i => i.IsEncrypted).ToList();
                foreach (var item in items)
                {
                    item.PasswordValue = null;
                    item.ShowOrHidePasswordValues(false, "");
                }
            }
            if (SelectedHistoryItem != null)
            {
                var items = SelectedHistoryItem.ContainerBinding.ContainerItems.Where(i => i.IsEncrypted).ToList();
                foreach (var item in items)
                {
                    item.PasswordValue = null;
                }
            }
            if (!CompareHistoryItems.Any())
            {
                return;
            }
            foreach (var compareHistory in CompareHistoryItems)
            {
                var items = compareHistory.ContainerBinding.ContainerItems.Where(i => i.IsEncrypted).ToList();
                foreach (var item in items)
                {
                    item.PasswordValue = null;
                }
            }
        }

        /// <summary>
        /// Hides values on the selected and compared versions without a reason.
        /// </summary>
        public void HidePasswordValues()
        {
            DecryptPasswordValues(false);
        }

        /// <summary>
        /// Passes showPasswords and reason to each encrypted item of the selected and compared
        /// versions. IsPasswordVisible is only updated when at least one of these versions exists;
        /// with none, it keeps its old value.
        /// </summary>
        public void DecryptPasswordValues(bool showPasswords, string reason = "")
        {
            if (SelectedHistoryItem != null)
            {
                var items = SelectedHistoryItem.ContainerBinding.ContainerItems.Where(i => i.IsEncrypted).ToList();
                foreach (var item in items)
                {
                    item.ShowOrHidePasswordValues(showPasswords, reason);
                }
                IsPasswordVisible = showPasswords;
            }
            if (!CompareHistoryItems.Any())
            {
                return;
            }
            foreach (var compareHistory in CompareHistoryItems)
            {
                var items = compareHistory.ContainerBinding.ContainerItems.Where(i => i.IsEncrypted).ToList();
                foreach (var item in items)
                {
                    item.ShowOrHidePasswordValues(showPasswords, reason);
                }
                IsPasswordVisible = showPasswords;
            }
        }

        /// <summary>
        /// Unpins a compared version. Rebuilding returns it to CompareHistory and shifts colours,
        /// so removing the green first entry makes the former coral one green.
        /// </summary>
        public void ClosePanel(ContainerHistoryBinding history)
        {
            if (history == null)
            {
                return;
            }
            CompareHistoryItems.Remove(history);
            ConfigureCompare();
        }

        /// <summary>
        /// Writes the selected version back as the current password. It does nothing without a
        /// selection, if Data is not a JalrotorContainer, or if its Items is null. Current items
        /// are matched to history items by item Id against CompareItemId. Unmatched current items
        /// are removed, matched ones are overwritten and history-only ones are added. The result
        /// goes to PasswordHandler.UpdatePassword, and any exception from there reaches the caller.
        /// </summary>
        public void RestorePassword()
        {
            if (SelectedHistoryItem == null)
            {
                return;
            }
            if (!(Data is JalrotorContainer passwordContainer))
            {
                return;
            }
            if (passwordContainer.Items == null)
            {
                return;
            }
            var updatePassword = new ContainerBinding(SessionId, passwordContainer, null, false, false, true); //current password item
            //Remove items that are not in history item 
            var removeItems = updatePassword.ContainerItems.Select(item => new
                {
                    item,
                    historyItem = SelectedHistoryItem.History.ItemHistoryBindings.FirstOrDefault(
                        i => i.CompareItemId == item.ContainerItem.Id)
                })
                .Where(a => a.historyItem == null)
                .Select(a => a.item)
                .ToList();
            // The removals were collected into a list first so the collection is not changed while
            // the query over it is enumerated.
            foreach (var item in removeItems)
            {
                updatePassword.ContainerItems.Remove(item);
            }
            //Update all changed and add missing items
            foreach (var historyItem in SelectedHistoryItem.History.ItemHistoryBindings)
            {
                var item = updatePassword.ContainerItems.FirstOrDefault(i =>
                    i.ContainerItem.Id.Equals(historyItem.CompareItemId));
                if (item == null)
                {
                    //Add missing history item to dataset to be restored
                    var generatedContainerItemBinding = RestoreItem(new ContainerItemBinding(SessionId, new JalrotorContainerItem()), historyItem.ContainerItem, true);
                    updatePassword.ContainerItems.Add(generatedContainerItemBinding);
                }
                else
                {
                    //Update values if changed
                    var index = LinqExtensions.FindIndex(updatePassword.ContainerItems, i => i.Equals(item));
                    if(index != -1)
                    {
                        var updatedItem = RestoreItem(updatePassword.ContainerItems[index], historyItem.ContainerItem, false);
                        updatePassword.ContainerItems[index] = updatedItem;
                    }
                }
            }

            //Restore currentpassword
            try
            {
                // The binding returned by the service replaces the local one, and its container is
                // published so other views holding this password can refresh.
                updatePassword = Session.PasswordHandler.UpdatePassword(updatePassword);
                var aggregator = CurrentSession.Aggregators;
                aggregator?.PublishEditEvent(SessionId, updatePassword.Container);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Copies the document fields of the selected version onto the container in Data, keeping
        /// its Id, then saves it with UpdateContainer and publishes the saved container. Data is
        /// changed in place before the save, and the container returned by the save is not written
        /// back to Data.
        /// </summary>
        public void RestoreDocument()
        {
            if (!(Data is JalrotorContainer documentContainer))
            {
                return;
            }
            if (SelectedHistoryItem?.ContainerBinding?.Container == null)
            {
                return;
            }
            // DocumentDataId points the current container at the stored content of the selected
            // version.
            var cacheId = SelectedHistoryItem.ContainerBinding.Container.DocumentDataId;
            if (documentContainer.Items == null)
            {
                // Items is given an empty list if null; the document fields below are copied but
                // the items are not.
                documentContainer.Items = new List<JalrotorContainerItem>();
            }
            documentContainer.DocumentDataId = cacheId;
            documentContainer.Name = SelectedHistoryItem.ContainerBinding.Container.Name;
            documentContainer.Description = SelectedHistoryItem.ContainerBinding.Container.Description;
            documentContainer.DocumentCacheDeleteTime = SelectedHistoryItem.ContainerBinding.Container.DocumentCacheDeleteTime;
            documentContainer.DocumentMeta = SelectedHistoryItem.ContainerBinding.Container.DocumentMeta;
            documentContainer.DocumentParams = SelectedHistoryItem.ContainerBinding.Container.DocumentParams;
            documentContainer.DocumentPath = SelectedHistoryItem.ContainerBinding.Container.DocumentPath;
            documentContainer.DocumentSize = SelectedHistoryItem.ContainerBinding.Container.DocumentSize;
            documentContainer.DocumentType = SelectedHistoryItem.ContainerBinding.Container.DocumentType;
            documentContainer = Session.ContainerHandler.UpdateContainer(documentContainer);
            var aggregator = CurrentSession.Aggregators;
            aggregator?.PublishEditEvent(SessionId, documentContainer);
        }

        /// <summary>
        /// Copies the values and field settings of a history item onto the binding. With initItem,
        /// the binding first gets a fresh item of the same type from InitContainerItem. Encrypted
        /// history values are decrypted into PasswordValue with the history-restore reason and a
        /// change logbook event.
        /// </summary>
        private ContainerItemBinding RestoreItem(ContainerItemBinding item, JalrotorContainerItem historyItem, bool initItem = false)
        {
            if (initItem)
            {
                item.ContainerItem = Session.ContainerHandler.InitContainerItem(historyItem.ContainerItemType);
            }
            if (historyItem.IsEncrypted())
            {
                item.PasswordValue = historyItem.Decrypt(SessionId, HistoryViewResource.HistoryRestore, JalrotorLogbookEvent.MtoLogbookEventChange);
            }
            item.Value = historyItem.Value;
            item.ValueBool = historyItem.ValueBool;
            item.ValueDate = historyItem.ValueDate;
            item.ValueDecimal = historyItem.ValueDecimal;
            item.ValueInt = historyItem.ValueInt;
            item.ContainerItem.AllowedChars = historyItem.AllowedChars;
            item.ContainerItem.Mandatory = historyItem.Mandatory;
            item.ContainerItem.MaxLength = historyItem.MaxLength;
            item.ContainerItem.MinLength = historyItem.MinLength;
            item.ContainerItem.ContainerItemType = historyItem.ContainerItemType;
            item.ContainerItem.Position = historyItem.Position;
            item.ContainerItem.Description = historyItem.Description;
            item.ContainerItem.Regex = historyItem.Regex;
            item.ContainerItem.Name = historyItem.Name;
            return item;
        }

        /// <summary>
        /// Runs from the SelectedHistoryItem setter even when the value did not change. The order
        /// is to clear old values, hide all values, drop the new selection from the compared list
        /// so a version is never compared with itself, then rebuild.
        /// </summary>
        private void SelectionChanged(ContainerHistoryBinding preSelectedHistoryBinding)
        {
            ClearPasswordValues(preSelectedHistoryBinding);
            DecryptPasswordValues(false);
            if (CompareHistoryItems.Any() && CompareHistoryItems.Contains(SelectedHistoryItem))
            {
                CompareHistoryItems.Remove(SelectedHistoryItem);
            }
            ConfigureCompare();
        }

        #region Helper Methods

        /// <summary>
        /// Sets LoadingTime rather than adding to it, so each Initialize starts the count afresh
        /// before LoadHistory adds its share.
        /// </summary>
        protected JalrotorContainer LoadContainer()
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var container = Session.ContainerHandler.GetContainer(DataId);
            stopwatch.Stop();
            LoadingTime = stopwatch.ElapsedMilliseconds;
            return container;
        }

        protected void CheckUserCanRestore()
        {
            // Restoring needs loaded Data with a non-empty Id and write rights for this session.
            UserCanRestore = Data != null && Data.Id != Guid.Empty && Data.CheckRights(SessionId, Rights.RightWrite);
        }

        /// <summary>
        /// Without a selection this returns early and leaves earlier colours, flags and
        /// CompareHistory as they were. Otherwise the compared version at index i gets
        /// _compareColors[i], so two versions get Green and Coral. Because AddCompareItem allows at
        /// most three versions, the index stays inside the array.
        /// </summary>
        protected void ConfigureCompare()
        {
            // Reset current history item
            if (SelectedHistoryItem == null)
            {
                return;
            }
            foreach (var item in SelectedHistoryItem.ContainerBinding.ContainerItems)
            {
                item.BackgroundBrush = null;
            }
            // Reset all compared history
            foreach (var binding in History)
            {
                binding.CompareColor = Colors.Transparent;
                binding.IsCompareItem = false;
            }
            //configure comparision binding
            for (int i = 0; i < CompareHistoryItems.Count; i++)
            {
                var compareHistory = CompareHistoryItems[i];
                foreach (var item in compareHistory.ContainerBinding.ContainerItems)
                {
                    item.BackgroundBrush = null;
                }
                compareHistory.IsCompareItem = true;
                compareHistory.CompareColor = _compareColors[i];
                var compareModel = new PasswordHistoryCompareModel(SelectedHistoryItem, compareHistory);
                compareModel.Compare();
            }
            // Refilling CompareHistory makes the bound list push a selection back into
            // SelectedCompareHistoryItem; the flag makes that setter ignore it, so AddCompareItem
            // does not run again with a half-built list. The pick is cleared after, where the setter
            // takes it, so no version that left the picker stays picked.
            _ignoreSelectionChange = true;
            CompareHistory.Clear();
            // CompareHistory keeps History's newest-first order, without the selection and the
            // pinned versions.
            CompareHistory.AddRange(History.Where(i => i != SelectedHistoryItem && !CompareHistoryItems.Contains(i)));
            _ignoreSelectionChange = false;
            SelectedCompareHistoryItem = null;
            IsCompareEnabled = CompareHistory.Count > 0;
            // The picker is offered only while there are versions left and fewer than three are
            // pinned.
            IsCompareVisible = IsCompareEnabled && CompareHistory.Any() && CompareHistoryItems.Count < 3;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set once in the constructor; LoadContainer loads by this key.
        /// </summary>
        private Guid DataId { get; set; }
        /// <summary>
        /// One colour per compare slot; its three entries match the limit of three pinned versions.
        /// </summary>
        private readonly Color[] _compareColors = new[] { Colors.Green, Colors.Coral, Colors.Gold };

        public HistoryType HistoryType { get; private set; }
        public AddRangeObservableCollection<ContainerHistoryBinding> History { get; }

        public AddRangeObservableCollection<ContainerHistoryBinding> CompareHistory { get; }

        private ContainerHistoryBinding _selectedHistoryItem;
        /// <summary>
        /// SelectionChanged is called outside the SetProperty check, so assigning the same version
        /// again still clears passwords and rebuilds the comparison.
        /// SelectedHistoryItemContainerItems follows only real changes, and becomes null with no
        /// selection.
        /// </summary>
        public ContainerHistoryBinding SelectedHistoryItem
        {
            get => _selectedHistoryItem;
            set
            {
                var previousItem = _selectedHistoryItem;
                if (SetProperty(ref _selectedHistoryItem, value, nameof(SelectedHistoryItem)))
                {
                    SelectedHistoryItemContainerItems = value?.ContainerBinding.ContainerItems;
                }
                SelectionChanged(previousItem);
            }
        }
        private ObservableCollection<ContainerItemBinding> _selectedHistoryItemContainerItems;
        public ObservableCollection<ContainerItemBinding> SelectedHistoryItemContainerItems
        {
            get => _selectedHistoryItemContainerItems;
            set
            {
                SetProperty(ref _selectedHistoryItemContainerItems, value, nameof(SelectedHistoryItemContainerItems));
            }
        }
        public AddRangeObservableCollection<ContainerHistoryBinding> CompareHistoryItems { get; }

        private ContainerHistoryBinding _selectedCompareHistoryItem;
        /// <summary>
        /// AddCompareItem reads this pick; during the refill in ConfigureCompare all writes to it
        /// are dropped.
        /// </summary>
        public ContainerHistoryBinding SelectedCompareHistoryItem
        {
            get { return _selectedCompareHistoryItem; }
            set
            {
                if (_ignoreSelectionChange)
                {
                    return;
                }
                SetProperty(ref _selectedCompareHistoryItem, value, nameof(SelectedCompareHistoryItem));
            }
        }

        private JalrotorData _data;
        public JalrotorData Data
        {
            get => _data;
            set { SetProperty(ref _data, value, nameof(Data)); }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value, nameof(IsLoading)); }
        }

        private bool _userCanRestore;
        public bool UserCanRestore
        {
            get { return _userCanRestore; }
            set { SetProperty(ref _userCanRestore, value, nameof(UserCanRestore)); }
        }

        private bool _isCompareEnabled;
        public bool IsCompareEnabled
        {
            get { return _isCompareEnabled; }
            set { SetProperty(ref _isCompareEnabled, value, nameof(IsCompareEnabled)); }
        }

        private bool _isCompareVisible;
        public bool IsCompareVisible
        {
            get { return _isCompareVisible; }
            set { SetProperty(ref _isCompareVisible, value, nameof(IsCompareVisible)); }
        }

        private bool _isPasswordVisible;
        public bool IsPasswordVisible
        {
            get { return _isPasswordVisible; }
            set { SetProperty(ref _isPasswordVisible, value, nameof(IsPasswordVisible)); }
        }

        /// <summary>
        /// True when the selected version's container lacks the StateDeleted flag; being computed,
        /// it raises no change notification of its own.
        /// </summary>
        public bool SelectedHistoryItemIsCurrentVersion => SelectedHistoryItem?.ContainerBinding?.Container != null && !SelectedHistoryItem.ContainerBinding.Container.DataStates.HasFlag(DataStates.StateDeleted);

        /// <summary>
        /// Used only by LoadHistory; LoadContainer times itself with a local stopwatch.
        /// </summary>
        private readonly Stopwatch _stopwatch = new Stopwatch();

        private bool _ignoreSelectionChange;

        /// <summary>
        /// Milliseconds accumulated over one Initialize run.
        /// </summary>
        private long LoadingTime { get; set; }

        #endregion

        /// <summary>
        /// True if any encrypted item exists in the selected version or in any compared version; it
        /// is computed on each read.
        /// </summary>
        public bool HasPasswordItem
        {
            get
            {
                if (SelectedHistoryItem != null)
                {
                    if (SelectedHistoryItem.ContainerBinding.ContainerItems.Any(i => i.IsEncrypted))
                    {
                        return true;
                    }
                }
                if (CompareHistoryItems.Any())
                {
                    return CompareHistoryItems.Any(compareHistory =>
                        compareHistory.ContainerBinding.ContainerItems.Any(i => i.IsEncrypted));
                }
                return false;
            }
        }

        /// <summary>
        /// Replaces ChangedOrganisationUnit on every history entry whose ChangedOrganisationUnitId
        /// equals the edited user's Id. The query is lazy, so History is actually enumerated in the
        /// continuation on the captured context. TaskScheduler.FromCurrentSynchronizationContext
        /// throws if the handler runs on a thread without a synchronization context.
        /// </summary>
        private void OnOrganisationUnitUserChanged(JalrotorOrganisationUnitUser changedUser)
        {
            if (changedUser == null)
            {
                return;
            }
            Task.Run(() => History.Where(i => i.History.Container.ChangedOrganisationUnitId != null &&
                                              i.History.Container.ChangedOrganisationUnitId == changedUser.Id)
                    .Select(i => i.History.Container))
                .ContinueWith(task =>
                {
                    if (task == null)
                    {
                        return;
                    }
                    foreach (var container in task.Result)
                    {
                        container.ChangedOrganisationUnit = changedUser;
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext()); //return to sync context because, otherwise not updateable collection
        }

       
    }
}
