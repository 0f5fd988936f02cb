/*
 * Loads, edits and saves the access rights (read, write, delete and the rest) that legitimates
 * such as users, roles and groups hold on one data object, on several objects, or on objects
 * picked by a list filter. Loading is split in two: LoadRights queries the session's RightHandler
 * and works out option-driven flags, and LoadRightsFinished fills DataRights, selects the first
 * entry and calls SelectionChanged. The nullable checkbox properties mirror the selected bindings:
 * SelectionChanged derives them from the selection, and setting one pushes that right into the
 * selected bindings through RightChanged. _dataRights keeps copies of the last loaded or saved
 * rights so DiscardExecute can restore them. SaveRights checks each target, writes it through
 * GenericRightHandler and publishes a change event, while SaveMultiRights hands the whole job to
 * FilterOperationHandler. Edit events from the session aggregator replace Data and refresh
 * legitimates as they change elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm.Native;
using JalrotorClipboardLib;
using JalrotorExceptionLib;
using AlleRo;
using WelroDex;
using JalrotorStringLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Handler.Events;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrClientLib;
using PsrLicenseLib;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Session, SessionId, SetProperty, OnPropertyChanged and RunOnUiThread are not declared in
    /// this class and come from the base, which supplies session access and change notification.
    /// </summary>
    public class DataRightModel : Base.PsrModelBase
    {
        /// <summary>
        /// Combines seven flags; RightAppend is not part of it, which matches the seven boxes
        /// CheckIfAllRightsChecked tests.
        /// </summary>
        public const Rights AllRights = Rights.RightRead | Rights.RightWrite | Rights.RightDelete | Rights.RightRight | Rights.RightMove | Rights.RightExport | Rights.RightPrint;

        /// <summary>
        /// Snapshot used by DiscardExecute; SetDiscardRights refills it after a load and after a
        /// save.
        /// </summary>
        private readonly List<JalrotorDataRight> _dataRights;
        /// <summary>
        /// Ids of data already written during the current SaveRightsInternal run, cleared at its
        /// start and filled by the multi-edit branch of Save from
        /// GenericRightHandler.GetSavedDataIds.
        /// </summary>
        private readonly HashSet<Guid> _alreadySaved = new HashSet<Guid>();
        /// <summary>
        /// Filled only when more than one data object or container pair is passed in, so with a
        /// single object it stays empty and IsMultiEdit is false.
        /// </summary>
        private readonly List<JalrotorData> _datas;
        /// <summary>
        /// Null unless the container-pair constructor ran; Item1 is used only to build display
        /// names while saving.
        /// </summary>
        private readonly List<Tuple<JalrotorContainer, JalrotorContainerItem>> _containerAndItemsList;
        /// <summary>
        /// Invoked after checkbox, key, owner and secured-data changes; null for the filter
        /// constructor.
        /// </summary>
        private readonly Action _onRightChanged;
        /// <summary>
        /// Set in LoadRights and exposed through UserCanOverwriteRights together with
        /// UserCanLegitimate.
        /// </summary>
        private bool _userCanOverwriteRights;
        private JalrotorData _data;
        private bool _isLoading;
        private bool _isSaving;
        /// <summary>
        /// LoadRights writes this field directly, so no change notification is raised for
        /// LoadingTime.
        /// </summary>
        private long _loadingTime;
        private bool _userCanLegitimate;
        private bool _hasChanged;
        private bool _showExpandableDetail;
        /// <summary>
        /// Written by CheckIfAllRightsChecked rather than through the property, so SetAllRights is
        /// not triggered by that update.
        /// </summary>
        private bool _rightAllChecked;
        /// <summary>
        /// For these nullable fields null means the selected bindings disagree on that right, as
        /// produced by GetCheckState.
        /// </summary>
        private bool? _rightReadChecked;
        private bool? _rightWriteChecked;
        private bool? _rightDeleteChecked;
        private bool? _rightRightChecked;
        private bool? _rightExportChecked;
        private bool? _rightMoveChecked;
        private bool? _rightPrintChecked;
        private bool? _rightAppendChecked;
        private bool _isRightEnabled;
        private bool _includeKey;
        private bool _ownerRight;
        private bool _multiEditAdd;
        private bool _showDataRightKey;
        private bool _isAppendRightVisible;
        private bool _showInheritRights;
        private string _searchValue;
        private bool _inherit;
        private bool _overwrite;
        private bool _isReadonly;
        private bool _isAllUserVisibilityRightSelected;
        private bool _isOneDataRightSelected;
        /// <summary>
        /// Starts true, so the header shows unless a caller hides it.
        /// </summary>
        private bool _isHeaderVisible = true;
        private bool _includeRightKeyEnabled;
        private bool _userRightOptionCanSetOwnerRight;
        private bool _isBatchProcessing;
        private ChangeRightsMode _changeRightsMode;
        /// <summary>
        /// Set only by the filter constructor; with the other constructors it stays null and
        /// CountItems returns 0.
        /// </summary>
        private readonly FilterOperationHandler _filterOperationHandler;

        public event EventHandler<List<RightSaveErrorEvent>> OnRightSaveError;
        public EventHandler<DataChangedEventArgs> DataChanged;


        /// <summary>
        /// Shared setup for all public constructors: subscribes to edit events, creates the
        /// collections and reads the owner-right option.
        /// </summary>
        private DataRightModel(Action onRightChanged)
        {
            _onRightChanged = onRightChanged;

            // With no aggregator the null-conditional skips the subscription, and Data is then not
            // refreshed by edits made elsewhere.
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitUser>(OnUserChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitGroup>(OnGroupChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorRole>(OnRoleChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorContainer>(OnContainerChanged);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorContainerItem>(OnContainerItemChanged);

            _dataRights = new List<JalrotorDataRight>();
            _datas = new List<JalrotorData>();
            DataRights = new AddRangeObservableCollection<DataRightBinding>();
            SelectedDataRights = new ObservableCollection<DataRightBinding>();
            // The option is read with false passed as its fallback value.
            UserRightOptionCanSetOwnerRight =
                HandlerManager.GetSession(SessionId).OptionHandler.GetBoolOption("UserRightOptionCanSetOwnerRight",
                    false);
        }

        /// <summary>
        /// Single-object editing; a null object is rejected before any state depends on it.
        /// </summary>
        public DataRightModel(JalrotorData data, Action onRightChanged) : this(onRightChanged)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            Data = data;
            // Legitimating starts allowed only for the wizard's temporary unit; for other data it
            // starts false until LoadRights sets it from a RightRight check.
            _userCanLegitimate = data.Id == OrganisationUnitWizardModel.TempOuId;

            // The append right is offered only when the object is a group.
            _isAppendRightVisible = Data is JalrotorOrganisationUnitGroup;
        }

        /// <summary>
        /// Editing rights for container items, each paired with its container for naming; the
        /// collection must hold at least one pair.
        /// </summary>
        public DataRightModel(IReadOnlyCollection<Tuple<JalrotorContainer, JalrotorContainerItem>> containerAndItemsList,
            Action onRightChanged) : this(onRightChanged)
        {
            if (containerAndItemsList == null || containerAndItemsList.Count == 0)
            {
                throw new ArgumentException("containerAndItemsList must not be empty and must contain at least one element!");
            }

            // The first pair's item becomes Data; the null-conditional covers a null tuple.
            Data = containerAndItemsList.FirstOrDefault()?.Item2;
            _containerAndItemsList = containerAndItemsList.ToList();
            // With exactly one pair _datas stays empty, IsMultiEdit is false (1 > 1 fails) and
            // SaveRights saves Data as a single object.
            if (containerAndItemsList.Count > 1)
            {
                _datas.AddRange(containerAndItemsList.Select(i => i.Item2));
            }

            _isAppendRightVisible = false;
        }

        /// <summary>
        /// Same pattern as the pair constructor for plain data objects: first one becomes Data, and
        /// several fill _datas for multi-edit.
        /// </summary>
        public DataRightModel(IReadOnlyCollection<JalrotorData> datas, Action onRightChanged) : this(onRightChanged)
        {
            if (datas == null || datas.Count == 0)
            {
                throw new ArgumentException("datas must not be empty and must contain at least one element!");
            }

            Data = datas.FirstOrDefault();
            if (datas.Count > 1)
            {
                _datas.AddRange(datas);
            }

            _isAppendRightVisible = Data is JalrotorOrganisationUnitGroup;
        }

        /// <summary>
        /// Filter mode passes null as the callback and leaves Data unset; work goes through
        /// FilterOperationHandler.
        /// </summary>
        public DataRightModel(ListFilter filter, JalrotorEntityObjectType objectType) : this(null)
        {
            SelectedDataRights = new ObservableCollection<DataRightBinding>();

            // The handler is bound to this session and the given filter and object type, and is
            // used by SaveMultiRights and the count methods.
            _filterOperationHandler = new FilterOperationHandler(SessionId);
            _filterOperationHandler.SetFilter(filter, objectType);
        }

        /// <summary>
        /// Only roles and groups can be in this read-only mode; a null object, a null Session or
        /// any other type yields false.
        /// </summary>
        private bool IsReadonlyActiveDirectoryDataInMasterKeyMode(JalrotorData data)
        {
            // For null data DataType() is not called, the switch value is null and the default
            // case returns false.
            switch (data?.DataType())
            {
                case JalrotorEntityObjectType.EntityObjectTypeRole:
                    return Session?.RoleHandler.IsActiveDirectoryJalrotorRoleInMasterKeyMode((JalrotorRole)data) ?? false;
                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                    return (Session?.OrganisationUnitHandler.IsActiveDirectoryJalrotorOrganisationUnitInMasterKeyMode((JalrotorOrganisationUnit)data) ?? false);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true, if any of the JalrotorData in "_data" or any
        /// of the JalrotorDatas in "_datas" is writeprotected. Returns
        /// false, if not.
        /// </summary>
        /// <returns>
        /// True or false
        /// </returns>
        ///
        /// <remarks>
        /// This method returns false, if no JalrotorData is blocked.
        /// </remarks>
        public bool IsAnyActiveDirectoryDataInMasterKeyMode()
        {
            // Data is checked first, then each multi-edit object; _datas is null-checked although
            // the constructors create it.
            return IsReadonlyActiveDirectoryDataInMasterKeyMode(Data) ||
                   (_datas != null && _datas.Any(IsReadonlyActiveDirectoryDataInMasterKeyMode));
        }

        /// <summary>
        /// Searches the users and, unless the data is a role, the roles matching the search value
        /// </summary>
        public IList<DataSearchBinding> SearchByValue()
        {
            // When Data is null the type is null, which differs from Role, so roles are searched
            // too.
            JalrotorEntityObjectType? jalrotorEntityObjectType = Data?.DataType();
            List<DataSearchBinding> dataSearchBinding = new List<DataSearchBinding>();
            // One content-search filter built from SearchValue serves both the user and role
            // queries.
            var filter = Session.ListFilterHandler.GetContentSearchFilter(SearchValue);
            var users = Session.OrganisationUnitHandler.GetOrganisationUnitUserList(filter);
            dataSearchBinding.AddRange(users.Select(item =>
                new DataSearchBinding(item)));
            // When Data is a role the list holds only users, since roles are left out.
            if (jalrotorEntityObjectType != JalrotorEntityObjectType.EntityObjectTypeRole)
            {
                var roles = Session.RoleHandler.GetRoleList(filter);
                dataSearchBinding.AddRange(roles.Select(item => new DataSearchBinding(item)));
            }

            return dataSearchBinding;
        }

        /// <summary>
        /// Rebuilds every selection-dependent value. The all-user flag must be set before
        /// AreRightButtonsEnabled is read, and IsRightEnabled before IncludeRightKeyEnabled, which
        /// depends on it.
        /// </summary>
        public void SelectionChanged()
        {
            if (SelectedDataRights == null)
            {
                return;
            }

            // A Guid.Empty legitimate marks the all-users visibility right added by
            // SetAllUserVisibility.
            IsAllUserVisibilityRightSelected = SelectedDataRights.Any(dr => dr.DataRight.LegitimateId == Guid.Empty);

            OnPropertyChanged(nameof(CanSetOwnerRight));

            IsRightEnabled = AreRightButtonsEnabled;

            // All() over an empty selection is true, but IsRightEnabled is then false because
            // AreRightButtonsEnabled needs at least one selected right.
            IncludeRightKeyEnabled = IsRightEnabled && SelectedDataRights.All(dr => dr.DataRight.Legitimate != null && dr.CanEditDataRightKey);

            // These helpers write backing fields directly, so the property setters that would push
            // values back into the bindings do not run.
            SetOwnerRight();
            SetIncludeRightKey();
            SetMultiEditAdd();

            // One selection copies its flags, several produce tri-state values, none clears them.
            IsOneDataRightSelected = SelectedDataRights?.Count == 1;
            if (SelectedDataRights?.Count == 1)
            {
                SetUnitRights();
            }
            else if (SelectedDataRights?.Count > 1)
            {
                SetUnitsRights();
            }
            else if (SelectedDataRights?.Count == 0)
            {
                // Clearing overrides the true that SetOwnerRight and SetIncludeRightKey return for
                // an empty selection.
                ClearRights();
                _includeKey = false;
                _ownerRight = false;
                OnPropertyChanged(nameof(SecuredData));
            }

            // Raises notifications for the fields written directly above.
            RefreshRights();

            CheckIfAllRightsChecked();

            OnPropertyChanged(nameof(AreRightButtonsEnabled));
        }

        /// <summary>
        /// Adds a read-only right for each legitimate not yet in the list, matched by LegitimateId.
        /// </summary>
        public void AddDataRights(IEnumerable<JalrotorData> legitimates)
        {
            // Where is evaluated lazily while DataRights grows, so a legitimate repeated in the
            // input is added once: for input [A, A] the first A is added and the second finds it
            // present.
            foreach (JalrotorData legitimate in legitimates.Where(l =>
                DataRights.All(right => right.DataRight.LegitimateId != l.Id)))
            {
                var newRight = new DataRightBinding(new JalrotorDataRight
                {
                    Data = Data,
                    Legitimate = legitimate,
                    LegitimateId = legitimate.Id
                });
                // New entries start with read as their sole right.
                newRight.SetRight(Rights.RightRead, true);
                DataRights.Add(newRight);
                OnPropertyChanged(nameof(IsProtectionEnabled));
                OnPropertyChanged(nameof(SecuredData));
            }
        }

        /// <summary>
        /// Returns false when no candidate fits; for a role as Data only organisation-unit entries
        /// count.
        /// </summary>
        public bool AddFirstLegitimate(IEnumerable<DataSearchBinding> legitimates)
        {
            var legitimateList = legitimates.ToList();
            var legitimate = (Data is JalrotorRole ? legitimateList.Where(l => l.Data is JalrotorOrganisationUnit) : legitimateList).FirstOrDefault();
            if (legitimate == null)
            {
                return false;
            }
            var legitimateItem = new List<JalrotorData> { legitimate.Data};
            AddDataRights(legitimateItem);
            SelectedDataRights?.Clear();
            // If the legitimate was already present AddDataRights adds nothing, and the last
            // existing binding is the one selected.
            SelectedDataRights?.Add(DataRights.LastOrDefault());
            return true;
        }

        /// <summary>
        /// Works only with exactly one selected right.
        /// </summary>
        public void CopySelectedRightsToClipboard()
        {
            if (SelectedDataRights == null ||
                SelectedDataRights.Count != 1)
            {
                return;
            }

            var selectedRight = SelectedDataRights.FirstOrDefault();

            if (selectedRight == null)
            {
                return;
            }

            // The BypassWindowsClipboardHistory option value is handed to the clipboard helper
            // with the text.
            var isClipboardHistoryEnabled = Session.OptionHandler.GetBoolOption("BypassWindowsClipboardHistory", false);
            // Copies the enum's string form of the right flags, which PasteRightsFromClipboard
            // scans by name.
            ClipboardHelper.CopyToClipboard(selectedRight.DataRight.Rights.ToString(), isClipboardHistoryEnabled);
        }

        /// <summary>
        /// Blocked when nothing is selected, when the all-users right is selected, or when any
        /// selected right forbids user manipulation.
        /// </summary>
        public void PasteRightsFromClipboard()
        {
            if (SelectedDataRights == null || SelectedDataRights.Count == 0 ||
                SelectedDataRights.Any(dr => dr.DataRight.LegitimateId == Guid.Empty) || SelectedDataRights.Any(r => !r.AllowUserManipulation))
            {
                return;
            }

            string pastedText = Clipboard.GetText();
            if (string.IsNullOrEmpty(pastedText))
            {
                return;
            }
            // Each right is on when its name occurs in the text. Read is set first, and its setter
            // may clear the others when read is off outside multi-edit and expand mode; the
            // following setters then reapply them from the text, so text holding RightWrite but
            // not RightRead ends with write on and read off.
            RightReadChecked = pastedText.Contains(Rights.RightRead.ToString());
            RightWriteChecked = pastedText.Contains(Rights.RightWrite.ToString());
            RightDeleteChecked = pastedText.Contains(Rights.RightDelete.ToString());
            RightRightChecked = pastedText.Contains(Rights.RightRight.ToString());
            RightMoveChecked = pastedText.Contains(Rights.RightMove.ToString());
            RightExportChecked = pastedText.Contains(Rights.RightExport.ToString());
            RightPrintChecked = pastedText.Contains(Rights.RightPrint.ToString());
            // Append is taken from the text only when that right is offered.
            if (IsAppendRightVisible)
            {
                RightAppendChecked = pastedText.Contains(Rights.RightAppend.ToString());
            }
            OnPropertyChanged(nameof(IsProtectionEnabled));
            OnPropertyChanged(nameof(SecuredData));
        }

        /// <summary>
        /// Removes the selected bindings from DataRights and then empties the selection; nothing
        /// happens when the selection is null or empty.
        /// </summary>
        public void RemoveSelectedDataRights()
        {
            if (SelectedDataRights == null || SelectedDataRights.Count == 0)
            {
                return;
            }

            for (int i = SelectedDataRights.Count - 1; i >= 0; i--)
            {
                DataRights.Remove(SelectedDataRights[i]);
            }
            SelectedDataRights.Clear();
        }

        /// <summary>
        /// Publishes a DataRightChangedEvent carrying the id and entity type of the saved object; a
        /// null session or null object throws ArgumentNullException.
        /// </summary>
        private static void PublishDataRightsChanged(SessionId sessionId, JalrotorData data)
        {
            if (sessionId == null)
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // A plain OMO_JALROTOR_DATA type has no specific entity type to publish and is
            // rejected.
            var entitiyObjectType = data.DataType();
            if (entitiyObjectType == JalrotorEntityObjectType.EntityObjectTypeUnknown)
            {
                throw new ArgumentOutOfRangeException(nameof(entitiyObjectType));
            }

            DataRightChangedEvent dataRightChangedEvent = new DataRightChangedEvent
            {
                DataId = data.Id,
                EntityObjectType = entitiyObjectType
            };

            // Without an aggregator nothing is published.
            CurrentSession.Aggregators?.PublishRightChangedEvent(sessionId, dataRightChangedEvent, false);
        }

        /// <summary>
        /// Checks for some situations when data from AD is edited.
        /// </summary>
        private void CheckForActiveDirectoryData(JalrotorData data)
        {
            // Null data and data that is not a read-only Active Directory object pass without
            // error.
            if (data == null)
                return;

            if (!IsReadonlyActiveDirectoryDataInMasterKeyMode(data))
                return;

            // Only role and group can reach here, because the helper returns false for other
            // types, and each throws with its own exception code.
            switch (data.DataType())
            {
                case JalrotorEntityObjectType.EntityObjectTypeRole:
                    throw new JalrotorException("Roles from Active Directory are not allowed to edit!", JalrotorExceptionCode.ACTIVE_DIRECTORY_ROLES_CANT_EDIT);

                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                    throw new JalrotorException("Users from Active Directory are not allowed to edit!", JalrotorExceptionCode.ACTIVE_DIRECTORY_USERS_CANT_EDIT);
            }
        }

        /// <summary>
        /// Applies only to container items that have rights: when one of them is marked SecuredData
        /// but protection is not enabled for the item under the current selection, license and
        /// read-only state, saving is refused.
        /// </summary>
        private void CheckForPasswordProtection(JalrotorData data)
        {
            if (data is JalrotorContainerItem && data.DataRights != null)
            {
                if (data.DataRights.Any(r => r.SecuredData))
                {
                    if (!CheckIfIsProtectionEnabled(data))
                    {
                        throw new JalrotorException("It is not allowed to protect this ContainerItem!", JalrotorExceptionCode.ITEM_IS_NOT_ALLOWED_TO_PROTECT);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the datarights of selected data.
        /// </summary>
        public void SaveRights(IProgressHandle handle = null, bool publishChanges = true)
        {
            // Container pairs are preferred over plain objects, and their progress names read
            // "Container: Item".
            if (IsMultiEdit)
            {
                if (_containerAndItemsList != null && _containerAndItemsList.Count > 0)
                {
                    SaveRightsInternal(handle, _containerAndItemsList, ds => ds.Item2, dn => string.Concat(dn.Item1.DataName(), ": ", dn.Item2.DataName()), publishChanges);
                }
                else if (_datas != null && _datas.Count > 0)
                {
                    SaveRightsInternal(handle, _datas, ds => ds, dn => dn.DataName(), publishChanges);
                }
            }
            else
            {
                // A single object is wrapped in a one-item list so that one loop handles both
                // modes.
                SaveRightsInternal(handle, new List<JalrotorData> { Data }, ds => ds, dn => dn.DataName(), publishChanges);
            }
        }

        /// <summary>
        /// Generic over the item type: the selectors extract the data object and a display name.
        /// Each item passes the Active Directory and protection checks, is saved and, if requested,
        /// publishes its change. The current bindings then become the new discard snapshot, and
        /// IsSaving is reset in the finally block.
        /// </summary>
        private void SaveRightsInternal<T>(IProgressHandle handle, IReadOnlyCollection<T> dataItems,
            Func<T, JalrotorData> jalrotorDataSelector, Func<T, string> dataNameSelector, bool publishChanges)
        {
            if (dataItems == null)
            {
                throw new ArgumentNullException(nameof(dataItems));
            }
            // Returns without work while a save is in progress or when there is nothing to save.
            if (IsSaving || dataItems.Count == 0)
            {
                return;
            }

            try
            {
                // Cleared so that ids recorded by an earlier save do not suppress items in this
                // run.
                _alreadySaved.Clear();
                ProgressHandle.Foreach(handle, dataItems,
                    (data, innerHandle) =>
                {
                    JalrotorData jalrotorData = jalrotorDataSelector(data);
                    // Example: in multi-edit, saving item A reports ids [A, B]; when the loop
                    // reaches B it returns at once.
                    if (_alreadySaved.Contains(jalrotorData.Id))
                        return;

                    CheckForActiveDirectoryData(jalrotorData);
                    CheckForPasswordProtection(jalrotorData);
                    Save(jalrotorData, innerHandle);
                    if (publishChanges)
                    {
                        // The event is published on the UI thread, which the aggregator
                        // subscribers expect.
                        RunOnUiThread(() => { PublishDataRightsChanged(SessionId, jalrotorData); });
                    }
                }, new ProgressLoopBehaviour<T>
                {
                    DataProgressInfoSelector = x => string.Format(DataRightViewResource.SaveRightsForItem, dataNameSelector(x)),
                    DataNameSelector = dataNameSelector,
                    DataIdSelector = x => jalrotorDataSelector(x).Id,
                    UpdateParentProgress = true
                });

                // Takes the snapshot from the bindings' DataRight objects, so DiscardExecute
                // afterwards returns to the saved state.
                SetDiscardRights(DataRights.Select(r => r.DataRight).ToList());
            }
            finally
            {
                IsSaving = false;
            }
        }

        /// <summary>
        /// Does nothing in read-only mode. Otherwise it rebuilds the bindings from the snapshot and
        /// flips read-only, so a view that was editable becomes read-only after discarding.
        /// </summary>
        public void DiscardExecute()
        {
            if (IsReadonly)
            {
                return;
            }

            DataRights.Clear();
            foreach (var item in _dataRights)
            {
                DataRights.Add(new DataRightBinding(item));
            }

            ChangeReadonlyExecute();
        }

        /// <summary>
        /// Setting IsRightEnabled here is recomputed by SelectionChanged from
        /// AreRightButtonsEnabled, which also includes the read-only flag; ShowInheritRights is
        /// notified because its getter reads IsReadonly.
        /// </summary>
        public void ChangeReadonlyExecute()
        {
            IsReadonly = !IsReadonly;
            IsRightEnabled = !IsReadonly;
            SelectionChanged();
            OnPropertyChanged(nameof(ShowInheritRights));
        }

        /// <summary>
        /// Writes the same window to each selected right; a null bound is written as null.
        /// </summary>
        public void SetValidDate(DateTime? fromValue, DateTime? toValue)
        {
            if (SelectedDataRights == null || SelectedDataRights.Count == 0)
            {
                return;
            }

            foreach (DataRightBinding dataRight in SelectedDataRights)
            {
                dataRight.ValidFrom = fromValue;
                dataRight.ValidTo = toValue;
            }
        }

        /// <summary>
        /// Server-key legitimates cannot get a validity window; this assumes SelectedDataRights is
        /// not null, which the constructors ensure.
        /// </summary>
        public bool IsSetValidTimeEnabled()
        {
            return !IsReadonly && UserCanLegitimate && SelectedDataRights.Count > 0
                   && !SelectedDataRights.Any(dr => dr.Legitimate is JalrotorServerKey);
        }

        /// <summary>
        /// Enabled when a selected right has either bound set.
        /// </summary>
        public bool IsClearValidTimeEnabled()
        {
            return !IsReadonly && UserCanLegitimate && SelectedDataRights != null
                   && SelectedDataRights.Any(d => d.ValidTo.HasValue || d.ValidFrom.HasValue);
        }

        /// <summary>
        /// A null object or one with an empty id shows the generic Rights text rather than a data
        /// name.
        /// </summary>
        public static string GetDisplayName(JalrotorData data)
        {
            if (data == null || data.Id == Guid.Empty)
            {
                return DataRightViewResource.Rights;
            }

            return data.DataName();
        }

        /// <summary>
        /// The header resource is formatted with the data name and an empty second argument.
        /// </summary>
        public static string GetDisplayHeader(JalrotorData data)
        {
            if (data == null || data.Id == Guid.Empty)
            {
                return DataRightViewResource.Rights;
            }

            return string.Format(DataRightViewResource.DataRightTitle, data.DataName(), string.Empty);
        }

        /// <summary>
        /// A null object falls back to the ImageRelease image.
        /// </summary>
        public static ImageSource GetRightImage(JalrotorData data)
        {
            return ImageResourceHelper.GetImageSource(data == null ? "ImageRelease" : data.GetImageName());
        }

        /// <summary>
        /// Passing MinValue to MaxValue returns temporal rights whatever their validity window; a
        /// null RightHandler gives null instead of a list.
        /// </summary>
        public static List<JalrotorDataRight> GetLegitimateDataRightsWithTemporalRights(SessionId sessionId, Guid dataId)
        {
            var rightHandler = HandlerManager.GetSession(sessionId).RightHandler;
            return rightHandler?.GetLegitimateDataRightsWithTemporalRights(dataId, DateTime.MinValue, DateTime.MaxValue).ToList();
        }

        /// <summary>
        /// Returns 0 when no filter handler exists.
        /// </summary>
        public int CountItems()
        {
            return _filterOperationHandler?.CountItems() ?? 0;
        }

        /// <summary>
        /// Requires the filter constructor, since the handler is used without a null check.
        /// </summary>
        public int CountItemsWithoutRightRight()
        {
            return _filterOperationHandler.CountItemsWithoutRightRight();
        }


        /// <summary>
        /// Hands all bindings plus Inherit and Overwrite to the filter handler. The return value is
        /// true when the user chose to abort, not when saving succeeded.
        /// </summary>
        public bool SaveMultiRights(Func<DataRightOperationArgs.DataRightOperationProceedQuestionParameter, DataRightOperationArgs.DataRightOperationProceedResult> askContinue, IProgressHandle handle)
        {
            var operationCanceled = false; 
            
            _filterOperationHandler.PerformDataRightOperation(new DataRightOperationArgs
            {
                DataRights = DataRights.ToList(),
                Inherit = Inherit,
                Overwrite = Overwrite,
                ContinueFunc = args =>
                {
                    // Example: with 0 sealed and 0 masked items the callback returns
                    // ProceedResultOverrideItems without asking; with 3 sealed items askContinue
                    // decides, and an abort sets the flag.
                    int withSeal = args.NumberOfDataWithSeal;
                    int withPasswordMasking = args.NumberOfDataWithPasswordMasking;
                    if (withSeal > 0 || withPasswordMasking > 0)
                    {
                        var result = askContinue(args);

                        if (result == DataRightOperationArgs.DataRightOperationProceedResult.ProceedResultAbort)
                        {
                            operationCanceled = true;
                        }

                        return result;
                    }
                    else
                    {
                        return DataRightOperationArgs.DataRightOperationProceedResult.ProceedResultOverrideItems;
                    }
                }
            }, handle);

            return operationCanceled;
        }

        /// <summary>
        /// Multi-edit merges the bindings into each object through GenericRightHandler and records
        /// saved ids; single-object save first enforces rules on the bindings and then saves
        /// through the handler.
        /// </summary>
        private void Save(JalrotorData data, IProgressHandle handle)
        {
            var rights = DataRights.ToList();

            //Remove temp dataright
            foreach (var right in rights.Where(d => d.Legitimate is JalrotorServerKey).ToList())
            {
                rights.Remove(right);
            }

            if (IsMultiEdit)
            {
                // Covers objects that an earlier save in the same run already wrote.
                if (_alreadySaved.Contains(data.Id))
                {
                    return;
                }
                GenericRightHandler handler = new GenericRightHandler(SessionId, data, true, false);
                // ShowDataRightKey decides whether right keys are part of the merged changes.
                handler.MultiChangesFromDataRightBindings(rights.ToList(), ShowDataRightKey);
                handler.SaveRights(handle);

                List<Guid> savedDataIds = handler.GetSavedDataIds();
                if (savedDataIds.Count > 0)
                {
                    foreach (var savedDataId in savedDataIds)
                    {
                        _alreadySaved.Add(savedDataId);
                    }
                }
            }
            else
            {
                // At least one right must carry RightRight: two bindings with only read and write
                // each throw the last-object-right exception.
                if (rights.Where(r => (r.DataRight.Rights & Rights.RightRight) == Rights.RightRight).ToList().Count == 0)
                {
                    throw new JalrotorExceptionRight("SaveRights: Last Object Right can not be deleted",
                        JalrotorExceptionCode.DOMAIN_RIGHT_LAST_OBJECT_RIGHT_CAN_NOT_BE_DELETED);
                }

                if (data is JalrotorOrganisationUnitUser)
                {
                    // A user object must keep a read right held by that same user.
                    if (!rights.Any(r => (r.DataRight.Rights & Rights.RightRead) == Rights.RightRead && r.DataRight.LegitimateId == data.Id))
                    {
                        throw new JalrotorExceptionRight(ExceptionResource.UserNeedReadRight, JalrotorExceptionCode.EXCEPTION_USER_NEED_READ_RIGHT);
                    }

                    // A missing own binding gives null, and null == false is false, so no
                    // exception is thrown; only an own binding with IncludeDataRightKey off is
                    // rejected.
                    if (rights.FirstOrDefault(r => r.DataRight.LegitimateId == data.Id)?.IncludeDataRightKey == false)
                    {
                        throw new JalrotorExceptionRight(ExceptionResource.RightCantRemoveMembershipFromOwnUser, JalrotorExceptionCode.RIGHT_CANT_REMOVE_MEMBERSHIP_FROM_OWN_USER);
                    }
                }

                // The save uses the full DataRights list, server-key bindings included, with the
                // current Inherit and Overwrite settings.
                var dataRightBindings = DataRights.ToList();
                var handler = new GenericRightHandler(SessionId, data, Inherit, Overwrite);
                handler.ChangesFromDataRightBindings(dataRightBindings);
                handler.SaveRights(handle);

                // In wizard mode, and only when the RemoveCurrentUserRight option is set, the
                // current unit is taken off the saved object's rights afterwards.
                if (OrganisationUnitWizardMode)
                {
                    if (Session.OptionHandler.GetBoolOption("RemoveCurrentUserRight", false))
                    {
                        Session.RightHandler.RemoveCurrentOrganisationUnitFromRights(data.Id);
                    }
                }
            }
        }

        /// <summary>
        /// UI-bound properties are assigned through RunOnUiThread, while plain fields are set
        /// directly and announced later by LoadRightsFinished. Returns the bindings to show, an
        /// empty list in multi-edit, or null when there is no Data.
        /// </summary>
        public List<DataRightBinding> LoadRights()
        {
            // Overwriting is offered only for single objects that are neither groups nor password
            // containers, and only when the option allows it.
            _userCanOverwriteRights = !IsMultiEdit && !(_data is JalrotorOrganisationUnitGroup || (_data is JalrotorContainer container && container.ContainerType == JalrotorContainerType.ContainerPassword)) &&
                                      Session.OptionHandler.GetBoolOption("UserRightOptionCanOverwriteRights",
                                          false);

            RunOnUiThread(() => OnPropertyChanged(nameof(UserCanOverwriteRights)));

            List<JalrotorDataRight> rights = null;
            // Ids of the current user's keys; null when the session has no user key.
            var userKeyIds = Session.CurrentUserKey?.Keys?.Select(k => k.Id);
            if (IsMultiEdit)
            {
                rights = new List<JalrotorDataRight>();
                foreach (JalrotorData d in _datas)
                {
                    var rightsInfo = Session.RightHandler.GetLegitimateDataRightsWithTemporalRights(d.Id, DateTime.MinValue, DateTime.MaxValue).ToList();
                    rights.AddRange(rightsInfo);
                }

                // Per object, grouped by DataId, one of the user's keys must hold a right with a
                // RightKey; objects with no rights form no group and do not block it. Every object
                // must also be a role or a user.
                _showDataRightKey = userKeyIds != null &&
                          _datas.All(d => d is JalrotorRole || d is JalrotorOrganisationUnitUser) &&
                          rights.GroupBy(g => g.DataId).All(r =>
                              r.Where(dr =>
                                      userKeyIds.Contains(dr.LegitimateId))
                                  .Any(dr => dr.RightKey != null));
                RunOnUiThread(() =>
                {
                    UserCanLegitimate = true;
                    OnPropertyChanged(nameof(UserCanOverwriteRights));
                    ShowInheritRights = false;
                });
                // Multi-edit starts with an empty grid; the rights were loaded only to decide key
                // visibility.
                return new List<DataRightBinding>();
            }

            if (Data != null)
            {
                rights = Session.RightHandler.GetLegitimateDataRightsWithTemporalRights(Data.Id, DateTime.MinValue, DateTime.MaxValue).ToList();
            }

            // Timing starts after the rights query, so it covers option reads, seal lookups and
            // binding creation.
            var sw = new Stopwatch();
            sw.Start();

            RunOnUiThread(() =>
            {
                ShowExpandableDetail =
                    Session.OptionHandler.GetBoolOption("RightViewShowExpandableDetail", false);
            });

            bool canInheritRights =
                Session.OptionHandler.GetBoolOption("UserRightOptionCanInheritRights", false);
            // Inherited rights are hidden for groups and password containers, and otherwise follow
            // the option.
            _showInheritRights = !(_data is JalrotorOrganisationUnitGroup ||
                                  (_data is JalrotorContainer dataContainer && dataContainer.ContainerType == JalrotorContainerType.ContainerPassword)) && canInheritRights;


            // Containers default to inherit without overwrite, groups and other types to neither;
            // users keep their current Inherit and Overwrite values.
            if (_data is JalrotorContainer)
            {
                RunOnUiThread(() =>
                {
                    Inherit = true;
                    Overwrite = false;
                });
            }

            if (_data is JalrotorOrganisationUnitGroup)
            {
                RunOnUiThread(() =>
                {
                    Inherit = false;
                    Overwrite = false;
                });
            }

            // With a null _data every comparison is true, so Inherit and Overwrite are set false.
            if (_data?.GetType() != typeof(JalrotorContainer) &&
                _data?.GetType() != typeof(JalrotorOrganisationUnitUser) &&
                _data?.GetType() != typeof(JalrotorOrganisationUnitGroup))
            {
                RunOnUiThread(() =>
                {
                    Inherit = false;
                    Overwrite = false;
                });
            }

            bool canLegitimate = true;
            // Data with TimeStampUtc equal to DateTime.MinValue skips the RightRight check and may
            // legitimate. A null Data makes the comparison null != MinValue, which is true, and ??
            // false then denies it.
            if (Data?.TimeStampUtc != DateTime.MinValue)
            {
                canLegitimate = Data?.CheckRights(SessionId, Rights.RightRight) ?? false;
            }

            RunOnUiThread(() =>
            {
                UserCanLegitimate = canLegitimate;
            });

            // Seals and the discard snapshot are taken before the deleted-legitimate filter, so
            // the snapshot still holds rights that are hidden from the grid.
            if (rights != null)
            {
                FillSealProperty(rights);
                SetDiscardRights(rights);
            }
            // Single-object key visibility: Data is a role or user and one of the user's keys
            // holds a right with a RightKey.
            bool showDataRightKey = userKeyIds != null &&
                           (_data is JalrotorRole || _data is JalrotorOrganisationUnitUser) &&
                           rights != null &&
                           rights.Any(dr =>
                               userKeyIds.Contains(dr.LegitimateId) &&
                               dr.RightKey != null);

            RunOnUiThread(() =>
            {
                ShowDataRightKey = showDataRightKey;
            });

            if (Session.OptionHandler.GetBoolOption("HideDataRightsWithDeletedLegitimates", false))
            {
                // The all-users right has a Guid.Empty legitimate and is kept even when it has no
                // Legitimate object.
                rights = rights?.Where(r => r.Legitimate != null || r.LegitimateId == Guid.Empty).ToList();
            }

            var result = rights?.Select(right => new DataRightBinding(right)).ToList();
            sw.Stop();
            _loadingTime = sw.ElapsedMilliseconds;
            return result;
        }

        /// <summary>
        /// Runs after LoadRights to apply its result: replaces the list, selects the first binding,
        /// announces fields LoadRights set directly and clears the loading flag.
        /// </summary>
        public void LoadRightsFinished(List<DataRightBinding> rights)
        {
            DataRights.Clear();
            SelectedDataRights.Clear();
            if (rights != null)
            {
                DataRights.AddRange(rights);
            }

            var firstDr = DataRights.FirstOrDefault();
            if (firstDr != null)
            {
                SelectedDataRights.Add(firstDr);
            }

            // RightReadChecked here still holds the previous selection's value, since
            // SelectionChanged, which recomputes IsRightEnabled, runs only below.
            IsRightEnabled = IsMultiEdit ||
                             RightReadChecked == true;

            OnPropertyChanged(nameof(ShowExpandableDetail));
            OnPropertyChanged(nameof(ShowDataRightKey));
            OnPropertyChanged(nameof(ShowInheritRights));
            OnPropertyChanged(nameof(Inherit));
            OnPropertyChanged(nameof(Overwrite));
            OnPropertyChanged(nameof(UserCanLegitimate));
            OnPropertyChanged(nameof(UserCanOverwriteRights));
            OnPropertyChanged(nameof(IsAppendRightVisible));

            SelectionChanged();

            IsLoading = false;
        }

        /// <summary>
        /// Collects id and type for the multi-edit objects, or else for Data; with neither it
        /// returns an empty list without querying.
        /// </summary>
        public List<Tuple<Guid, JalrotorEntityObjectType>> LoadSealedRightsInDatas()
        {
            List<Tuple<Guid, JalrotorEntityObjectType>> lst = new List<Tuple<Guid, JalrotorEntityObjectType>>();

            if (_datas != null && _datas.Count > 0)
            {
                foreach (JalrotorData d in _datas)
                {
                    lst.Add(new Tuple<Guid, JalrotorEntityObjectType>(d.Id, d.DataType()));
                }
            }
            else if (Data == null)
            {
                return lst;
            }
            else
            {
                lst.Add(new Tuple<Guid, JalrotorEntityObjectType>(Data.Id, Data.DataType()));
            }

            return Session.RightHandler.LoadSealedRightsInDatas(lst);
        }

        public void LoadSealedRightsInDatasFinished(List<Tuple<Guid, JalrotorEntityObjectType>> sealedDataInformation)
        {
            // Stores the result of LoadSealedRightsInDatas.
            SealedDataInformation = sealedDataInformation;
        }

        /// <summary>
        /// Adds the all-users visibility right: read for a placeholder user whose id is Guid.Empty.
        /// No duplicate check is made here; IsAllUserVisibilityAllowed reports whether one already
        /// exists.
        /// </summary>
        public void SetAllUserVisibility()
        {
            var newRight = new DataRightBinding(new JalrotorDataRight
            {
                Data = Data,
                Rights = Rights.RightRead,
                Legitimate = new JalrotorOrganisationUnitUser
                {
                    Id = Guid.Empty,
                },
                LegitimateId = Guid.Empty,
            });

            DataRights.Add(newRight);
        }

        public bool IsAllUserVisibilityAllowed()
        {
            if (IsReadonly || !UserCanLegitimate)
            {
                return false;
            }

            // False when such a right is already present, or when editing or legitimating is not
            // allowed.
            return DataRights.FirstOrDefault(i => i.DataRight.LegitimateId == Guid.Empty) == null;
        }

        /// <summary>
        /// Resolves each SealId to its seal object through the session's SealHandler and stores it
        /// on the right.
        /// </summary>
        private void FillSealProperty(IEnumerable<JalrotorDataRight> rights)
        {
            foreach (var r in rights.Where(r => r.SealId != null))
            {
                if (r.SealId != null)
                {
                    r.Seal = Session.SealHandler.GetSeal(r.SealId.Value);
                }
            }
        }

        /// <summary>
        /// Replaces the snapshot with the result of Copy() for each given right.
        /// </summary>
        private void SetDiscardRights(IEnumerable<JalrotorDataRight> rights)
        {
            _dataRights.Clear();
            foreach (var right in rights)
            {
                _dataRights.Add(right.Copy());
            }
        }

        /// <summary>
        /// A null (mixed) value is written as false to each selected binding.
        /// </summary>
        private void RightChanged(Rights right, bool? value)
        {
            foreach (var dataRight in SelectedDataRights)
            {
                dataRight.SetRight(right, value.GetValueOrDefault());
            }

            CheckIfAllRightsChecked();
            OnPropertyChanged(nameof(IsProtectionEnabled));
            OnPropertyChanged(nameof(SecuredData));
            _onRightChanged?.Invoke();
        }

        /// <summary>
        /// True only when all seven rights are true; null counts as not checked and append is not
        /// considered.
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
            {
                _rightAllChecked = true;
            }
            else
            {
                _rightAllChecked = false;
            }

            OnPropertyChanged(nameof(RightAllChecked));
        }

        /// <summary>
        /// With read on, enabling follows AreRightButtonsEnabled. With read off or mixed outside
        /// multi-edit and expand mode, the other rights are cleared through their setters, which
        /// push the change into the bindings.
        /// </summary>
        private void SetRightsOnReadDisabled()
        {
            if (_rightReadChecked == true)
            {
                IsRightEnabled = AreRightButtonsEnabled;
                return;
            }

            if (IsMultiEdit || (IsBatchProcessing && ChangeRightsMode == ChangeRightsMode.ExpandRights))
            {
                return;
            }

            RightWriteChecked = false;
            RightDeleteChecked = false;
            RightExportChecked = false;
            RightMoveChecked = false;
            RightPrintChecked = false;
            RightRightChecked = false;
            RightAppendChecked = false;

            // IsMultiEdit is false at this point, so the buttons end up disabled.
            IsRightEnabled = IsMultiEdit;
        }

        /// <summary>
        /// Fields are written directly to avoid running each setter, then one combined mask is
        /// pushed into each selected binding; append is included only when it is offered.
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
            if (IsAppendRightVisible)
            {
                _rightAppendChecked = RightAllChecked;
            }

            IsRightEnabled = RightAllChecked;
            foreach (DataRightBinding dataRight in SelectedDataRights)
            {
                if (IsAppendRightVisible)
                {
                    dataRight.SetRight(Rights.RightRead | Rights.RightWrite | Rights.RightDelete | Rights.RightRight | Rights.RightExport |
                                       Rights.RightPrint | Rights.RightMove | Rights.RightAppend, RightAllChecked);
                }
                else
                {
                    dataRight.SetRight(Rights.RightRead | Rights.RightWrite | Rights.RightDelete | Rights.RightRight | Rights.RightExport |
                                       Rights.RightPrint | Rights.RightMove, RightAllChecked);
                }
            }
            RefreshRights();
            _onRightChanged?.Invoke();
        }

        /// <summary>
        /// Notifies every checkbox and selection-derived value at once after fields were written
        /// without their setters.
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
            OnPropertyChanged(nameof(RightAppendChecked));
            OnPropertyChanged(nameof(IncludeKey));
            OnPropertyChanged(nameof(OwnerRight));
            OnPropertyChanged(nameof(MultiEditAdd));
            OnPropertyChanged(nameof(IsProtectionEnabled));
            OnPropertyChanged(nameof(SecuredData));
        }

        /// <summary>
        /// ANDs the flag over the selection, which gives true for an empty selection;
        /// SelectionChanged resets it to false in that case.
        /// </summary>
        private void SetIncludeRightKey()
        {
            _includeKey = true;

            foreach (var right in SelectedDataRights)
            {
                _includeKey = _includeKey && right.IncludeDataRightKey;
            }
        }

        private void SetOwnerRight()
        {
            _ownerRight = true;

            foreach (var right in SelectedDataRights)
            {
                _ownerRight = _ownerRight && right.OwnerRight;
            }
        }

        private void SetMultiEditAdd()
        {
            _multiEditAdd = true;

            foreach (var right in SelectedDataRights)
            {
                _multiEditAdd = _multiEditAdd && right.MultiEditAdd;
            }
        }

        /// <summary>
        /// Pushes the current IncludeKey value into each selected binding.
        /// </summary>
        private void IncludeDataRightKeyChanged()
        {
            foreach (var right in SelectedDataRights)
            {
                right.IncludeDataRightKey = IncludeKey;
            }
            _onRightChanged?.Invoke();
        }

        /// <summary>
        /// CanSetOwnerRight is notified because one of its cases depends on the selected binding's
        /// OwnerRight.
        /// </summary>
        private void OwnerRightChanged()
        {
            foreach (var right in SelectedDataRights)
            {
                right.OwnerRight = OwnerRight;
            }
            _onRightChanged?.Invoke();
            OnPropertyChanged(nameof(CanSetOwnerRight));
        }

        /// <summary>
        /// Silently rejects the change when protection is not enabled for Data or for any
        /// multi-edit object; for a single object _datas is empty and Any is false.
        /// </summary>
        private void SecuredDataRightChanged(bool securedData)
        {
            if (Data != null)
            {
                if (!CheckIfIsProtectionEnabled(Data))
                {
                    return;
                }
            }
            if (_datas != null)
            {
                if (_datas.Any(data =>
                {
                    if (!CheckIfIsProtectionEnabled(data))
                    {
                        return true;
                    }

                    return false;
                }))
                {
                    return;
                }
            }

            foreach (var right in SelectedDataRights)
            {
                right.SecuredData = securedData;
            }
            _onRightChanged?.Invoke();
        }

        /// <summary>
        /// Copies MultiEditAdd to the selection; unlike the other change handlers it does not
        /// invoke the callback.
        /// </summary>
        private void MultiEditAddChanged()
        {
            foreach (var right in SelectedDataRights)
            {
                right.MultiEditAdd = MultiEditAdd;
            }
        }

        /// <summary>
        /// Copies the single selected binding's flags into the fields without running the setters.
        /// </summary>
        private void SetUnitRights()
        {
            var right = SelectedDataRights.FirstOrDefault();
            if (right == null)
                return;

            _rightReadChecked = right.IsRightSet(Rights.RightRead);
            _rightWriteChecked = right.IsRightSet(Rights.RightWrite);
            _rightDeleteChecked = right.IsRightSet(Rights.RightDelete);
            _rightRightChecked = right.IsRightSet(Rights.RightRight);
            _rightMoveChecked = right.IsRightSet(Rights.RightMove);
            _rightExportChecked = right.IsRightSet(Rights.RightExport);
            _rightPrintChecked = right.IsRightSet(Rights.RightPrint);
            _rightAppendChecked = right.IsRightSet(Rights.RightAppend);

        }

        /// <summary>
        /// Example: three selected rights, two with write, gives null for write.
        /// </summary>
        private void SetUnitsRights()
        {
            _rightReadChecked = GetCheckState(Rights.RightRead);
            _rightWriteChecked = GetCheckState(Rights.RightWrite);
            _rightDeleteChecked = GetCheckState(Rights.RightDelete);
            _rightRightChecked = GetCheckState(Rights.RightRight);
            _rightMoveChecked = GetCheckState(Rights.RightMove);
            _rightExportChecked = GetCheckState(Rights.RightExport);
            _rightPrintChecked = GetCheckState(Rights.RightPrint);
            _rightAppendChecked = GetCheckState(Rights.RightAppend);
        }

        /// <summary>
        /// Returns true when every selected binding has the right, false when none has it, and null
        /// when they differ; an empty selection gives false.
        /// </summary>
        private bool? GetCheckState(Rights right)
        {
            if (SelectedDataRights.Count == 0)
            {
                return false;
            }

            bool state = true;
            foreach (var selectedDataRight in SelectedDataRights)
            {
                state = state && selectedDataRight.IsRightSet(right);
            }
            if (state)
            {
                return true;
            }

            state = true;
            foreach (var selectedDataRight in SelectedDataRights)
            {
                state = state && !selectedDataRight.IsRightSet(right);
            }
            if (state)
            {
                return false;
            }

            return null;
        }

        private void ClearRights()
        {
            _rightReadChecked = false;
            _rightWriteChecked = false;
            _rightDeleteChecked = false;
            _rightRightChecked = false;
            _rightMoveChecked = false;
            _rightExportChecked = false;
            _rightPrintChecked = false;
            _rightAppendChecked = false;
        }

        /// <summary>
        /// Raises DataChanged with the current Data and its name, or a null name when Data is null.
        /// </summary>
        public void OnDataChanged()
        {
            DataChanged?.Invoke(this, new DataChangedEventArgs
            {
                Data = Data,
                DataName = Data?.DataName()
            });
        }

        #region Viewmodel properties

        public JalrotorData Data
        {
            get => _data;
            set => SetProperty(ref _data, value);
        }
        /// <summary>
        /// Supports AddRange, which LoadRightsFinished uses to insert the loaded bindings in one
        /// call.
        /// </summary>
        public AddRangeObservableCollection<DataRightBinding> DataRights { get; }

        public ObservableCollection<DataRightBinding> SelectedDataRights { get; }

        /// <summary>
        /// First selected binding, or null when nothing is selected.
        /// </summary>
        public DataRightBinding SelectedDataRight => SelectedDataRights.FirstOrDefault();

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        public bool IsSaving
        {
            get => _isSaving;
            set => SetProperty(ref _isSaving, value);
        }

        public long LoadingTime
        {
            get => _loadingTime;
            private set => SetProperty(ref _loadingTime, value);
        }
        public bool UserCanLegitimate
        {
            get => _userCanLegitimate;
            set => SetProperty(ref _userCanLegitimate, value);
        }

        public bool HasChanged
        {
            get => _hasChanged;
            set => SetProperty(ref _hasChanged, value);
        }

        public bool ShowExpandableDetail
        {
            get => _showExpandableDetail;
            set => SetProperty(ref _showExpandableDetail, value);
        }

        /// <summary>
        /// SetAllRights runs on every set, even when the value is unchanged.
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
        /// <summary>
        /// After pushing read, the dependent rights may be cleared by SetRightsOnReadDisabled.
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

        /// <summary>
        /// This and the other right setters push only their own flag and re-evaluate the
        /// all-checked state.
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

        public bool? RightDeleteChecked
        {
            get => _rightDeleteChecked;
            set
            {
                SetProperty(ref _rightDeleteChecked, value);
                RightChanged(Rights.RightDelete, value);
            }
        }

        public bool? RightRightChecked
        {
            get => _rightRightChecked;
            set
            {
                SetProperty(ref _rightRightChecked, value);
                RightChanged(Rights.RightRight, value);
            }
        }

        public bool? RightExportChecked
        {
            get => _rightExportChecked;
            set
            {
                SetProperty(ref _rightExportChecked, value);
                RightChanged(Rights.RightExport, value);
            }
        }

        public bool? RightMoveChecked
        {
            get => _rightMoveChecked;
            set
            {
                SetProperty(ref _rightMoveChecked, value);
                RightChanged(Rights.RightMove, value);
            }
        }

        public bool? RightPrintChecked
        {
            get => _rightPrintChecked;
            set
            {
                SetProperty(ref _rightPrintChecked, value);
                RightChanged(Rights.RightPrint, value);
            }
        }

        public bool? RightAppendChecked
        {
            get => _rightAppendChecked;
            set
            {
                SetProperty(ref _rightAppendChecked, value);
                RightChanged(Rights.RightAppend, value);
            }
        }

        public bool IsRightEnabled
        {
            get => _isRightEnabled;
            set => SetProperty(ref _isRightEnabled, value);
        }
        /// <summary>
        /// Setting the value copies it into each selected binding.
        /// </summary>
        public bool IncludeKey
        {
            get => _includeKey;
            set
            {
                SetProperty(ref _includeKey, value);
                IncludeDataRightKeyChanged();
            }
        }
        public bool OwnerRight
        {
            get => _ownerRight;
            set
            {
                SetProperty(ref _ownerRight, value);
                OwnerRightChanged();
            }
        }
        /// <summary>
        /// True only when the selection is not empty and every selected binding is secured. The
        /// setter notifies even when the change was rejected, so the view re-reads the actual
        /// state.
        /// </summary>
        public bool SecuredData
        {
            get
            {
                if (SelectedDataRights == null ||
                    SelectedDataRights.Count == 0)
                {
                    return false;
                }
                return SelectedDataRights.All(s => s.SecuredData);
            }
            set
            {
                SecuredDataRightChanged(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Evaluated for Data against the current selection.
        /// </summary>
        public bool IsProtectionEnabled => CheckIfIsProtectionEnabled(Data);

        /// <summary>
        /// Protection requires a selection collection and the PasswordMasking license module. It is
        /// denied when any selected right holds RightRight, tested as Rights == Rights |
        /// RightRight: Read|Right ORed with Right is unchanged, so it is denied. It is then allowed
        /// only when not read-only and the data reports it is protectable.
        /// </summary>
        public bool CheckIfIsProtectionEnabled(JalrotorData data)
        {
            if (SelectedDataRights == null || !CurrentSession.HasLicenseModule(Modules.PasswordMasking))
            {
                return false;
            }

            if (SelectedDataRights.Any(selectedRight => selectedRight.DataRight.Rights == (selectedRight.DataRight.Rights | Rights.RightRight)))
            {
                return false;
            }

            if (!IsReadonly && data != null)
            {
                return data.IsProtectable(SessionId);
            }

            return false;
        }

        public bool MultiEditAdd
        {
            get => _multiEditAdd;
            set
            {
                SetProperty(ref _multiEditAdd, value);
                MultiEditAddChanged();
            }
        }

        public bool ShowDataRightKey
        {
            get => _showDataRightKey;
            set => SetProperty(ref _showDataRightKey, value);
        }

        public bool IsAppendRightVisible
        {
            get => _isAppendRightVisible;
            set => SetProperty(ref _isAppendRightVisible, value);
        }

        /// <summary>
        /// Hidden whenever the view is read-only, whatever the stored value.
        /// </summary>
        public bool ShowInheritRights
        {
            get => !IsReadonly && _showInheritRights;
            set => SetProperty(ref _showInheritRights, value);
        }

        public string SearchValue
        {
            get => _searchValue;
            set => SetProperty(ref _searchValue, value);
        }

        public bool Inherit
        {
            get => _inherit;
            set => SetProperty(ref _inherit, value);
        }

        public bool Overwrite
        {
            get => _overwrite;
            set => SetProperty(ref _overwrite, value);
        }

        public bool IsReadonly
        {
            get => _isReadonly;
            set => SetProperty(ref _isReadonly, value);
        }

        /// <summary>
        /// Example: two data objects, or two container pairs, give true; a single one gives false.
        /// </summary>
        public bool IsMultiEdit => _datas?.Count > 1 || _containerAndItemsList?.Count > 1;

        /// <summary>
        /// Lists each Rights enum value with its localized name, looked up by the value's name in
        /// RightHandlerResource; append is omitted when it is not offered.
        /// </summary>
        public IEnumerable<NamedValue<Rights>> AvailableRights
        {
            get
            {
                List<NamedValue<Rights>> rights = new List<NamedValue<Rights>>();
                foreach (Rights item in Enum.GetValues(typeof(Rights)))
                {
                    if (item == Rights.RightAppend && !IsAppendRightVisible)
                    {
                        continue;
                    }
                    rights.Add(new NamedValue<Rights>
                    {
                        Name = LanguageHelper.GetStringResourceByName(item.ToString(), typeof(RightHandlerResource)),
                        Value = item
                    });
                }

                return rights;
            }
        }

        public bool IsAllUserVisibilityRightSelected
        {
            get => _isAllUserVisibilityRightSelected;
            // Notifies AreRightButtonsEnabled, which depends on this flag.
            set
            {
                SetProperty(ref _isAllUserVisibilityRightSelected, value);
                OnPropertyChanged(nameof(AreRightButtonsEnabled));
            }
        }

        public bool IsOneDataRightSelected
        {
            get => _isOneDataRightSelected;
            set => SetProperty(ref _isOneDataRightSelected, value);
        }
        /// <summary>
        /// Editing needs a writable view, legitimating permission, at least one selected right, no
        /// all-users right and no server key among them, and manipulation allowed on every selected
        /// right.
        /// </summary>
        public bool AreRightButtonsEnabled => !IsReadonly &&
                                              UserCanLegitimate &&
                                              !IsAllUserVisibilityRightSelected &&
                                              SelectedDataRights.Count > 0 &&
                                              !SelectedDataRights.Any(dr => dr.Legitimate is JalrotorServerKey) &&                                              
                                              SelectedDataRights.All(r => r.AllowUserManipulation);

        public bool UserCanOverwriteRights => UserCanLegitimate && _userCanOverwriteRights;

        public bool IsHeaderVisible
        {
            get => _isHeaderVisible;
            set => SetProperty(ref _isHeaderVisible, value);
        }

        public bool IncludeRightKeyEnabled
        {
            get => _includeRightKeyEnabled;
            set => SetProperty(ref _includeRightKeyEnabled, value);
        }

        public bool UserRightOptionCanSetOwnerRight
        {
            get => _userRightOptionCanSetOwnerRight;
            set => SetProperty(ref _userRightOptionCanSetOwnerRight, value);
        }

        /// <summary>
        /// Allowed when not read-only and one case holds: the option is on for a selected
        /// non-server-key, non-all-users right and the user may legitimate; or the all-users right
        /// is selected, already has owner right, and the user may legitimate; or exactly one right
        /// is selected, it holds owner right, and its legitimate is the current user.
        /// </summary>
        public bool CanSetOwnerRight => !IsReadonly &&
                                        ((UserRightOptionCanSetOwnerRight &&
                                          SelectedDataRight?.DataRight?.LegitimateId != Guid.Empty &&
                                          !(SelectedDataRight?.DataRight?.Legitimate is JalrotorServerKey) &&
                                          UserCanLegitimate) ||
                                         (SelectedDataRight?.DataRight?.LegitimateId == Guid.Empty &&
                                          SelectedDataRight?.DataRight?.OwnerRight == true && UserCanLegitimate) ||
                                         SelectedDataRights?.Count == 1 &&
                                         SelectedDataRight.OwnerRight &&
                                         SelectedDataRight.DataRight.LegitimateId == CurrentSession.User.Id);

        public bool IsBatchProcessing
        {
            get => _isBatchProcessing;
            set => SetProperty(ref _isBatchProcessing, value);
        }

        public ChangeRightsMode ChangeRightsMode
        {
            get => _changeRightsMode;
            set => SetProperty(ref _changeRightsMode, value);
        }

        /// <summary>
        /// When set, Save may remove the current unit from the saved object's rights.
        /// </summary>
        public bool OrganisationUnitWizardMode { get; set; }

        /// <summary>
        /// Set by LoadSealedRightsInDatasFinished.
        /// </summary>
        public List<Tuple<Guid, JalrotorEntityObjectType>> SealedDataInformation { get; set; }

        #endregion

        #region Subscriptions

        /// <summary>
        /// Replaces Data when the edited user is the object being shown, then refreshes that user
        /// wherever it appears as a legitimate.
        /// </summary>
        private void OnUserChanged(JalrotorOrganisationUnitUser updatedUser)
        {
            if (updatedUser == null)
            {
                return;
            }

            var updatedUserDataId = updatedUser.Id;
            if (updatedUserDataId == Data?.Id)
            {
                UpdateData(updatedUser);
            }
            LegitimateChanged(updatedUser);
        }

        private void OnRoleChanged(JalrotorRole updatedRole)
        {
            if (updatedRole == null)
            {
                return;
            }

            var updatedRoleDataId = updatedRole.Id;
            if (updatedRoleDataId == Data?.Id)
            {
                UpdateData(updatedRole);
            }
            LegitimateChanged(updatedRole);
        }

        /// <summary>
        /// Finds the first binding for this legitimate on a thread-pool task and updates it in a
        /// continuation on the caller's synchronization context. FromCurrentSynchronizationContext
        /// throws InvalidOperationException when the calling thread has none. A faulted search or a
        /// result of -1 leaves the bindings unchanged.
        /// </summary>
        private void LegitimateChanged(JalrotorData legitimate)
        {
            //Update in DataRightBindings
            var findLegi = System.Threading.Tasks.Task.Run(() =>
            {
                for (int i = 0; i < DataRights.Count; i++)
                {
                    if (DataRights[i].DataRight.LegitimateId == legitimate.Id)
                    {
                        return i;
                    }
                }

                return -1;
            });

            findLegi.ContinueWith(t =>
            {
                if (legitimate != null)
                {
                    var updatedRoleDataId = legitimate.Id;
                    if (updatedRoleDataId == Data?.Id)
                    {
                        UpdateData(legitimate);
                    }
                }

                if (t.IsFaulted || t.Result == -1)
                {
                    return;
                }
                // Only the first matching binding gets the new legitimate object.
                DataRights[t.Result].Legitimate = legitimate;
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Ignores null, empty-id and unrelated containers; the container and group handlers below
        /// follow the same rule.
        /// </summary>
        private void OnContainerChanged(JalrotorContainer container)
        {
            if (container == null || container.Id == Guid.Empty ||
                Data?.Id != container.Id)
            {
                return;
            }
            UpdateData(container);
        }

        private void OnContainerItemChanged(JalrotorContainerItem item)
        {
            if (item == null || item.Id == Guid.Empty ||
                Data?.Id != item.Id)
            {
                return;
            }
            UpdateData(item);
        }

        private void OnGroupChanged(JalrotorOrganisationUnitGroup group)
        {
            if (group == null || group.Id == Guid.Empty ||
                Data?.Id != group.Id)
            {
                return;
            }
            UpdateData(group);
        }

        /// <summary>
        /// Assigns Data and raises DataChanged on the UI thread, since Data is bound to the view.
        /// </summary>
        private void UpdateData(JalrotorData data)
        {
            RunOnUiThread(() =>
            {
                Data = data;
                OnDataChanged();
            });
        }

        #endregion

    }
}
