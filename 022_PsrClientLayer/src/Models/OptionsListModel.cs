/*
 * Builds and edits the option list for one settings context: global defaults when no data object
 * is given, otherwise a container, user, group, role or Active Directory profile. The constructor
 * fixes the option groups and the context type. Initialize then works out write rights in the
 * background. LoadOptions fetches the options, filters them and wraps each in an OptionsBinding
 * whose inheritance source and change history are resolved. Save, the reset methods and
 * ReloadOption send edits back through the session's OptionHandler. Both async methods finish on
 * the synchronization context current at call time, so the UI-bound properties change on that
 * thread.
 */
using AlleRo;
using JalrotorStringLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrClientLib;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using static WelroDex.OptionListDefaults;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Option names are matched as plain strings throughout, so a renamed server option silently
    /// stops matching the filter arrays below.
    /// </summary>
    public class OptionsListModel : Base.PsrModelBase
    {
        /// <summary>
        /// Active Directory profile list, fetched at most once per model by the first LoadOptions
        /// pass that reaches it and then reused; it is never cleared.
        /// </summary>
        private List<JalrotorActiveDirectoryProfile> _adList;
        private JalrotorData _data;
        private OptionsBinding _selectedOption;
        private bool _userCanWrite;
        private bool _isLoading;
        private long _loadingTime;
        private bool _userCanModifyInheritance;

        /// <summary>
        /// Chains with null data, which already yields GlobalOptions and the default option groups,
        /// with both display flags off.
        /// </summary>
        public OptionsListModel() : this(null, null, false, false)
        {
            OptionDataType = OptionDataType.GlobalOptions;
        }

        public OptionsListModel(JalrotorData data, List<JalrotorOptionGroup> optionGroups, bool showGlobalOptions, bool showInheritedFrom)
        {
            _data = data;
            ShowGlobalOptions = showGlobalOptions;
            ShowInheritedFrom = showInheritedFrom;
            // A null optionGroups means the system group plus the four security groups; Initialize
            // may later trim this list in place.
            if (optionGroups == null)
            {
                OptionGroups = new List<JalrotorOptionGroup>
                {
                    JalrotorOptionGroup.OptionGroupSystem,
                    JalrotorOptionGroup.OptionGroupSecurity1,
                    JalrotorOptionGroup.OptionGroupSecurity2,
                    JalrotorOptionGroup.OptionGroupSecurity3,
                    JalrotorOptionGroup.OptionGroupSecurity4
                };
            }
            else
            {
                // The caller's list is stored as given, so the RemoveAll in Initialize also
                // changes the list the caller passed in.
                OptionGroups = optionGroups;
            }
            Options = new AddRangeObservableCollection<OptionsBinding>();
            
            System.Version currPsrVersion = PsrClientLib.VersionHelper.AssemblyFileVersion;
            
            if (currPsrVersion == null || currPsrVersion.Equals(new System.Version("0.0.0.0")))
            {
                // fallback von fehlgeschlagener Versionserkennung
                currPsrVersion = new System.Version("8.6.0.15891");
            }

            // Reading the property forces the release version table to be fetched or taken from
            // the global cache now, which needs Session to be usable during construction.
            _ = ReleaseVersions;
            OptionChangesFromVersion = new System.Version("0.0.0.0");
            OptionChangesToVersion   = new System.Version("9.0.0.0");

            // The context type follows the runtime entity type of data; any type not listed
            // throws, so a new entity type needs a branch here first.
            if (data == null)
            {
                OptionDataType = OptionDataType.GlobalOptions;
            }
            else if (data.DataType() == JalrotorEntityObjectType.EntityObjectTypePassword)
            {
                OptionDataType = OptionDataType.Container;
            }
            else if (data.DataType() == JalrotorEntityObjectType.EntityObjectTypeUser)
            {
                OptionDataType = OptionDataType.OrganisationUnitUser;
            }
            else if (data.DataType() == JalrotorEntityObjectType.EntityObjectTypeGroup)
            {
                OptionDataType = OptionDataType.OrganisationUnitGroup;
            }
            else if (data.DataType() == JalrotorEntityObjectType.EntityObjectTypeRole)
            {
                OptionDataType = OptionDataType.Role;
            }
            else if (data.DataType() == JalrotorEntityObjectType.EntityObjectTypeActiveDirectoryProfile)
            {
                OptionDataType = OptionDataType.ActiveDirectoryProfile;
            }
            else
            {
                throw new NotImplementedException("ctor OptionsListModel - OptionDataType unknown");
            }
        }

        public AddRangeObservableCollection<OptionsBinding> Options { get; }

        public JalrotorData Data
        {
            get
            {
                return _data;
            }
            private set
            {
                SetProperty(ref _data, value, "Data");
            }
        }

        public OptionsBinding SelectedOption
        {
            get
            {
                return _selectedOption;
            }
            set
            {
                SetProperty(ref _selectedOption, value, "SelectedOption");
            }
        }

        public List<JalrotorOptionGroup> OptionGroups { get; }

        public bool UserCanWrite
        {
            get
            {
                return _userCanWrite;
            }
            private set
            {
                SetProperty(ref _userCanWrite, value, "UserCanWrite");
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            private set
            {
                SetProperty(ref _isLoading, value, "IsLoading");
            }
        }

        public long LoadingTime
        {
            get
            {
                return _loadingTime;
            }
            private set
            {
                SetProperty(ref _loadingTime, value, "LoadingTime");
            }
        }

        public bool UserCanModifyInheritance
        {
            get
            {
                return _userCanModifyInheritance;
            }
            private set
            {
                SetProperty(ref _userCanModifyInheritance, value, "UserCanModifyInheritance");
            }
        }

        public bool ShowGlobalOptions { get; }

        public bool ShowInheritedFrom { get; }

        public OptionDataType OptionDataType{ get; }

        /// <summary>
        /// Optional whitelist: when non-null, LoadOptions keeps only options whose names are in it;
        /// null keeps everything.
        /// </summary>
        public List<string> OptionNames { get;  set; }

        public Version OptionChangesFromVersion { get; set; }

        public Version OptionChangesToVersion { get; set; }

        public IDictionary<Version, string> ReleaseVersions
        {
            // Served through the shared SingletonGlobalData store under the ReleaseVersions key,
            // with the InfoHandler call passed as the loader, so all models use the same store
            // entry.
            get { return SingletonGlobalData.Instance.Get(LazyLoadedObject.ReleaseVersions, () => this.Session.InfoHandler.GetReleaseVersions()); }
        }

        public IList<QuaveVia.PsrService.OptionChange> OptionChanges
        {
            // Same shared-store pattern as ReleaseVersions; GetOptionChanges filters this list on
            // every call.
            get { return SingletonGlobalData.Instance.Get(LazyLoadedObject.OptionChanges, () => this.Session.InfoHandler.GetOptionChanges()); }
        }

        /// <summary>
        /// Hidden unless offline mode is actually switched on (not disabled by maintenance and
        /// OfflineModeEnabled is true).
        /// </summary>
        private static readonly string[] OfflineModeOptionNames = new string[]
        {
            "OfflineModeSyncTimespan",
            "OfflineModeSyncAfterSave",
            "OfflineModeDatabaseDirectory",
            "OfflineModeSyncAfterLogon"
        };

        /// <summary>
        /// Hidden only when maintenance reports offline mode as disabled, so these stay editable
        /// while offline mode is merely off.
        /// </summary>
        private static readonly string[] OfflineModeRightsNames = new string[]
        {
            "OfflineModeEnabled",
            "OfflineModeLockTimeout"
        };

        /// <summary>
        /// Hidden unless the mobile database is enabled and the user may synchronize mobile
        /// devices.
        /// </summary>
        private static readonly string[] MobileSyncOptionNames = new string[]
        {
            "MobileDatabaseExpirationDays",
            "MobileDatabaseLoginTrys"
        };

        /// <summary>
        /// Hidden whenever the mobile database is not enabled in maintenance.
        /// </summary>
        private static readonly string[] MobileSyncRightNames = new string[]
        {
            "UserRightOptionCanSynchronizeMobileDevice",
            "UserRightOptionCloudDropbox",
            "UserRightOptionCloudGoogleDrive",
            "UserRightOptionCloudICloud",
            "UserRightOptionCloudITunes",
            "UserRightOptionCloudOneDrive",
            "UserRightOptionMobileAirPass"
        };

        /// <summary>
        /// Removed from every non-global context, because LoadOptions drops them whenever Data is
        /// set.
        /// </summary>
        private static readonly string[] OnlyGlobalOptionsNames = new string[]
        {
            "DeactivateInactiveUsersAfterXMonths",
            "SessionInactivityClearMode"
        };

        /// <summary>
        /// Always skipped by LoadOptions, whatever the context or whitelist.
        /// </summary>
        private static readonly string[] TemporaryHiddenOptionNames = new string[]
        {
            "UserRightOptionMobileAirPass",
            "MultiFactorAuthTokenTimeoutToleranceInMinutes"
        };

        /// <summary>
        /// Swaps the context object only; OptionDataType stays as the constructor set it, and
        /// Options stays as it is until LoadOptions runs again.
        /// </summary>
        public void ChangeData(JalrotorData data)
        {
            Data = data;
        }

        public void ClearCache() 
        {
            Session?.OptionHandler?.ClearCache();
        }

        /// <summary>
        /// Returns false when there is no session or option handler, instead of throwing.
        /// </summary>
        public bool GetBoolOption(string name)
        {
            return Session?.OptionHandler != null && Session.OptionHandler.GetBoolOption(name);
        }

        /// <summary>
        /// Must be called on a thread with a current synchronization context, because
        /// TaskScheduler.FromCurrentSynchronizationContext throws otherwise.
        /// </summary>
        public Task Initialize()
        {
            IsLoading = true;
            return Task.Run(() =>
            {
                // Reads the current user's security-group right. If it is missing or not a list
                // option, OptionGroups is left untouched.
                MtoOptionList securityOption = Session.OptionHandler.GetOption("UserRightOptionGroupSecurity", CurrentSession.User) as MtoOptionList;
                if (securityOption != null)
                {
                    if (Enum.TryParse(securityOption.ValueSelectedItem, out UserRightOptionGroupSecurity securityOptionGroup))
                    {
                        // Keeps groups whose enum value is at or below the user's level, and
                        // always keeps Security4. Groups that are not security groups are compared
                        // the same way, so the enum order decides what survives.
                        OptionGroups.RemoveAll(g => g != JalrotorOptionGroup.OptionGroupSecurity4 && (int)g > (int)securityOptionGroup);
                    }
                }
                // With a data object, write access is the RightRight check on that object; the
                // group check picks between two identical calls, so the result is the same either
                // way.
                if (Data != null)
                {
                    if (!IsUserRightGroup())
                    {
                        return Data.CheckRights(SessionId, QuaveVia.PsrService.Rights.RightRight);
                    }
                    return Data.CheckRights(SessionId, QuaveVia.PsrService.Rights.RightRight);
                }
                // Without data (global defaults), write access comes from the
                // CanEditDefaultOptions right; the cast assumes that option is boolean-typed.
                JalrotorOption editDefaultsOption = Session.OptionHandler.GetOption("UserRightOptionCanEditDefaultOptions", CurrentSession.User);
                return editDefaultsOption != null && ((MtoOptionBoolean)editDefaultsOption).ValueBoolean;
            }).ContinueWith(t =>
            {
                IsLoading = false;
                // GetResult rethrows any exception from the background step inside this
                // continuation. IsLoading has already been reset above, so a fault leaves
                // UserCanWrite at its old value.
                UserCanWrite = t.GetAwaiter().GetResult();
                // Inheritance can only be changed for a saved object: Data must exist, have a
                // non-empty Id, and the user must have write access.
                UserCanModifyInheritance = Data != null && Data.Id != System.Guid.Empty && UserCanWrite;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Does not wait for Initialize. If it is called while IsLoading is still true, whichever
        /// continuation runs last decides the final IsLoading.
        /// </summary>
        public void LoadOptions(Action finished)
        {
            if (!IsLoading)
            {
                IsLoading = true;
            }
            
            // The stopwatch covers the background fetch plus the continuation up to just before
            // finished runs, and the result goes to LoadingTime in milliseconds.
            Stopwatch watch = new Stopwatch();
            watch.Start();
            Task.Run(() =>
            {
                List<OptionsBinding> newOptions = new List<OptionsBinding>();
                
                List<JalrotorOption> options = Session.OptionHandler.GetOptions(OptionGroups, Data);
                                
                // A null result from the handler leaves Options empty after the continuation, the
                // same as a fault.
                if (options == null)
                {
                    return null;
                }

                if (Data != null)
                {
                    options.RemoveAll(o => OnlyGlobalOptionsNames.Contains(o.Name));
                }

                bool offlineModeDisabled = Session.MaintenanceHandler.IsOfflineModeDisabled();
                // Offline options need maintenance to allow offline mode and the user option to be
                // on. Mobile sync options need both the mobile database and the sync right.
                bool offlineModeEnabled = !offlineModeDisabled && Session.OptionHandler.GetBoolOption("OfflineModeEnabled");
                bool mobileDatabaseEnabled = Session.MaintenanceHandler.IsMobileDatabaseEnabled();
                bool mobileSyncEnabled = mobileDatabaseEnabled && Session.OptionHandler.GetBoolOption("UserRightOptionCanSynchronizeMobileDevice");
                // Each filter skips the option on its first match. The whitelist is checked before
                // the feature gates, so a whitelisted name can still be hidden.
                foreach (JalrotorOption option in options)
                {
                    if (TemporaryHiddenOptionNames.Contains(option.Name)) { continue; }
                    if (OptionNames != null && !OptionNames.Contains(option.Name)) { continue; }
                    if (offlineModeDisabled && OfflineModeRightsNames.Contains(option.Name)) { continue; }
                    if (!offlineModeEnabled && OfflineModeOptionNames.Contains(option.Name)) { continue; }
                    if (!mobileDatabaseEnabled && MobileSyncRightNames.Contains(option.Name)) { continue; }
                    if (!mobileSyncEnabled && MobileSyncOptionNames.Contains(option.Name)) { continue; }
                    // The credential check refresh time is shown only in the global and container
                    // contexts.
                    if (option.Name == WelroDex.OptionDefaults.CredentialCheckRefreshTime && OptionDataType != OptionDataType.GlobalOptions && OptionDataType != OptionDataType.Container) { continue; }
                    
                    // Loaded inside the loop, so no profile list is requested when every option is
                    // filtered out.
                    if (_adList == null)
                    {
                        _adList = Session?.ActiveDirectoryHandler.GetActiveDirectoryProfileList(new ListFilter());
                    }

                    if (option.Name == "FirstFactorAuthenticationRequirement")
                    {
                        // Get the MasterKeyMode from the parent ActiveDirectoryProfile.
                        if (Data is JalrotorOrganisationUnitUser userData)
                        {
                            if (userData.ActiveDirectoryProfileId == null || userData.ActiveDirectoryProfileId == System.Guid.Empty) { continue; }
                            // For a user, the option is shown only if the user's AD profile is
                            // found in the cached list with MasterKeyModus set. For example, a
                            // profile that is present but has MasterKeyModus false, or that is
                            // absent, skips the option.
                            if (!(_adList?.FirstOrDefault(ad => ad.Id == userData.ActiveDirectoryProfileId)?.MasterKeyModus ?? false)) { continue; }
                        }
                        else if (Data is JalrotorActiveDirectoryProfile adData && !adData.MasterKeyModus) { continue; }
                    }
                    
                    OptionsBinding binding = CreateOptionsBinding(option);
                    newOptions.Add(binding);
                }
                return newOptions;
            }).ContinueWith(t =>
            {                
                // Faults are logged and then treated as an empty result; reading t.Result on a
                // faulted task would rethrow, which is why IsFaulted is checked first.
                if (t.Exception != null)
                {
                    PsrTrace.ReportMessage(null, "Exception on LoadOptions", t.Exception);
                }
                // The list is cleared even on failure, so stale bindings from an earlier load
                // never stay visible.
                Options.Clear();
                if (!t.IsFaulted && t.Result != null)
                {
                    Options.AddRange(t.Result);
                }
                watch.Stop();
                LoadingTime = watch.ElapsedMilliseconds;
                IsLoading = false;

                // Runs after IsLoading is false and Options is filled, so the callback sees the
                // final state.
                finished?.Invoke();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public void Save()
        {
            if (Options == null)
            {
                return;
            }
            
            // Only bindings flagged as changed are written, and each flag is reset after its
            // update call. If an update throws, the remaining options are left unsaved and keep
            // their flags.
            foreach (OptionsBinding o in Options.Where(op => op.OptionChanged))
            {
                // A null id (global context) sends the update to the global defaults instead of to
                // an object.
                Guid? dataId = Data?.Id;
                if (o.OptionType == typeof(MtoOptionGlobalEncrypted))
                {
                    // Encrypted global options send their string turned into bytes by
                    // JalrotorStringFunc.GetBytes. A null string sends null.
                    this.Session.OptionHandler.UpdateOption(o.OptionType, o.Name, o.Category, o.Group, o.EncryptedValue != null ? JalrotorStringFunc.GetBytes(o.EncryptedValue) : null, dataId);
                    o.OptionChanged = false;
                }
                else
                {
                    if (o.Option.Name == "BrowserDefault")
                    {
                        var browserDefaultOption = o.Option as MtoOptionList;
                        if (browserDefaultOption != null)
                        {
                            // The list holds the localized default-browser label; before saving,
                            // it is turned back into the SystemDefault enum name.
                            if (browserDefaultOption.ValueSelectedItem == OptionResources.DefaultWebBrowser)
                            {
                                browserDefaultOption.ValueSelectedItem = BrowserDefaultItem.BrowserDefaultItemSystemDefault.ToString();
                            }
                        }
                    }

                    this.Session.OptionHandler.UpdateOption(o.OptionType, o.Name, o.Category, o.Group, o.Value, dataId);
                    o.OptionChanged = false;
                }
            }
        }

        /// <summary>
        /// Returns null when a reset is not allowed, so callers must tell null apart from an empty
        /// list.
        /// </summary>
        public List<string> ResetOptions()
        {
            if (!CanResetOptions())
            {
                return null;
            }

            // Names are collected before deleting, because afterwards the server no longer knows
            // which options were set directly on this object. Options itself is not reloaded here.
            List<string> optionNames = Options.Where(o => o.DataId == Data.Id).Select(o => o.Name).ToList();
            // Deletes this object's own values for all current option groups at once, so inherited
            // or global values apply again.
            Session.OptionHandler.DeleteDataOptions(OptionGroups, Data.Id);
            return optionNames;
        }

        public bool ResetOption()
        {
            if (!CanResetOption())
            {
                return false;
            }
            // CanResetOption has ensured that the selected option's DataId equals Data.Id, so only
            // this object's own value is removed.
            Session.OptionHandler.DeleteOption(SelectedOption.Name, SelectedOption.DataId);
            return true;
        }

        public bool CanResetOption()
        {
            // A reset is possible only for an option stored on this object itself, not for an
            // inherited one.
            return Data != null && UserCanWrite && SelectedOption?.DataId == Data.Id;
        }

        public bool CanResetOptions()
        {
            return Data != null && UserCanWrite && Options.Any(o => o?.DataId == Data.Id);
        }

        private OptionsBinding CreateOptionsBinding(JalrotorOption option)
        {
            OptionsBinding binding = new OptionsBinding(option);
            // No inheritance label for the global context, an unsaved object, or an option stored
            // on this object.
            if (Data == null || Data.Id == System.Guid.Empty || option.DataId == Data.Id)
            {
                binding.InheritedFrom = string.Empty;
            }
            else if(option.DataId == null || option.DataId == System.Guid.Empty)
            {
                binding.InheritedFrom = OptionViewResource.Global;
            }
            else
            {
                // Owner lookup order: cached organisation unit, then role, then Active Directory
                // profile, the last one only for AD-backed users.
                JalrotorOrganisationUnit unit = Session.OrganisationUnitHandler.GetCachedOrganisationUnit(option.DataId.Value);
                binding.InheritedFrom = unit?.DataName();
                if (binding.InheritedFrom == null)
                {
                    JalrotorRole role = Session.RoleHandler.GetRole(option.DataId.Value);
                    if (role != null)
                    {
                        binding.InheritedFrom = role.RoleName;
                        binding.InheritedFromImage = ImageResourceHelper.GetImageSource("ImageRole");
                    }
                    else if (Data is JalrotorOrganisationUnitUser user && user.IsActiveDirectoryObject())
                    {
                        // Requests the profile list again instead of reusing _adList. The AD image
                        // is set even when no profile matches, and the name then stays null.
                        JalrotorActiveDirectoryProfile adProfile =  Session.ActiveDirectoryHandler.GetActiveDirectoryProfileList(new ListFilter())
                                                                                                          ?.FirstOrDefault(ad => ad.Id == option.DataId.Value);
                        if (adProfile != null)
                        {
                            binding.InheritedFrom = adProfile.Name;
                        }
                        binding.InheritedFromImage = ImageResourceHelper.GetImageSource("ImageActiveDirectoryProfile");
                    }
                }
                else if(unit != null)
                {
                    // Exact type comparison, so a subclass of either unit type gets no image.
                    if (unit.GetType() == typeof(JalrotorOrganisationUnitUser))
                    {
                        binding.InheritedFromImage = ImageResourceHelper.GetImageSource("ImageOrganisationUnitUser");
                    }
                    else if (unit.GetType() == typeof(JalrotorOrganisationUnitGroup))
                    {
                        binding.InheritedFromImage = ImageResourceHelper.GetImageSource("ImageOrganisationUnitGroup");
                    }
                }
            }

            binding.OptionChanges = GetOptionChanges(binding.Option.Name);

            return binding;
        }

        private bool IsUserRightGroup()
        {
            return OptionGroups != null && OptionGroups.Any(i => i == JalrotorOptionGroup.OptionGroupUserRights);
        }

        public IList<QuaveVia.PsrService.OptionChange> GetOptionChanges(string optionname)
        {
            return GetOptionChanges(optionname, OptionChangesFromVersion, OptionChangesToVersion);
        }

        /// <summary>
        /// Keeps only "added" operations for the named option whose release version lies in the
        /// inclusive window; a null bound leaves that side open.
        /// </summary>
        public IList<QuaveVia.PsrService.OptionChange> GetOptionChanges(string optionname, Version fromVersion, Version toVersion)
        {
            return OptionChanges.Where(x => x.Option == optionname 
                    && x.Operation is QuaveVia.PsrService.OptionOperationAdded 
                    && (fromVersion == null || x.NextReleaseVersion >= fromVersion)
                    && (toVersion == null || x.NextReleaseVersion <= toVersion))
                .ToList();
        }

        /// <summary>
        /// Call after changing OptionChangesFromVersion or OptionChangesToVersion; existing
        /// bindings do not pick up the new window on their own.
        /// </summary>
        public void UpdateOptionChanges()
        {
            foreach (OptionsBinding o in Options)
            {
                o.OptionChanges = GetOptionChanges(o.Name);
            }
        }

        /// <summary>
        /// Returns a fresh binding without putting it into Options, so the caller must replace the
        /// old entry itself.
        /// </summary>
        public OptionsBinding ReloadOption(string selectedOptionName)
        {
            JalrotorOption option = Session.OptionHandler.GetOption(selectedOptionName, Data, false);
            return CreateOptionsBinding(option);
        }

        /// <summary>
        /// Requires Data to be set; checks whether this object's id is among the current user's
        /// keys.
        /// </summary>
        public bool IsUserRoleMember()
        {
            return Session.CurrentUserKey.Keys.Any(k => k.Id == Data.Id);
        }

        public List<JalrotorContainer> GetFormulars()
        {
            // Returns null when there is no session; every formular container is requested with an
            // empty filter.
            return Session?.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter());
        }
    }
}
