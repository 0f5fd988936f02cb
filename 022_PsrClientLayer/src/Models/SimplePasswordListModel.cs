/*
 * Loads the passwords of one organisation unit and the applications visible to the current user,
 * filters them, and merges both into DisplayData as the rows of one list. LoadPasswords and
 * LoadApplications fetch from the server and wrap the results. LoadPasswordsFinished and
 * LoadApplicationsFinished store those results in _passwords and _applications, and
 * RefreshBindingsList rebuilds DisplayData from the two lists. LoadPasswordsApplicationsInfo has
 * to run before LoadApplicationsFinished, which reads its password-to-application map to drop
 * applications already reachable through a password. Per-user options hold the ignored
 * applications and a saved row order per unit, and session events for added, edited and removed
 * containers and for changed rights update the lists between reloads. A 10-second timer hides the
 * loading-time text again after it is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Timers;
using Microsoft.Win32;
using JalrotorExceptionLib;
using AlleRo;
using WelroDex;
using static WelroDex.OptionListDefaults;
using MtoSerializationLib;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Each instance is tied to the organisation unit id given at construction. The saved-sorting
    /// option name is built from that id, so two instances for the same unit read and write the
    /// same saved order.
    /// </summary>
    public class SimplePasswordListModel : PsrDataListModelBase
    {
        /// <summary>
        /// A new stopwatch is created on each LoadPasswords or LoadApplications call and is read
        /// only in the matching Finished method. The reported time therefore covers the list
        /// request alone, not the count request, the wrapping or the filtering.
        /// </summary>
        private Stopwatch _passwordsWatch;
        private Stopwatch _applicationsWatch;

        // all applications within one container (Login) are the same (independent from their site entry settings)
        // we just need to take one matching application and display it with the login (the passwords application info dictionary stores for each password why (application) it was matched). 
        private Dictionary<Guid, Dictionary<Guid, string>> _passwordsApplicationsInfo;

        // keep the last ignored applications at runtime 
        // to not be dependent on the cache, that sometimes was not refreshed correctly
        private HashSet<Guid> _lastIgnoredApplications;

        // null is passwords which are not assigned to any OU
        // fixed guid is the root OU
        private readonly Guid? _organisationUnitId;

        /// <summary>
        /// these items are unfiltered from the database and should be filters using the button filters
        /// </summary>
        private readonly List<PasswordListItem> _passwords;

        /// <summary>
        /// these items are unfiltered from the database and should be filters using the button filters
        /// </summary>
        private readonly List<ApplicationListItem> _applications;
        /// <summary>
        /// Created disabled. It only starts through StartHideLoadingTimeTimer when ShowLoadingTime
        /// becomes true, and HideLoadingTime stops it again once it fires.
        /// </summary>
        private readonly Timer _hideLoadingTime;

        /// <summary>
        /// Milliseconds taken by the last request. Each load resets it to 0, and
        /// RefreshBindingsList adds the two values into LoadingTime.
        /// </summary>
        private long _passwordsLoadingTime;
        private long _applicationsLoadingTime;

        /// <summary>
        /// Number of all passwords that match Filter, counted with the load count First set to 0.
        /// It is compared with _passwords.Count to set HasMorePasswordsThanDisplayed.
        /// </summary>
        private int _allPasswordsCount;

        /// <summary>
        /// Starts as true in the constructor. Code here changes it only through IsLoading, which
        /// raises the change notification.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// While this is true, reorderings of DisplayData are not saved as the user's password
        /// order.
        /// </summary>
        private bool _searchedByString;

        private string _searchedByStringValue;

        /// <summary>
        /// The constructor changes First and SaveFilter on the very filter object the caller passes
        /// in, so the caller sees those changes too.
        /// </summary>
        private ContainerListFilter _filter;

        /// <summary>
        /// Used for the loading text
        /// </summary>
        private long _loadingTime;

        /// <summary>
        /// The text which should be displayed below the list
        /// </summary>
        private string _loadingText;

        private bool _showLoadingTime;

        private bool _hasMorePasswordsThanDisplayed;

        // used for saving the last sorting and using it at runtime when reopening the password list
        private Dictionary<Guid, int> _lastPasswordOrder = new Dictionary<Guid, int>();

        /// <summary>
        /// Used until LoadPasswordMode runs. The value is copied into each item when the item is
        /// created, so a later mode change does not affect items already built.
        /// </summary>
        private PasswordDisplayContainerMode _passwordDisplayMode = PasswordDisplayContainerMode.DisplayModeIcon;

        /// <summary>
        /// Null filters are rejected. The unit id is stored as given: Guid.Empty marks the
        /// all-passwords list and the current user's id marks the personal list (see
        /// IsAllPasswordsList and IsPersonalList).
        /// </summary>
        public SimplePasswordListModel(ContainerListFilter filter, Guid organisationUnitId)
        {
            Filter = filter ?? throw new ArgumentNullException(nameof(filter));
            _organisationUnitId = organisationUnitId;

            // Because of the ?. operator, no handlers are registered when there is no aggregator.
            // The list then changes only on explicit reloads.
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorContainer>(OnContainerAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorContainer>(OnContainerChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorContainer>(OnContainerRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);

            _isLoading = true;
            _passwords = new List<PasswordListItem>();
            _applications = new List<ApplicationListItem>();
            DisplayData = new AddRangeObservableCollection<SimpleListItemBinding>();
            // Every change to DisplayData, including Clear and the range add in
            // RefreshBindingsList, writes the current password order back to the user's options,
            // unless a string search is active.
            DisplayData.CollectionChanged += DisplayDataCollectionChanged;

            // the filter ui currently does not provide the ability to set the load count - therefore it should always use the default value stored in the option
            Filter.First = Session.OptionHandler.InitialLoadedRecordCount;
            Filter.SaveFilter = false;  // keep the filter settings - do not save the to the DB 

            // AutoReset keeps its default, so the timer would fire every 10 seconds if
            // HideLoadingTime did not stop it.
            _hideLoadingTime = new Timer(10000) { Enabled = false };
            _hideLoadingTime.Elapsed += HideLoadingTime;
        }

        /// <summary>
        /// Reads the per-user JSON option that holds the ignored application ids. A missing option
        /// or a JSON null gives an empty set. The same set instance is cached in
        /// _lastIgnoredApplications and also returned, so a caller that adds to the result also
        /// changes the cached copy.
        /// </summary>
        public HashSet<Guid> LoadIgnoredApplications()
        {
            HashSet<Guid> ignoredApplications = null;
            var cachedOption = Session.OptionHandler.GetOption("LightClientIgnoredApplications", CurrentSession.User, false, true) as JalrotorOptionString;
            if (cachedOption != null)
            {
                ignoredApplications = JsonSerializer.DeserializeObject<HashSet<Guid>>(cachedOption.ValueString);
            }

            // store ignored applications at runtime, because the option does not update in the cache correctly
            return (_lastIgnoredApplications = ignoredApplications ?? new HashSet<Guid>());
        }

        /// <summary>
        /// Saves the currently ignored applications in the database
        /// </summary>
        /// <param name="ignoredApplications">List of applications to be ignored</param>
        public void SaveIgnoredApplications(HashSet<Guid> ignoredApplications)
        {
            // Writes the whole set as one JSON string under the current user's id.
            // _lastIgnoredApplications is not assigned here.
            var ignoredApplicationJson = JsonSerializer.SerializeObject(ignoredApplications);
            // store the to be ignored applications as a user personal option
            Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), "LightClientIgnoredApplications",
                OptionCategorys.OptionCategoryConfig, JalrotorOptionGroup.OptionGroupSystem, ignoredApplicationJson, CurrentSession.User.Id);
        }

        /// <summary>
        /// Takes care of deleting passwords (also if they are sealed)
        /// </summary>
        /// <param name="container">the result of the password list items from the binding object</param>
        public void DeletePassword(JalrotorContainer container)
        {
            var password = container;
            if (password == null) return;
            // Runs before the delete request, so a sealed password throws a JalrotorException and
            // neither the server nor the list is changed.
            ThrowIfSealed(this, password);

            Session?.ContainerHandler.DeleteContainer(container);
            RunOnUiThread(() =>
            {
                // since the collection is sorted by name it would be very complex to remove it without searching for it
                var listItem = DisplayData.FirstOrDefault(x => x.IsPassword && (x.Data as PasswordListItem)?.Password?.Id == password.Id);
                if (listItem != null)
                {
                    DisplayData.Remove(listItem);
                }

                // Published inside the UI callback, after the row has been removed locally.
                CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, password);
            });
        }

        /// <summary>
        /// Throws when a password item's seal keeps the current user from deleting the password;
        /// the password list deletes through the same check.
        /// </summary>
        internal static void ThrowIfSealed(PsrBindableBase model, JalrotorContainer password)
        {
            // A container without items has nothing that could be sealed, so it never throws.
            if (password.Items != null && password.Items.Count > 0)
            {
                var hasSealedPasswordItems = false;
                // Only items for which IsPasswordItem is true are checked. Other items may be
                // sealed without blocking the delete.
                var passwordItems = password.Items.Where(item => item.IsPasswordItem());
                foreach (var containerItem in passwordItems)
                {
                    var containerItemSealId = containerItem.GetSealId(model.SessionId);
                    // Items without a seal id cannot block the delete and are skipped.
                    if (!containerItemSealId.HasValue) continue;
                    var seal = model.Session?.SealHandler.GetSeal((Guid)containerItemSealId);
                    // If no seal is found, sealOpenType is null. Null is not in the list below, so
                    // that item lets the delete go on.
                    var sealOpenType = seal?.GetSealOpenType(model.SessionId, containerItem.Id, CurrentSession.User.Id);

                    // Any of these four open types blocks the delete, and the first matching item
                    // ends the scan. Any other value, including null, lets the item pass.
                    if (new SealOpenType?[] { SealOpenType.SealOpenTypeRequestPermission, SealOpenType.SealOpenTypeViewRequestState, SealOpenType.SealOpenTypeRequestReaction, SealOpenType.SealOpenTypeBreak }.Contains(sealOpenType))
                    {
                        hasSealedPasswordItems = true;
                        break;
                    }
                }

                if (hasSealedPasswordItems)
                {
                    throw new JalrotorException("The Password is sealed and therefore cannot be deleted.", JalrotorExceptionCode.C20047);
                }
            }
        }

        /// <summary>
        /// Loads the saved order for this unit from the option named "LastPasswordOrder_" plus the
        /// unit id. A missing option or a JSON null leaves an empty map. In that case every
        /// password gets rank int.MaxValue in LoadPasswordsFinished, and the stable sort keeps the
        /// name order from LoadPasswords.
        /// </summary>
        public void LoadLastSorting()
        {
            var optionName = "LastPasswordOrder_" + _organisationUnitId;
            var cachedOption = Session.OptionHandler.GetOption(optionName, CurrentSession.User, true, true) as JalrotorOptionString;
            if (cachedOption == null)
            {
                _lastPasswordOrder = new Dictionary<Guid, int>();
            }
            else
            {
                var sortingOptions = JsonSerializer.DeserializeObject<Dictionary<Guid, int>>(cachedOption.ValueString);
                if (sortingOptions == null)
                {
                    _lastPasswordOrder = new Dictionary<Guid, int>();
                    return;
                }

                _lastPasswordOrder = sortingOptions;
            }
        }

        /// <summary>
        /// Reads the display mode from an option list. The selected item text must match a
        /// PasswordDisplayContainerMode member name, or Enum.Parse throws. Without the option the
        /// mode becomes DisplayModeText, not the field's initial DisplayModeIcon. Only items
        /// created after this call use the new mode.
        /// </summary>
        public void LoadPasswordMode(string optionName)
        {
            var cachedOption = Session.OptionHandler.GetOption(optionName, CurrentSession.User, false, false) as MtoOptionList;
            if (cachedOption != null)
            {
                var selectedItem = cachedOption.ValueSelectedItem;
                var displayMode = (PasswordDisplayContainerMode)Enum.Parse(typeof(PasswordDisplayContainerMode), selectedItem);

                _passwordDisplayMode = displayMode;
            }
            else
            {
                _passwordDisplayMode = PasswordDisplayContainerMode.DisplayModeText;
            }
        }

        /// <summary>
        /// Clears the items in _passwords and _applications
        /// </summary>
        public void ClearTempLists()
        {
            _applications.Clear();
            _passwords.Clear();
        }

        /// <summary>
        /// Builds a one-off, unsaved filter with a single active data-binding condition: a
        /// ParentBinding on the password object dataId. Returns null when there is no session.
        /// </summary>
        public List<JalrotorApplication> GetApplicationsForContainer(Guid dataId)
        {
            var filter = new ListFilter
            {
                SaveFilter = false,
                FilterGroups = new List<ListFilterGroup>
                {
                    new ListFilterGroupDataBinding
                    {
                        BindingFilters = new List<ListFilterObjectDataBinding>
                        {
                            new ListFilterObjectDataBinding
                            {
                                FilterActive = true,
                                BindingsType = ListFilterObjectBindingType.ParentBinding,
                                ObjektType = JalrotorEntityObjectType.EntityObjectTypePassword,
                                ObjectId = dataId
                            },
                        }
                    }
                }
            };

            return Session?.ApplicationHandler.GetApplicationList(filter).ToList();
        }

        public void LoadPasswordsApplicationsInfo()
        {
            // Called with null. The inner map's keys are used as application ids in
            // LoadApplicationsFinished, and its values as application names in
            // GetApplicationNamesForPassword.
            _passwordsApplicationsInfo = Session?.ContainerHandler.GetPasswordApplicationInfo(null);
        }

        public List<PasswordListItem> LoadPasswords()
        {
            _passwordsLoadingTime = 0;

            // Update the selected OU
            var ouFilterGroup = Filter.FilterGroups.FirstOrDefault(g => g is ListFilterGroupOrganisationUnit) as ListFilterGroupOrganisationUnit;
            // A missing OU group is created and added to the filter once; a group found without
            // a filter gets one and stays where it is.
            if (ouFilterGroup == null)
            {
                ouFilterGroup = new ListFilterGroupOrganisationUnit
                {
                    OrganisationUnitFilter = new ListFilterObjectOrganisationUnit()
                };
                Filter.FilterGroups.Add(ouFilterGroup);
            }
            if (ouFilterGroup.OrganisationUnitFilter == null)
            {
                ouFilterGroup.OrganisationUnitFilter = new ListFilterObjectOrganisationUnit();
            }

            // Set on every load, so the shared Filter always targets this model's unit, whatever
            // unit the caller's filter named before.
            ouFilterGroup.OrganisationUnitFilter.SelectedOrganisationUnitId = _organisationUnitId;
            // Respect current option state for this inner filter so subordinates are applied only when selected in filter options
            ouFilterGroup.OrganisationUnitFilter.IncludeSubOrganisationUnit = IncludeSubordinates;
            // For the all-passwords list the unit condition is switched off, rather than matching
            // on Guid.Empty.
            ouFilterGroup.OrganisationUnitFilter.FilterActive = !IsAllPasswordsList;

            // Load Passwords
            _passwordsWatch = new Stopwatch();
            _passwordsWatch.Start();
            // Sorted by display name on the client. LoadPasswordsFinished may then reorder the
            // result by the saved order.
            var passwords = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerPassword, Filter)
                ?.OrderBy(p => p.DataName()).ToList();
            _passwordsWatch.Stop();

            // The count has to ignore the load limit, so First is set to 0 for the count request
            // and restored right after it.
            var filterStart = Filter.First;
            Filter.First = 0;
            _allPasswordsCount = Session.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerPassword, Filter);
            Filter.First = filterStart;

            // A null result gives an empty list. _allPasswordsCount is already set at this point,
            // so HasMorePasswordsThanDisplayed can still become true.
            if (passwords == null) return new List<PasswordListItem>();
            foreach (var password in passwords)
            {
                // remove items in tempaltes without any rights
                RemoveItemsWithoutRights(password);
            }

            // CreatePasswordListItem returns null only for null containers.
            return passwords.Select(CreatePasswordListItem).ToList();
        }

        /// <summary>
        /// Replaces the stored passwords with a new batch. Example: with the saved order {B:0, A:1}
        /// and the loaded list [A, B, C] sorted by name, the result is [B, A, C]. C has no saved
        /// rank, gets int.MaxValue, and the stable OrderBy keeps unranked items in name order.
        /// </summary>
        public void LoadPasswordsFinished(List<PasswordListItem> passwords, Action callback = null)
        {
            _passwords.Clear();

            if (_lastPasswordOrder != null)
            {
                passwords = new List<PasswordListItem>(passwords.OrderBy(pwd =>
                    _lastPasswordOrder.ContainsKey(pwd.Password.Id)
                        ? _lastPasswordOrder[pwd.Password.Id]
                        : int.MaxValue));
            }

            if (passwords != null)
            {
                _passwords.AddRange(passwords);
            }

            // Example: 250 matching passwords with a load count of 100 leave 100 items here and
            // set the flag to true.
            HasMorePasswordsThanDisplayed = _allPasswordsCount > _passwords.Count;
            if (_passwordsWatch != null)
            {
                _passwordsLoadingTime = _passwordsWatch.ElapsedMilliseconds;
            }

            // The callback runs after both the list and the timing have been updated.
            callback?.Invoke();
        }

        public List<ApplicationListItem> LoadApplications()
        {
            _applicationsLoadingTime = 0;
            _applicationsWatch = new Stopwatch();
            _applicationsWatch.Start();
            // Only the ListFilterGroupContent of Filter is forwarded. The unit settings, load
            // count and SaveFilter value of Filter do not restrict the application request.
            var requestFilter = new ListFilter { SaveFilter = false, FilterGroups = new List<ListFilterGroup>() };
            var contentGroup = Filter.FilterGroups?.FirstOrDefault(g => g is ListFilterGroupContent) as ListFilterGroupContent;
            if (contentGroup != null)
            {
                requestFilter.FilterGroups.Add(contentGroup);
            }
            var applications = Session.ApplicationHandler.GetApplicationList(requestFilter)
                ?.OrderBy(a => a.DataName()).ToList();
            // Stopped before the ignored-applications option is read, so that lookup is not
            // counted in the loading time.
            _applicationsWatch.Stop();

            // Refreshes _lastIgnoredApplications so that LoadApplicationsFinished filters against
            // the current option value.
            LoadIgnoredApplications();

            if (applications == null) return new List<ApplicationListItem>();
            return applications.Select(CreateApplicationListItem).ToList();
        }

        /// <summary>
        /// Filters the loaded applications in this order before storing them: RDP entries with
        /// neither a server nor an IP address are dropped, then SSH entries without a server, then
        /// applications that any password was matched through, and finally the ignored
        /// applications.
        /// </summary>
        public void LoadApplicationsFinished(List<ApplicationListItem> applications, Action callback = null)
        {
            _applications.Clear();
            if (applications != null)
            {
                // build applications linked to passwords
                var ignorableApplicationIds = new List<Guid>();
                // Collects every application id listed for any password. Such applications are
                // shown together with their password row, so they are not listed on their own.
                foreach (var passwordsApplicationsInfoItem in _passwordsApplicationsInfo)
                {
                    ignorableApplicationIds.AddRange(passwordsApplicationsInfoItem.Value.Keys.ToList());
                }

                // remove rdp applications without server and without ip
                var rdpApplications = applications.Where((a) =>
                {
                    var application = a.Application;
                    return application?.ApplicationType == JalrotorApplicationType.MtoApplicationRdp;
                });
                var rdpAppIdsWithoutServerAndIp = new List<Guid>();
                foreach (var rdpApplication in rdpApplications)
                {
                    var rdpSettings = rdpApplication.Application.GetSettings<MtoRdpSettings>();
                    // Whitespace-only values count as empty. An RDP entry is kept as long as
                    // either value is set.
                    if (string.IsNullOrWhiteSpace(rdpSettings.Server) && string.IsNullOrWhiteSpace(rdpSettings.IpAddress))
                    {
                        rdpAppIdsWithoutServerAndIp.Add(rdpApplication.Application.Id);
                    }
                }

                if (rdpAppIdsWithoutServerAndIp.Count > 0)
                {
                    applications = applications.Where((a) => !rdpAppIdsWithoutServerAndIp.Contains(a.Application.Id)).ToList();
                }

                var sshApplications = applications.Where((a) =>
                {
                    var application = a.Application;
                    return application?.ApplicationType == JalrotorApplicationType.MtoApplicationSsh;
                });
                var sshAppIdsWithoutServer = new List<Guid>();
                foreach (var sshApplication in sshApplications)
                {
                    var sshSettings = sshApplication.Application.GetSettings<MtoSshSettings>();
                    // SSH entries are checked only for a server. There is no IP-address fallback
                    // as there is for RDP.
                    if (string.IsNullOrWhiteSpace(sshSettings.Server))
                    {
                        sshAppIdsWithoutServer.Add(sshApplication.Application.Id);
                    }
                }

                if (sshAppIdsWithoutServer.Count > 0)
                {
                    applications = applications.Where((a) => !sshAppIdsWithoutServer.Contains(a.Application.Id)).ToList();
                }

                // remove duplicates
                ignorableApplicationIds = ignorableApplicationIds.Distinct().ToList();
                // remove them
                applications = applications.Where(a => !ignorableApplicationIds.Contains(a.Application.Id)).ToList();

                // remove the last ignored applications
                if (_lastIgnoredApplications != null && _lastIgnoredApplications.Count > 0)
                {
                    applications = applications.Where(a => !_lastIgnoredApplications.Contains(a.Application.Id)).ToList();
                }

                // Only the filtered list is stored. With a null input, _applications stays empty.
                _applications.AddRange(applications);
            }

            if (_applicationsWatch != null)
            {
                _applicationsLoadingTime = _applicationsWatch.ElapsedMilliseconds;
            }

            callback?.Invoke();
        }


        /// <summary>
        /// Reloads the list of passwords and applications to be displayed
        /// </summary>
        public void RefreshBindingsList(bool showLoadingText = true)
        {
            // The new content is built first, then copied into DisplayData: passwords first, then
            // SAML applications shown as password rows, then all other applications.
            var newData = new AddRangeObservableCollection<SimpleListItemBinding>();
            newData.AddRange(_passwords.Select(p => new SimpleListItemBinding(p)));

            var samlApplications = _applications.Where(a => a.Application.ApplicationType == JalrotorApplicationType.MtoApplicationSaml);
            var otherApplications = _applications.Where(a => a.Application.ApplicationType != JalrotorApplicationType.MtoApplicationSaml);
            // Each SAML application becomes a password item whose URL may be built from the web
            // client URL; see CreateFakeContainerFromSamlApplication.
            newData.AddRange(samlApplications.Select(a => new SimpleListItemBinding(CreateFakeContainerFromSamlApplication(a, MaintenanceHelper.GetWebClientUrl(SessionId)))));
            newData.AddRange(otherApplications.Select(a => new SimpleListItemBinding(a)));

            // Clear raises CollectionChanged, so DisplayDataCollectionChanged runs on an empty
            // collection. It assigns no ranks then, and the saved map keeps its earlier entries.
            DisplayData.Clear();
            if (newData.Count > 0)
            {
                DisplayData.AddRange(newData);
            }

            if (showLoadingText)
            {
                // The shown time is the sum of both request times. Example: 120 ms for passwords
                // plus 30 ms for applications gives 150.
                LoadingTime = _passwordsLoadingTime + _applicationsLoadingTime;
                RefreshLoadingText();
            }
        }

        /// <summary>
        /// Adds an app to the ignored apps and then removes the app from the _applications list
        /// </summary>
        /// <param name="ignoreApplicationId">ID of Application which will be ignored</param>
        public void AddIgnoredApplication(Guid ignoreApplicationId)
        {
            // The returned set is the same instance as _lastIgnoredApplications, so the runtime
            // copy already contains the new id before the option is saved.
            var ignoredApplications = LoadIgnoredApplications();
            ignoredApplications.Add(ignoreApplicationId);

            SaveIgnoredApplications(ignoredApplications);

            // Removes only this application's rows; no reload takes place.
            this.RemoveApplicationById(ignoreApplicationId);
        }

        /// <summary>
        /// Deletes the last saved sorting from database
        /// </summary>
        public void DeleteLastSortingOption()
        {
            // Uses the same option name as LoadLastSorting and DisplayDataCollectionChanged. The
            // in-memory map is reset too, but the next change to DisplayData ranks the displayed
            // passwords again and writes a new order.
            var optionName = "LastPasswordOrder_" + _organisationUnitId;
            Session.OptionHandler.DeleteOption(optionName, CurrentSession.User.Id);

            _lastPasswordOrder = new Dictionary<Guid, int>();
        }

        /// <summary>
        /// Deletes ignored Applications Option in Database
        /// </summary>
        public void DeleteIgnoredApplicationsOption()
        {
            // Only the stored option is deleted. _lastIgnoredApplications keeps its ids until the
            // next LoadIgnoredApplications call.
            Session.OptionHandler.DeleteOption("LightClientIgnoredApplications", CurrentSession.User.Id);
        }

        public void HideLoadingTime(object sender, ElapsedEventArgs args)
        {
            // The timer fires on a thread-pool thread, so the stop and the property change are
            // handed to RunOnUiThread.
            RunOnUiThread(() =>
            {
                _hideLoadingTime.Stop();
                ShowLoadingTime = false;
            });
        }

        public JalrotorContainer GetForm(Guid formId)
        {
            var newContainerForForm = Session.ContainerHandler.GetContainer(formId);
            // Returns null both when the id is unknown and when it names a container that is not a
            // form.
            return newContainerForForm?.ContainerType == JalrotorContainerType.ContainerFormular ? newContainerForForm : null;
        }

        public ContainerBinding InitializePasswordFromBaseContainer(Guid baseContainerId)
        {
            return Session.PasswordHandler.InitializeNewPassword(baseContainerId, true);
        }

        public void ResetOuInheritanceOptionCache()
        {
            Session.OptionHandler.ClearCache("OrganisationUnitInheritance", CurrentSession.User.Id);
        }

        /// <summary>
        /// Checks if passed container can be edited
        /// </summary>
        /// <param name="id">id of container</param>
        /// <returns>if user can edit a container</returns>
        public bool CanEditPassword(Guid id)
        {
            var passwordRightObject = Session.RightHandler.GetLegitimateDataRightCheckRoles(id, CurrentSession.User.Id, Rights.RightWrite);
            // A null result, or a result without the write flag, counts as not editable.
            return passwordRightObject?.Rights.HasFlag(Rights.RightWrite) == true;
        }

        public bool HasAppendRightForCurrentOrganisationUnit()
        {
            // Returns false without asking the server when no unit is set or when this is the
            // all-passwords list.
            if (_organisationUnitId == null || IsAllPasswordsList) return false;
            var ou = Session.RightHandler.GetLegitimateDataRightCheckRoles(_organisationUnitId.Value, CurrentSession.User.Id, Rights.RightAppend);
            return ou?.Rights.HasFlag(Rights.RightAppend) == true;
        }

        public void ConnectPasswordWithApplication(Guid passwordId, Guid applicationId)
        {
            // Only writes the binding. _applications, _passwordsApplicationsInfo and DisplayData
            // are not refreshed here.
            Session.DataBindingHandler.AddDataBinding(applicationId, JalrotorEntityObjectType.EntityObjectTypeApplication, passwordId, JalrotorEntityObjectType.EntityObjectTypePassword);
        }

        /// <summary>
        /// For web applications with a non-blank fill-script URL, that URL and its regex flag are
        /// passed. For every other case only the display name is sent, with a null URL and isRegex
        /// set to false.
        /// </summary>
        public List<JalrotorContainer> GetPossiblePasswordsForApplication(JalrotorApplication application)
        {
            if (application == null)
            {
                return new List<JalrotorContainer>();
            }

            string url = null;
            var isRegex = false;

            if (application.ApplicationType == JalrotorApplicationType.MtoApplicationWeb)
            {
                var script = application.GetSettings<PsrSsoLib.BrowserExtensions.FillScript>();
                if (!string.IsNullOrWhiteSpace(script.Url))
                {
                    url = script.Url;
                    isRegex = script.IsUrlRegex;
                }
            }

            return Session.ContainerHandler.GetPossiblePasswordsForInfo(application.DataName(), url, isRegex);
        }

        public Guid? GetParentId(Guid passwordId)
        {
            var dataBindings = Session.DataBindingHandler.GetDataBindingByData(passwordId);
            // Takes the first binding whose parent is a group or a user. Returns null when there
            // is no such binding or when the lookup itself returns null.
            var folderBinding = dataBindings?.FirstOrDefault(b =>
                b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup || b.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser);
            return folderBinding?.ParentDataId;
        }

        private async void OnContainerAdded(JalrotorContainer newPassword)
        {
            // Non-password containers are ignored. After the map is reloaded, every application
            // now bound to the new password is dropped from _applications, because it is shown
            // through the password. DisplayData itself is not rebuilt here.
            if (newPassword == null || newPassword.ContainerType != JalrotorContainerType.ContainerPassword) return;

            RemoveItemsWithoutRights(newPassword);
            await ExecuteFuncAsync(LoadPasswordsApplicationsInfo);

            var appBindings = Session.DataBindingHandler.GetDataBindingByParent(newPassword.Id, JalrotorEntityObjectType.EntityObjectTypeApplication);
            if (appBindings.Count > 0)
            {
                foreach (var applicationBinding in appBindings)
                {
                    _applications.RemoveAll(a => a.Application?.Id == applicationBinding?.DataId);
                }
            }
        }

        private async void OnContainerChanged(JalrotorContainer changedPassword)
        {
            // Non-password containers are ignored. After the map reload, only the image bindings
            // of this password's rows are forced to reload; the rest of the row content stays as
            // it is.
            if (changedPassword == null || changedPassword.ContainerType != JalrotorContainerType.ContainerPassword) return;
            RemoveItemsWithoutRights(changedPassword);
            await ExecuteFuncAsync(LoadPasswordsApplicationsInfo);

            var changedPasswordBindings = DisplayData.Where(d => d.Password?.Password?.Id == changedPassword.Id);
            foreach (var binding in changedPasswordBindings)
            {
                binding.Password?.ImageBinding?.ForceReloadImages();
            }
        }

        private void OnContainerRemoved(JalrotorContainer removedContainer)
        {
            // Removes the password rows right away. For the personal list it also reloads the map
            // and the applications, because applications matched only through the removed password
            // pass the filter in LoadApplicationsFinished again. The rebuild does not show the
            // loading text.
            if (removedContainer == null || removedContainer.ContainerType != JalrotorContainerType.ContainerPassword) return;

            this.RemoveContainerById(removedContainer.Id);
            if (IsPersonalList)
            {
                ExecuteFuncAsync(LoadPasswordsApplicationsInfo, () =>
                {
                    LoadApplicationsFinished(LoadApplications());
                    RunOnUiThread(() => RefreshBindingsList(false));
                });
            }
        }

        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            // Only rights changes on passwords with a non-empty id are handled. The container is
            // fetched again off the UI thread. The continuation runs on the synchronization
            // context current at this call, and TaskScheduler.FromCurrentSynchronizationContext
            // throws if there is none. Outcomes: a row exists and null comes back, so the row is
            // removed; a row exists and a container comes back, so it is handled as an edit; there
            // is no row and a container comes back, so it is handled as an add.
            if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypePassword || rightBindingObject.DataId == Guid.Empty) return;

            Task.Run(() => Session?.ContainerHandler.GetContainer(rightBindingObject.DataId)).ContinueWith(task =>
            {
                if (DisplayData.Any(p => p.IsPassword && (p.Data as PasswordListItem)?.Password?.Id == rightBindingObject.DataId))
                {
                    if (task.Result == null)
                    {
                        this.RemoveContainerById(rightBindingObject.DataId);
                    }
                    else
                    {
                        OnContainerChanged(task.Result);
                    }
                }
                else if (task.Result != null)
                {
                    OnContainerAdded(task.Result);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }


        #region Binding Properties

        // for key bindings with dependency on IsLoading
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }


        /// <summary>
        /// List of passwords and applications which will be the source for the item control on the SimpleWindowView
        /// </summary>
        public AddRangeObservableCollection<SimpleListItemBinding> DisplayData { get; }

        /// <summary>
        /// Checks if user has the right to add passwords
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool CanAddPasswords => Session.OptionHandler.GetBoolOption("UserRightOptionCanAddPassword", true, true);

        /// <summary>
        /// Checks if user has the right to add private passwords
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool CanAddPrivatePasswords => Session.OptionHandler.GetBoolOption("UserRightOptionCanUsePrivateData", true, true);

        /// <summary>
        /// Checks if user has the right to add passwords to individual organisational unit
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool CanAddIndividualPasswords => Session.OptionHandler.GetBoolOption("UserRightOptionCanAddIndividualLightClientPasswords", true, true);

        public bool SearchedByString
        {
            get => _searchedByString;
            set => SetProperty(ref _searchedByString, value);
        }

        public string SearchedByStringValue
        {
            get => _searchedByStringValue;
            set => SetProperty(ref _searchedByStringValue, value);
        }

        /// <summary>
        /// Assigning a new Filter after construction skips the First and SaveFilter settings that
        /// the constructor applies.
        /// </summary>
        public ContainerListFilter Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public long LoadingTime
        {
            get => _loadingTime;
            set
            {
                _loadingTime = value;
                OnPropertyChanged(nameof(LoadingTime));
            }
        }

        /// <summary>
        /// Checks if selected OU is PersonalPasswordRoot
        /// </summary>
        public bool IsPersonalList => _organisationUnitId == CurrentSession.User.Id;

        /// <summary>
        /// Checks if selected OU is the diplayed OU for All Passwords
        /// </summary>
        public bool IsAllPasswordsList => _organisationUnitId == Guid.Empty;

        /// <summary>
        /// Text displayed below data list
        /// </summary>
        public string LoadingText
        {
            get => _loadingText;
            set
            {
                // Each new text also shows the label and, through ShowLoadingTime, restarts the
                // 10-second hide timer.
                SetProperty(ref _loadingText, value);
                ShowLoadingTime = true;
            }
        }

        /// <summary>
        /// Displays or Hides the LoadingTime Label
        /// </summary>
        public bool ShowLoadingTime
        {
            get => _showLoadingTime;
            set
            {
                SetProperty(ref _showLoadingTime, value);
                // Setting the value to false leaves the timer alone. Only HideLoadingTime stops
                // it.
                if (value)
                {
                    StartHideLoadingTimeTimer();
                }
            }
        }

        /// <summary>
        /// Checks if there are some more passwords in the database than the currently display _passwords list
        /// </summary>
        public bool HasMorePasswordsThanDisplayed
        {
            get => _hasMorePasswordsThanDisplayed;
            set => SetProperty(ref _hasMorePasswordsThanDisplayed, value);
        }

        /// <summary>
        /// Whether to include data from subordinates in the lists
        /// </summary>
        public bool IncludeSubordinates
        {
            // The option is read on every access, so the next LoadPasswords picks up a changed
            // setting without a new model.
            get => Session.OptionHandler.GetBoolOption("LightClientIncludeSubordinates", false, false);
        }
        #endregion
        protected override void DisposeModel()
        {
            // Detaches HideLoadingTime, so a later Elapsed event no longer calls it.
            _hideLoadingTime.Elapsed -= HideLoadingTime;
        }

        private void DisplayDataCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            // While a string search is active the displayed order is a search result, so it is not
            // saved as the user's order.
            if (DisplayData == null || SearchedByString) return;

            // Ranks only password rows, counting from 0 in display order and skipping application
            // rows. Example: rows [pwd A, app X, pwd B] give A:0 and B:1. Ids that are no longer
            // displayed keep their old ranks in the map.
            var sortOrder = 0;
            foreach (var item in DisplayData)
            {
                if (item.Data is PasswordListItem pwd)
                {
                    _lastPasswordOrder[pwd.Password.Id] = sortOrder++;
                }
            }

            // Nothing is written while the map is empty, for example when no password has been
            // shown for this unit yet.
            if (_lastPasswordOrder == null || _lastPasswordOrder.Count < 1) return;

            // save sorting in database
            var json = JsonSerializer.SerializeObject(_lastPasswordOrder);
            var optionName = "LastPasswordOrder_" + _organisationUnitId;
            // Written on every collection change, including single removals, under the per-unit
            // option name that LoadLastSorting reads.
            Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), optionName,
                OptionCategorys.OptionCategoryConfig, JalrotorOptionGroup.OptionGroupSystem, json, Session.CurrentUserId);
        }

        /// <summary>
        /// This remove the item which are in the passwords, but which the user doesn't have the rights to 
        /// </summary>
        /// <param name="password">the passwords from the container handlers</param>
        private static void RemoveItemsWithoutRights(JalrotorContainer password)
        {
            // Removes items with an empty id and a null name, which is how items without rights
            // are recognised here. The list is copied first so that items can be removed while
            // looping.
            if (password.Items == null) return;
            foreach (var item in password.Items.ToList())
            {
                if (item != null && item.Id == Guid.Empty && item.Name == null)
                {
                    password.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Removes the password from the list of passwords (matching to the container id)
        /// </summary>
        /// <param name="containerId">the id of the container (container = password)</param>
        private void RemoveContainerById(Guid containerId)
        {
            // remove container from available passwords (lists not updated)
            _passwords.RemoveAll((p) => p.Password.Id == containerId);

            // The matching rows are collected before the UI callback and removed from last to
            // first. _passwords has already been changed on the calling thread.
            var listItems = DisplayData.Where((p) => p.IsPassword && (p.Data as PasswordListItem)?.Password?.Id == containerId).ToList();
            RunOnUiThread(() =>
            {
                for (var i = listItems.Count - 1; i >= 0; i--)
                {
                    DisplayData.Remove(listItems[i]);
                }
            });
        }

        /// <summary>
        /// Removes the application from the list of applications (matching the applications id)
        /// </summary>
        /// <param name="applicationId">id of the application</param>
        private void RemoveApplicationById(Guid applicationId)
        {
            // remove application from from available applications (lists not updated)
            _applications.RemoveAll((a) => a.Application.Id == applicationId);

            // Same pattern as RemoveContainerById: the rows are found here and removed inside the
            // UI callback.
            var listItems = DisplayData.Where((p) => p.Application != null && p.Application?.Application?.Id == applicationId).ToList();
            RunOnUiThread(() =>
            {
                for (var i = listItems.Count - 1; i >= 0; i--)
                {
                    DisplayData.Remove(listItems[i]);
                }
            });
        }

        private PasswordListItem CreatePasswordListItem(JalrotorContainer container)
        {
            if (container == null) return null;

            // Passes GetApplicationNamesForPassword so the item can look up its matched
            // application names from _passwordsApplicationsInfo.
            return new PasswordListItem(container, SessionId, true, GetApplicationNamesForPassword) { DisplayMode = _passwordDisplayMode };
        }

        private ApplicationListItem CreateApplicationListItem(JalrotorApplication application)
        {
            if (application == null) return null;
            return new ApplicationListItem(application);
        }

        private void RefreshLoadingText()
        {
            // Picks a resource text by singular and plural counts for each kind. Example: 1
            // password and 3 applications selects SinglePasswordAndApplicationsLoadingTime with 4
            // as the total. Zero of both selects NoDataLoadingTime with only the time.
            var passwordCount = _passwords.Count;
            var applicationCount = _applications.Count;
            var overallContainerCount = passwordCount + applicationCount;

            if (overallContainerCount == 0)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.NoDataLoadingTime, LoadingTime);
            }
            else if (passwordCount > 1 && applicationCount > 1)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.PasswordsAndApplicationsLoadingTime, overallContainerCount, _passwords.Count, _applications.Count, LoadingTime);
            }
            else if (passwordCount > 1 && applicationCount == 0)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.PasswordsLoadingTime, _passwords.Count, LoadingTime);
            }
            else if (passwordCount == 1 && applicationCount == 0)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.SinglePasswordLoadingTime, LoadingTime);
            }
            else if (passwordCount > 1 && applicationCount == 1)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.PasswordsAndSingleApplicationLoadingTime, overallContainerCount, _passwords.Count, LoadingTime);
            }
            else if (passwordCount == 1 && applicationCount == 1)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.SinglePasswordAndSingleApplicationLoadingTime, LoadingTime);
            }
            else if (passwordCount == 1 && applicationCount > 1)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.SinglePasswordAndApplicationsLoadingTime, overallContainerCount, applicationCount, LoadingTime);
            }
            else if (passwordCount == 0 && applicationCount > 1)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.ApplicationsLoadingTime, applicationCount, LoadingTime);
            }
            else if (passwordCount == 0 && applicationCount == 1)
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.SingleApplicationLoadingTime, LoadingTime);
            }
            else
            {
                LoadingText = string.Format(SimpleModeWindowViewResource.LoadingTimeFallback, overallContainerCount, LoadingTime);
            }
        }

        private void StartHideLoadingTimeTimer()
        {
            // Stopping and then starting restarts the 10-second interval from now, so each new
            // text stays visible for the full time.
            _hideLoadingTime.Stop();
            _hideLoadingTime.Start();
        }

        private List<string> GetApplicationNamesForPassword(Guid passwordId)
        {
            // A missing id gives the default pair, whose Value is null, and that yields an empty
            // list. The names returned are the values of the inner map.
            var appNameInfo = _passwordsApplicationsInfo.FirstOrDefault(i => i.Key == passwordId).Value;
            return appNameInfo?.Select(t => t.Value).ToList() ?? new List<string>();
        }

        private PasswordListItem CreateFakeContainerFromSamlApplication(ApplicationListItem application, string webClientUrl)
        {
            // Builds a password item from a SAML application. Its Id is the application id, and it
            // has a Name item and a Website item. The resolved URL is also written back into the
            // application's SAML settings as DestinationPage, so later calls find a non-blank page
            // and reuse it.
            if (application == null || application.Application?.ApplicationType != JalrotorApplicationType.MtoApplicationSaml) return null;

            var samlAppUrl = GetSamlApplicationUrl(application.Application, webClientUrl);
            var samlSettings = application.Application.GetSettings<MtoSamlSettings>();
            samlSettings.DestinationPage = samlAppUrl;
            application.Application.SetSettings(samlSettings);

            return new PasswordListItem(new JalrotorContainer
            {
                Id = application.Application.Id,
                Items = new List<JalrotorContainerItem>
                {
                    new JalrotorContainerItem
                    {
                        Name = "Name",
                        ContainerItemType = JalrotorContainerItemType.ContainerItemText,
                        Value = application.Application.DataName()
                    },
                    new JalrotorContainerItem
                    {
                        Name = "Website",
                        ContainerItemType = JalrotorContainerItemType.ContainerItemUrl,
                        Value = samlAppUrl
                    }
                },
                Info = new JalrotorContainerInfo
                {
                    BaseContainerName = ApplicationsListViewResource.JalrotorApplicationSaml
                }
            }, SessionId, true)
            {
                DisplayMode = _passwordDisplayMode,
                IsFakePasswordFromSamlApplication = true,
                PasswordsFakeApplication = application.Application
            };
        }

        private string GetSamlApplicationUrl(JalrotorApplication application, string webClientUrl)
        {
            if (application.ApplicationType != JalrotorApplicationType.MtoApplicationSaml)
            {
                throw new Exception("Only SAML applications can have a SAML application URL");
            }

            var destinationPage = application.GetSettings<MtoSamlSettings>().DestinationPage;
            if (string.IsNullOrWhiteSpace(destinationPage) && !string.IsNullOrWhiteSpace(webClientUrl))
            {
                destinationPage = $"{(!webClientUrl.StartsWith("http") ? "https://" + webClientUrl : webClientUrl)}/idp/signin?spId={application.Id}";
            }

            return destinationPage;
        }
    }
}
