/*
 * Reads and writes named options through the connection's option operations and keeps fetched
 * options in a locked dictionary keyed by option name plus entity id. Single-option deletes and
 * updates evict the matching key before calling the server, DeleteDataOptions empties the whole
 * cache, and reads and updates of collection options skip the cache. The typed properties wrap
 * GetOption and UpdateOption for the current user, and each maps a missing or mistyped option to a
 * fixed default. Objects are stored as JSON through UpdateOptionObject and read back through
 * GetObjectOption. The properties and the clipboard timer reach GetOption through _optionHandler,
 * which InitializeHandlerLinks must set first.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using WelroDex;
using static WelroDex.OptionListDefaults;
using MtoSerializationLib;
using PrisaRio;
using TelneNia.BindingObjects;
using PelreTec.Structure;
using AlleLio.Language;
using BridaTix.Helpers;
using DalvoFen;
using Clipboard = System.Windows.Clipboard;

namespace TelneNia.Handler
{
	internal class OptionHandler(OmSessionId sessionId, OmConnection connection) : HandlerBase(sessionId, connection)
	{
		/// <summary>
		/// Cache of fetched options, keyed by name followed by the entity id (for example
		/// "LastModule" plus the user's id). The dictionary is also the lock object for every cache
		/// access, because GetOption may be called from several threads.
		/// </summary>
		private readonly Dictionary<string, OmOption> _options = [];

		/// <summary>
		/// Pixel sizes returned by ReadingAreaProfileImageSize for the small, medium and large list
		/// choices.
		/// </summary>
		public const double DefaultReadingAreaProfileImageSizeSmall = 32;
		public const double DefaultReadingAreaProfileImageSizeMedium = 48;
		public const double DefaultReadingAreaProfileImageSizeLarge = 64;

		/// <summary>
		/// Empties the whole cache, so the next read of every option goes back to the server.
		/// </summary>
		public void ClearCache()
		{
			lock (_options)
			{
				_options.Clear();
			}
			DebugHelper.AddDebugEntry("Optionen-Cache gelöscht");
		}

		/// <summary>
		/// Builds the key the same way GetOption does, so it only matches when dataId formats like
		/// the cached entity's Id. When dataId is null, interpolation adds nothing and the key is
		/// the bare name, which is what GetOption uses when it has no entity.
		/// </summary>
		public void ClearCache(string name, Guid? dataId)
		{
			var queryName = $"{name}{dataId}";
			lock (_options)
			{
				if (_options.ContainsKey(queryName))
				{
					var option = _options[queryName].Name;
					_options.Remove(queryName);
					DebugHelper.AddDebugEntry($"{option} aus dem Cache entfernt.");
				}
			}
		}

		/// <summary>
		/// The cached entry is evicted before the server delete so a later GetOption cannot return
		/// the removed value from the cache.
		/// </summary>
		public void DeleteCollectionOption(string name, string collection, Guid? dataId)
		{
			ClearCache(name, dataId);
			Connection.OptionOperations.DeleteCollectionOption(name, collection, dataId);
		}

		/// <summary>
		/// Clears the entire cache instead of single keys, because the names of the options in the
		/// deleted groups are not known here.
		/// </summary>
		public void DeleteDataOptions(List<OmOptionGroup> groups, Guid dataId)
		{
			ClearCache();
			Connection.OptionOperations.DeleteDataOptions(groups, dataId);
		}

		public void DeleteOption(string name, Guid? dataId)
		{
			ClearCache(name, dataId);
			Connection.OptionOperations.DeleteOption(name, dataId);
		}

		/// <summary>
		/// Returns false both when the option is missing and when it is stored as something other
		/// than a boolean.
		/// </summary>
		public bool GetBoolOption(string name)
		{
			var option = GetOption(name, Connection.User) as OmOptionBoolean;

			if (option != null)
				return option.ValueBoolean; 

			return false;
		}

		/// <summary>
		/// Goes straight to the server on every call; collection options are never cached.
		/// </summary>
		public OmOptionString GetCollectionOption(string name, string collection)
		{
			return Connection.OptionOperations.GetCollectionOption(name, collection);
		}

		/// <summary>
		/// Returns default(T) when the option or its text is missing; otherwise the stored text is
		/// parsed as JSON into T.
		/// </summary>
		public T GetCollectionOption<T>(string name, string collection)
		{
			var option = Connection.OptionOperations.GetCollectionOption(name, collection);
			if (option?.ValueString == null)
				return default;
			return JsonSerializer.DeserializeObject<T>(option.ValueString);
		}

		public List<string> GetCollectionOptionList(string collection)
		{
			return Connection.OptionOperations.GetCollectionOptionList(collection);
		}

		/// <summary>
		/// Goes through GetOption, so it uses the cache and falls back to the current user when
		/// data is null.
		/// </summary>
		public T GetObjectOption<T>(string name, OmDataEntity data)
		{
			var option = GetOption(name, data);
			if (option == null)
				return default;
			// Anything that is not a string option with text, and the literal text "null", gives
			// default(T) instead of being passed to the deserializer.
			if (option is not OmOptionString { ValueString: not null } options || options.ValueString == "null")
				return default;
			return JsonSerializer.DeserializeObject<T>(options.ValueString); ;
		}

		/// <summary>
		/// Looks up the cache, fetches from the server on a miss, and caches only non-null results,
		/// so a missing option is queried again on every call.
		/// </summary>
		public OmOption GetOption(string name, OmDataEntity data)
		{
			// Returns null without touching the cache when there is no connection or no option
			// operations.
			if (Connection?.OptionOperations == null)
				return null;
			if (data == null)
				data = Connection.User;
			// A null data after the user fallback gives a key of the bare name; otherwise the
			// entity id is appended so the same option is cached separately per entity.
			var queryName = data != null ? $"{name}{data.Id}" : name;

			// The lock is released before the server call so a slow fetch does not block other
			// cache readers.
			lock (_options)
			{
				if (_options.ContainsKey(queryName))
				{
					return _options[queryName];
				}
			}

			OmOption option = null;

			try
			{
				option = Connection.OptionOperations.GetOption(name, data);
			}
			catch (Exception fe)
			{
				DebugHelper.AddDebugEntry(fe, PsrTraceCategories.Data, "GetOption");
			}

			lock (_options)
			{
				// Another thread may have cached the same key while this one was fetching;
				// returning that entry keeps one instance per key, and skipping it would make Add
				// throw on the duplicate key.
				if (_options.ContainsKey(queryName))
				{
					return _options[queryName];
				}
				if (option == null)
					return null;
				_options.Add(queryName, option);
				DebugHelper.AddDebugEntry($"{option.Name} für {data?.DataName()} geladen und dem Cache hinzugefügt");

			}
			return option;
		}

		/// <summary>
		/// Maps a resource string to its option group by equality, checking the groups in order.
		/// Unknown strings fall back to the system group. resource must not be null, since Equals
		/// is called on it.
		/// </summary>
		public OmOptionGroup GetOptionGroupForResource(string resource)
		{
			if (resource.Equals(OptionResources.OptionGroupSecurity1))
				return OmOptionGroup.OptionGroupSecurity1;
			if (resource.Equals(OptionResources.OptionGroupSecurity2))
				return OmOptionGroup.OptionGroupSecurity2;
			if (resource.Equals(OptionResources.OptionGroupSecurity3))
				return OmOptionGroup.OptionGroupSecurity3;
			if (resource.Equals(OptionResources.OptionGroupSecurity4))
				return OmOptionGroup.OptionGroupSecurity4;
			if (resource.Equals(OptionResources.OptionGroupSecurity5))
				return OmOptionGroup.OptionGroupSecurity5;
			if (resource.Equals(OptionResources.OptionGroupSystem))
				return OmOptionGroup.OptionGroupSystem;
			if (resource.Equals(OptionResources.OptionGroupUserRights))
				return OmOptionGroup.OptionGroupUserRights;

			return OmOptionGroup.OptionGroupSystem;
		}

		/// <summary>
		/// Not cached, and the result does not fill the per-option cache either.
		/// </summary>
		public List<OmOption> GetOptions(List<OmOptionGroup> groups, OmDataEntity data)
		{
			return Connection.OptionOperations.GetOptions(groups, data);
		}

		/// <summary>
		/// Writes directly without evicting anything, which is consistent with collection reads
		/// never being cached.
		/// </summary>
		public void UpdateCollectionOption(string name, string collection, string value, Guid? dataId)
		{
			Connection.OptionOperations.UpdateCollectionOption(name, collection, value, dataId);
		}

		/// <summary>
		/// Serializes obj to JSON so GetCollectionOption&lt;T&gt; can deserialize it with the same
		/// serializer.
		/// </summary>
		public void UpdateCollectionOption(string name, string collection, object obj, Guid? dataId)
		{
			var json = JsonSerializer.SerializeObject(obj);
			Connection.OptionOperations.UpdateCollectionOption(name, collection, json, dataId);
		}

		/// <summary>
		/// Evicts the cached entry before writing so the next GetOption reloads the new value.
		/// Casting value to dynamic makes the overload of the operations' UpdateOption be chosen by
		/// the runtime type of value (bool, double, string and so on) rather than by object.
		/// </summary>
		public void UpdateOption<T>(string name, string category, OmOptionGroup group, object value, Guid? dataId) where T : OmOption
		{
			ClearCache(name, dataId);
			Connection.OptionOperations.UpdateOption<T>(name, category, group, (dynamic)value, dataId);
		}

		/// <summary>
		/// Stores the object as JSON in a string option in the system group; GetObjectOption is the
		/// matching reader.
		/// </summary>
		public void UpdateOptionObject(string name, string category, object obj, Guid? dataId)
		{
			var json = JsonSerializer.SerializeObject(obj);
			UpdateOption<OmOptionString>(name, category, OmOptionGroup.OptionGroupSystem, json, dataId);
		}
		#region Properties

		/// <summary>
		/// Returns the selected list item, or an empty string when the option is missing or is not
		/// a list option.
		/// </summary>
		public string DefaultWebBrowser
		{
			get
			{
				if (_optionHandler.GetOption("BrowserDefault", Connection.User) is OmOptionList option)
					return option.ValueSelectedItem;
				return string.Empty;
			}
		}

		/// <summary>
		/// Defaults to true when the option is missing, unlike the other rights flags below, which
		/// default to false.
		/// </summary>
		public bool ContainerInheritRights
		{
			get
			{
				if (_optionHandler.GetOption("ContainerInheritRights", Connection.User) is not OmOptionBoolean option)
					return true;
				return option.ValueBoolean;
			}
			// All setters here write for Connection.User.Id and so need a logged-in user.
			set => _optionHandler.UpdateOption<OmOptionBoolean>("ContainerInheritRights", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
		}

		public bool ContainerOverwriteRights
		{
			get
			{
				if (_optionHandler.GetOption("ContainerOverwriteRights", Connection.User) is not OmOptionBoolean option)
					return false;
				return option.ValueBoolean;
			}
			set => _optionHandler.UpdateOption<OmOptionBoolean>("ContainerOverwriteRights", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
		}

		public bool OrganisationUnitModuleInheritRights
		{
			get
			{
				if (_optionHandler.GetOption("OrganisationUnitModuleInheritRights", Connection.User) is not OmOptionBoolean option)
					return false;
				return option.ValueBoolean;
			}
			set => _optionHandler.UpdateOption<OmOptionBoolean>("OrganisationUnitModuleInheritRights", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
		}

		/// <summary>
		/// Both password quality levels read as 0 when the option is missing or is not an integer
		/// option.
		/// </summary>
		public int PasswordQualityLevel1Percentage
		{
			get
			{
				var option = _optionHandler.GetOption("PasswordQualityLevel1", Connection.User) as OmOptionInteger;
				return option?.ValueInteger ?? 0;
			}
		}

		public int PasswordQualityLevel2Percentage
		{
			get
			{
				var option = _optionHandler.GetOption("PasswordQualityLevel2", Connection.User) as OmOptionInteger;
				return option?.ValueInteger ?? 0;
			}
		}

		/// <summary>
		/// Returns the neutral scale 1 before any user is known; otherwise GetOption would look the
		/// option up with no entity. A missing option also gives 1.
		/// </summary>
		public double ApplicationUiScale
		{
			get
			{
				if (Connection.User == null)
					return 1;
				var dOptions = _optionHandler.GetOption("ApplicationUiScale", Connection.User) as OmOptionDouble;
				return dOptions?.ValueDouble ?? 1;
			}
		}

		public bool OrganisationUnitModuleOverwriteRights
		{
			get
			{
				if (_optionHandler.GetOption("OrganisationUnitModuleOverwriteRights", Connection.User) is not OmOptionBoolean option)
					return false;
				return option.ValueBoolean;
			}
			set => _optionHandler.UpdateOption<OmOptionBoolean>("OrganisationUnitModuleOverwriteRights", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
		}

		public bool OtherInheritRights
		{
			get
			{
				if (_optionHandler.GetOption("OtherInheritRights", Connection.User) is not OmOptionBoolean option)
					return false;
				return option.ValueBoolean;
			}
			set => _optionHandler.UpdateOption<OmOptionBoolean>("OtherInheritRights", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
		}

		public bool OtherOverwriteRights
		{
			get
			{
				if (_optionHandler.GetOption("OtherOverwriteRights", Connection.User) is not OmOptionBoolean option)
					return false;
				return option.ValueBoolean;
			}
			set => _optionHandler.UpdateOption<OmOptionBoolean>("OtherOverwriteRights", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
		}

		/// <summary>
		/// Reads the list choice and parses it into the enum, with After60Seconds passed as the
		/// fallback. StartClearClipboardTimer does the same parse.
		/// </summary>
		public ClipboardClearing ClipboardClearingTime =>
			EnumUtils<ClipboardClearing>.ParseEnum(
				(_optionHandler.GetOption("ClipboardClearingTime", Connection.User) as
					OmOptionList)?.ValueSelectedItem, ClipboardClearing.After60Seconds);

		/// <summary>
		/// The boolean flags from here on read false when the option is missing or is not a boolean
		/// option.
		/// </summary>
		public bool DashboardShowOnApplicationStart
		{
			get
			{
				var option = _optionHandler.GetOption("DashboardShowOnApplicationStart", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		public bool ApplyLastFilterAutomatically
		{
			get
			{
				var option = _optionHandler.GetOption("ApplyLastFilterAutomatically", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		public bool ShowModuleNameInDashboardTab
		{
			get
			{
				var option = _optionHandler.GetOption("ShowModuleNameInDashboardTab", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		public bool ClipboardTerminateClear
		{
			get
			{
				var option = _optionHandler.GetOption("ClipboardTerminateClear", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		public bool ClipboardMinimizeClear
		{
			get
			{
				var option = _optionHandler.GetOption("ClipboardMinimizeClear", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		public bool CloseTabAfterSaving
		{
			get
			{
				var option = _optionHandler.GetOption("CloseTabAfterSaving", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		public bool CloseTabAfterDiscarding
		{
			get
			{
				var option = _optionHandler.GetOption("CloseTabAfterDiscarding", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		public bool OpenQuickSearchInNewTab
		{
			get
			{
				var option = _optionHandler.GetOption("OpenQuickSearchInNewTab", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		public bool EditTabAfterOpening
		{
			get
			{
				var option = _optionHandler.GetOption("EditTabAfterOpening", Connection.User);
				if (option is OmOptionBoolean optionBool)
					return optionBool.ValueBoolean;
				return false;
			}
		}

		/// <summary>
		/// Returns the stored string, or an empty string when it is missing, empty or not a string
		/// option.
		/// </summary>
		public string ClipboardGalleryActions
		{
			get
			{
				var option = _optionHandler.GetOption("ClipboardGalleryActions", Connection.User);
				if (option is not OmOptionString optionString || string.IsNullOrEmpty(optionString.ValueString))
					return string.Empty;
				return optionString.ValueString;
			}
		}

		public string QuickStartGalleryActions
		{
			get
			{
				var option = _optionHandler.GetOption("QuickStartGalleryActions", Connection.User);
				if (!(option is OmOptionString optionString) || string.IsNullOrEmpty(optionString.ValueString))
					return string.Empty;
				return optionString.ValueString;
			}
		}

		/// <summary>
		/// Grid widths read 0 when not stored. The setters ignore zero or negative widths, so a
		/// layout that has not been measured yet cannot overwrite a saved width.
		/// </summary>
		public double PasswordListGridWidth
		{
			get
			{
				var option = _optionHandler.GetOption("PasswordListGridWidth", Connection.User);
				if (option is not OmOptionDouble optionDouble)
					return 0;
				return optionDouble.ValueDouble;
			}
			set
			{
				if (value <= 0)
					return;
				_optionHandler.UpdateOption<OmOptionDouble>("PasswordListGridWidth", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
			}
		}

		public double DocumentListGridWidth
		{
			get
			{
				var option = _optionHandler.GetOption("DocumentListGridWidth", Connection.User);
				if (option is not OmOptionDouble optionDouble)
					return 0;
				return optionDouble.ValueDouble;
			}
			set
			{
				if (value <= 0)
					return;
				_optionHandler.UpdateOption<OmOptionDouble>("DocumentListGridWidth", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
			}
		}

		public double OrganisationUnitListGridWidth
		{
			get
			{
				var option = _optionHandler.GetOption("OrganisationUnitListGridWidth", Connection.User);
				if (option is not OmOptionDouble optionDouble)
					return 0;
				return optionDouble.ValueDouble;
			}
			set
			{
				if (value <= 0)
					return;
				_optionHandler.UpdateOption<OmOptionDouble>("OrganisationUnitListGridWidth", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
			}
		}

		/// <summary>
		/// Reads 0 when the option is missing or is not an integer option.
		/// </summary>
		public int RecordExpiredShowDays
		{
			get
			{
				var option = _optionHandler.GetOption("RecordExpiredShowDays", Connection.User);
				if (!(option is OmOptionInteger optionInt))
					return 0;
				return optionInt.ValueInteger;
			}
		}

		public double RoleListGridWidth
		{
			get
			{
				var option = _optionHandler.GetOption("RoleListGridWidth", Connection.User);
				if (option is not OmOptionDouble optionDouble)
					return 0;
				return optionDouble.ValueDouble;
			}
			set
			{
				if (value <= 0)
					return;
				_optionHandler.UpdateOption<OmOptionDouble>("RoleListGridWidth", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
			}
		}

		public double FormularListGridWidth
		{
			get
			{
				var option = _optionHandler.GetOption("FormularListGridWidth", Connection.User);
				if (option is not OmOptionDouble optionDouble)
					return 0;
				return optionDouble.ValueDouble;
			}
			set
			{
				if (value <= 0)
					return;
				_optionHandler.UpdateOption<OmOptionDouble>("FormularListGridWidth", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
			}
		}

		public double ApplicationsListGridWidth
		{
			get
			{
				var option = _optionHandler.GetOption("ApplicationsListGridWidth", Connection.User);
				if (option is not OmOptionDouble optionDouble)
					return 0;
				return optionDouble.ValueDouble;
			}
			set
			{
				if (value <= 0)
					return;
				_optionHandler.UpdateOption<OmOptionDouble>("ApplicationsListGridWidth", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
			}
		}

		/// <summary>
		/// Each orientation parses the selected list item, with UiOrientationDetailRight passed as
		/// the fallback.
		/// </summary>
		public ReadingAreaOrientation PasswordUiOrientation =>
			EnumUtils<ReadingAreaOrientation>.ParseEnum(
				(_optionHandler.GetOption("PasswordUiOrientation", Connection.User) as
					OmOptionList)?.ValueSelectedItem, ReadingAreaOrientation.UiOrientationDetailRight);

		public ReadingAreaOrientation OrganisationUnitUiOrientation =>
			EnumUtils<ReadingAreaOrientation>.ParseEnum(
				(_optionHandler.GetOption("OrganisationUiUnitOrientation", Connection.User) as
					OmOptionList)?.ValueSelectedItem, ReadingAreaOrientation.UiOrientationDetailRight);

		public ReadingAreaOrientation NotificationUiOrientation =>
			EnumUtils<ReadingAreaOrientation>.ParseEnum(
				(_optionHandler.GetOption("NotificationUiOrientation", Connection.User) as
					OmOptionList)?.ValueSelectedItem, ReadingAreaOrientation.UiOrientationDetailRight);

		public ReadingAreaOrientation RoleUiOrientation =>
			EnumUtils<ReadingAreaOrientation>.ParseEnum(
				(_optionHandler.GetOption("RoleUiOrientation", Connection.User) as
					OmOptionList)?.ValueSelectedItem, ReadingAreaOrientation.UiOrientationDetailRight);

		public ReadingAreaOrientation FormularUiOrientation =>
			EnumUtils<ReadingAreaOrientation>.ParseEnum(
				(_optionHandler.GetOption("FormularUiOrientation", Connection.User) as
					OmOptionList)?.ValueSelectedItem, ReadingAreaOrientation.UiOrientationDetailRight);

		public ReadingAreaOrientation DocumentUiOrientation =>
			EnumUtils<ReadingAreaOrientation>.ParseEnum(
				(_optionHandler.GetOption("DocumentUiOrientation", Connection.User) as
					OmOptionList)?.ValueSelectedItem, ReadingAreaOrientation.UiOrientationDetailRight);

		public bool ClearUserInputFieldAfterAdd
		{
			get
			{
				var option = _optionHandler.GetOption("ClearUserInputFieldAfterAdd", Connection.User);
				if (option is not OmOptionBoolean optionBool)
					return false;
				return optionBool.ValueBoolean;
			}
			// These three flags are written to the first security group, not the system group used
			// by the other setters.
			set => _optionHandler.UpdateOption<OmOptionBoolean>("ClearUserInputFieldAfterAdd", null, OmOptionGroup.OptionGroupSecurity1, value, Connection.User.Id);
		}

		public bool DataSearchSequentialAddMode
		{
			get
			{
				var option = _optionHandler.GetOption("DataSearchSequentialAddMode", Connection.User);
				if (option is not OmOptionBoolean optionBool)
					return false;
				return optionBool.ValueBoolean;
			}
			set => _optionHandler.UpdateOption<OmOptionBoolean>("DataSearchSequentialAddMode", null, OmOptionGroup.OptionGroupSecurity1, value, Connection.User.Id);
		}

		/// <summary>
		/// Defaults to true when the option is missing.
		/// </summary>
		public bool QuickViewShowPasswordValue
		{
			get
			{
				var option = _optionHandler.GetOption("QuickViewShowPasswordValue", Connection.User);
				if (option is not OmOptionBoolean optionBool)
					return true;
				return optionBool.ValueBoolean;
			}
			set => _optionHandler.UpdateOption<OmOptionBoolean>("QuickViewShowPasswordValue", null, OmOptionGroup.OptionGroupSecurity1, value, Connection.User.Id);
		}

		/// <summary>
		/// Unlike the grid widths, a missing filter panel width reads as 280 rather than 0.
		/// Non-positive values are still ignored on write.
		/// </summary>
		public double FilterPanelWidth
		{
			get
			{
				var option = _optionHandler.GetOption("FilterPanelWidth", Connection.User);
				if (option is not OmOptionDouble optionDouble)
					return 280;
				return optionDouble.ValueDouble;
			}
			set
			{
				if (value <= 0)
					return;
				_optionHandler.UpdateOption<OmOptionDouble>("FilterPanelWidth", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
			}
		}

		/// <summary>
		/// Column layouts are stored as JSON. The setter skips a null user, a null list and an
		/// empty list, so an empty grid cannot erase a saved layout.
		/// </summary>
		public List<GridColumnOptions> PasswordListGridColumns
		{
			get => _optionHandler.GetObjectOption<List<GridColumnOptions>>("PasswordListGridColumns", Connection.User);
			set
			{
				if (Connection.User == null || value == null || value.Count == 0)
					return;
				_optionHandler.UpdateOptionObject("PasswordListGridColumns", null, value, Connection.User.Id);
			}
		}

		public List<GridColumnOptions> DocumentListGridColumns
		{
			get => _optionHandler.GetObjectOption<List<GridColumnOptions>>("DocumentListGridColumns", Connection.User);
			set
			{
				if (Connection.User == null || value == null || value.Count == 0)
					return;
				_optionHandler.UpdateOptionObject("DocumentListGridColumns", null, value, Connection.User.Id);
			}
		}

		public List<GridColumnOptions> FormularListGridColumns
		{
			get => _optionHandler.GetObjectOption<List<GridColumnOptions>>("FormularListGridColumns", Connection.User);
			set
			{
				if (Connection.User == null || value == null || value.Count == 0)
					return;
				_optionHandler.UpdateOptionObject("FormularListGridColumns", null, value, Connection.User.Id);
			}
		}

		public List<GridColumnOptions> ApplicationsListGridColumns
		{
			get => _optionHandler.GetObjectOption<List<GridColumnOptions>>("ApplicationsListGridColumns", Connection.User);
			set
			{
				if (Connection.User == null || value == null || value.Count == 0)
					return;
				_optionHandler.UpdateOptionObject("ApplicationsListGridColumns", null, value, Connection.User.Id);
			}
		}

		public int? OfflineModeSyncTimespan
		{
			// A missing or non-integer option also gives null, through the null-conditional
			// access.
			get
			{
				var option = _optionHandler.GetOption("OfflineModeSyncTimespan", Connection.User) as OmOptionInteger;
				if (option?.ValueInteger == 0)
					return null; // 0 == Nicht synchronisieren
				return option?.ValueInteger;
			}
		}

		public List<GridColumnOptions> RoleListGridColumns
		{
			get => _optionHandler.GetObjectOption<List<GridColumnOptions>>("RoleListGridColumns", Connection.User);
			set
			{
				if (Connection.User == null || value == null || value.Count == 0)
					return;
				_optionHandler.UpdateOptionObject("RoleListGridColumns", null, value, Connection.User.Id);
			}
		}

		/// <summary>
		/// Maps the list choice to a pixel size, for example Large gives 64. Unparsable or missing
		/// values use Medium, either through the fallback passed to ParseEnum or through the
		/// default branch.
		/// </summary>
		public double ReadingAreaProfileImageSize
		{
			get
			{
				switch (EnumUtils<ReadingAreaProfileImage>.ParseEnum(
					(_optionHandler.GetOption("ReadingAreaProfileImageSize", Connection.User) as
						OmOptionList)?.ValueSelectedItem, ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium))
				{
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeSmall:
						return DefaultReadingAreaProfileImageSizeSmall;
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium:
						return DefaultReadingAreaProfileImageSizeMedium;
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeLarge:
						return DefaultReadingAreaProfileImageSizeLarge;
					default:
						return DefaultReadingAreaProfileImageSizeMedium;
				}
			}
		}

		/// <summary>
		/// Reads the same option as ReadingAreaProfileImageSize and maps it to a minimum height:
		/// Small 34, Medium 38, Large 54, and 38 otherwise.
		/// </summary>
		public double ReadingAreaMinHeight
		{
			get
			{
				switch (EnumUtils<ReadingAreaProfileImage>.ParseEnum(
					(_optionHandler.GetOption("ReadingAreaProfileImageSize", Connection.User) as
						OmOptionList)?.ValueSelectedItem, ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium))
				{
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeSmall:
						return 34;
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium:
						return 38;
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeLarge:
						return 54;
					default:
						return 38;
				}
			}
		}

		/// <summary>
		/// Header heights are the image size plus 10 for each choice: 32+10=42, 48+10=58 and
		/// 64+10=74, with the medium value as the fallback.
		/// </summary>
		public double ReadingAreaHeaderSize
		{
			get
			{
				switch (EnumUtils<ReadingAreaProfileImage>.ParseEnum(
					(_optionHandler.GetOption("ReadingAreaProfileImageSize", Connection.User) as
						OmOptionList)?.ValueSelectedItem, ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium))
				{
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeSmall:
						return 42;
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeMedium:
						return 58;
					case ReadingAreaProfileImage.ReadingAreaProfileImageSizeLarge:
						return 74;
					default:
						return 58;
				}
			}
		}

		/// <summary>
		/// The last-documents lists are stored as JSON. Their setters have no guard, so they need
		/// Connection.User and store whatever list is passed, including an empty one.
		/// </summary>
		public List<DocumentOption> PasswordModuleLastDocuments
		{
			get => _optionHandler.GetObjectOption<List<DocumentOption>>("PasswordModuleLastDocuments", Connection.User);
			set => _optionHandler.UpdateOptionObject("PasswordModuleLastDocuments", null, value, Connection.User.Id);
		}

		public List<DocumentOption> DocumentModuleLastDocuments
		{
			get => _optionHandler.GetObjectOption<List<DocumentOption>>("DocumentModuleLastDocuments", Connection.User);
			set => _optionHandler.UpdateOptionObject("DocumentModuleLastDocuments", null, value, Connection.User.Id);
		}

		public List<DocumentOption> LogbookModuleLastDocuments
		{
			get => _optionHandler.GetObjectOption<List<DocumentOption>>("LogbookModuleLastDocuments", Connection.User);
			set => _optionHandler.UpdateOptionObject("LogbookModuleLastDocuments", null, value, Connection.User.Id);
		}

		public List<DocumentOption> NotificationModuleLastDocuments
		{
			get => _optionHandler.GetObjectOption<List<DocumentOption>>("NotificationModuleLastDocuments", Connection.User);
			set => _optionHandler.UpdateOptionObject("NotificationModuleLastDocuments", null, value, Connection.User.Id);
		}

		public List<DocumentOption> OrganisationUnitModuleLastDocuments
		{
			get => _optionHandler.GetObjectOption<List<DocumentOption>>("OrganisationUnitModuleLastDocuments", Connection.User);
			set => _optionHandler.UpdateOptionObject("OrganisationUnitModuleLastDocuments", null, value, Connection.User.Id);
		}

		public List<DocumentOption> RoleModuleLastDocuments
		{
			get => _optionHandler.GetObjectOption<List<DocumentOption>>("RoleModuleLastDocuments", Connection.User);
			set => _optionHandler.UpdateOptionObject("RoleModuleLastDocuments", null, value, Connection.User.Id);
		}

		public List<DocumentOption> FormularModuleLastDocuments
		{
			get => _optionHandler.GetObjectOption<List<DocumentOption>>("FormularModuleLastDocuments", Connection.User);
			set => _optionHandler.UpdateOptionObject("FormularModuleLastDocuments", null, value, Connection.User.Id);
		}

		public List<DocumentOption> ApplicationModuleLastDocuments
		{
			get => _optionHandler.GetObjectOption<List<DocumentOption>>("ApplicationModuleLastDocuments", Connection.User);
			set => _optionHandler.UpdateOptionObject("ApplicationModuleLastDocuments", null, value, Connection.User.Id);
		}

		/// <summary>
		/// Returns an empty string when nothing usable is stored. The setter skips blank values and
		/// a missing user, so the last stored module is kept.
		/// </summary>
		public string LastModule
		{
			get
			{
				var option = _optionHandler.GetOption("LastModule", Connection.User);
				if (!(option is OmOptionString optionString) || string.IsNullOrEmpty(optionString.ValueString))
					return string.Empty;
				return optionString.ValueString;
			}
			set
			{
				if (string.IsNullOrWhiteSpace(value) || Connection.User == null)
					return;
				_optionHandler.UpdateOption<OmOptionString>("LastModule", null, OmOptionGroup.OptionGroupSystem, value, Connection.User.Id);
			}
		}

		/// <summary>
		/// Maps the list choice to a fixed tab header width in pixels, for example Medium gives
		/// 115. A missing value uses Automatic.
		/// </summary>
		public double TabHeaderWidth
		{
			get
			{
				switch (EnumUtils<TabHeaderWidthItem>.ParseEnum(
					(_optionHandler.GetOption("TabHeaderWidth", Connection.User) as
						OmOptionList)?.ValueSelectedItem, TabHeaderWidthItem.TabHeaderWidthItemAutomatic))
				{
					case TabHeaderWidthItem.TabHeaderWidthItemAutomatic:
						return 0; // 0 == dynamic
					case TabHeaderWidthItem.TabHeaderWidthItemSmall:
						return 75;
					case TabHeaderWidthItem.TabHeaderWidthItemMedium:
						return 115;
					case TabHeaderWidthItem.TabHeaderWidthItemLarge:
						return 170;
					default:
						return 0; // 0 == dynamic
				}
			}
		}

		/// <summary>
		/// The string is written as JSON and read back through the deserializer, so a stored text
		/// of "null" reads back as null.
		/// </summary>
		public string LastGeneratorConfiguration
		{
			get => _optionHandler.GetObjectOption<string>("LastGeneratorConfiguration", Connection.User);
			set => _optionHandler.UpdateOptionObject("LastGeneratorConfiguration", null, value, Connection.User.Id);
		}

		public string LastOfflineViewerExportConfiguration
		{
			get => _optionHandler.GetObjectOption<string>("LastOfflineViewerExportConfiguration", Connection.User);
			set => _optionHandler.UpdateOptionObject("LastOfflineViewerExportConfiguration", null, value, Connection.User.Id);
		}

		/// <summary>
		/// Reads false when the option is missing or is not a boolean option.
		/// </summary>
		public bool EnableSsoAnimation
		{
			get
			{
				var option = _optionHandler.GetOption("EnableSsoAnimation", Connection.User) as OmOptionBoolean;
				return option != null && option.ValueBoolean;
			}
		}

		/// <summary>
		/// The value is read from the option named MultiFactorAuthPkiAllowOnlyValidCertificates.
		/// </summary>
		public bool OnlyShowPkiValidCertificates
		{
			get
			{
				var option = _optionHandler.GetOption("MultiFactorAuthPkiAllowOnlyValidCertificates", Connection.User) as OmOptionBoolean;
				return option != null && option.ValueBoolean;
			}
		}

		/// <summary>
		/// Both record counts are read as OmOptionIntegerExt, not OmOptionInteger. They fall back
		/// to 1000 and 100 when the option is missing or has another type.
		/// </summary>
		public int RecordCountWhenDisplayAll
		{
			get
			{
				var option = _optionHandler.GetOption("RecordCountWhenDisplayAll", Connection.User) as OmOptionIntegerExt;
				return option?.ValueInteger ?? 1000;
			}
		}

		public int InitialLoadedRecordCount
		{
			get
			{
				var option = _optionHandler.GetOption("InitialLoadedRecordCount", Connection.User) as OmOptionIntegerExt;
				return option?.ValueInteger ?? 100;
			}
		}

		#endregion Properties

		/// <summary>
		/// Holds at most one pending clipboard-clear timer; CleanupTimer disposes it and sets it
		/// back to null.
		/// </summary>
		private System.Timers.Timer _clipboardTimer;
		/// <summary>
		/// Resolved from the session's handler manager in InitializeHandlerLinks. Until then it is
		/// null, and every property and StartClearClipboardTimer would throw.
		/// </summary>
		private OptionHandler _optionHandler;

		/// <summary>
		/// Must run after the session's handlers exist, because it looks up the session's
		/// OptionHandler through HandlerManager.
		/// </summary>
		public override void InitializeHandlerLinks()
		{
			base.InitializeHandlerLinks();
			_optionHandler = HandlerManager.GetSession(SessionId).OptionHandler;
		}

		/// <summary>
		/// Restarts the countdown each time it is called. The old timer is removed before the Never
		/// check, so choosing Never also cancels a clear that is already pending.
		/// </summary>
		public void StartClearClipboardTimer()
		{
			var option = _optionHandler.GetOption("ClipboardClearingTime", Connection.User) as OmOptionList;
			var seconds = EnumUtils<ClipboardClearing>.ParseEnum(option?.ValueSelectedItem, ClipboardClearing.After60Seconds);

			CleanupTimer();
			if (seconds == ClipboardClearing.Never)
				return;
			// The numeric value of the enum member is used as seconds; a member with value 30
			// would give a 30000 ms interval.
			_clipboardTimer = new System.Timers.Timer((int)seconds * 1000)
			{

			};
			_clipboardTimer.Elapsed += ClipboardTimer_Elapsed;
			_clipboardTimer.Start();

		}

		/// <summary>
		/// System.Timers.Timer raises Elapsed on a pool thread, so the clipboard is cleared through
		/// the WPF dispatcher on the UI thread. When no Application is running, nothing is cleared,
		/// but the timer is still removed.
		/// </summary>
		private void ClipboardTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			Application.Current?.Dispatcher?.Invoke(Clipboard.Clear);
			// Disposing the timer here makes it fire only once, even though the timer is not told
			// to stop repeating.
			CleanupTimer();
		}

		/// <summary>
		/// Stops, unsubscribes and disposes the timer, then clears the field so the next start
		/// creates a new one. Calling it when no timer exists does nothing.
		/// </summary>
		private void CleanupTimer()
		{
			if (_clipboardTimer == null)
				return;
			_clipboardTimer.Stop();
			_clipboardTimer.Elapsed -= ClipboardTimer_Elapsed;
			_clipboardTimer.Dispose();
			_clipboardTimer = null;
		}
	}
}
