using DevExpress.Xpf.LayoutControl;
using WelroDex;
using TelneNia;
using TelneNia.BindingObjects;
using TelneNia.Handler;
using TelneNia.Utils;
using ElnoTra;
using PelreTec.Structure;
using System;
using System.Collections.Generic;

namespace PsrOfflineWpfClient.Wpf.Utils
{
	/// <summary>
	/// The options helper class for wpf controls
	/// </summary>
	internal static class OptionWpfHelper
	{
		#region Privat  variables

		/// <summary>
		/// Set by Initialize and replaced on each later call. Every member except
		/// ApplicationUiScale uses it directly, so calling any of them before Initialize throws
		/// NullReferenceException. ApplicationUiScale falls back to a scale of 1, so layout can be
		/// computed before a session exists.
		/// </summary>
		private static OptionHelper _optionHelper;
		#endregion Privat  variables

		/// <summary>
		/// Init wpf option helper
		/// </summary>
		/// <param name="sessionId"></param>
		public static void Initialize(OmSessionId sessionId)
		{
			// All static members of this class act on the helper for this session until Initialize
			// is called again.
			_optionHelper = OptionHelper.GetInstance(sessionId);
		}

		/// <summary>
		/// Starts the timer for clearing the clipboard (clipboard) after a certain time.
		/// </summary>
		public static void StartClearClipboardTimer()
		{
			_optionHelper.StartClearClipboardTimer();
		}

		/// <summary>
		/// Deletes a single database option.
		/// </summary>
		/// <param name="name">Name of the option to be deleted</param>
		/// <param name="dataId">Data object unique ID. Not null if is a data objects option</param>
		public static void DeleteOption(string name, Guid? dataId)
		{
			_optionHelper.DeleteOption(name, dataId);
		}

		/// <summary>
		/// Get an option value from database.
		/// </summary>
		/// <param name="name">Name of the option</param>
		/// <param name="data">The data object to get the option for</param>
		/// <returns>The option value as the static return type</returns>
		public static OmOption GetOption(string name, OmDataEntity data = null)
		{
			return _optionHelper.GetOption(name, data);
		}


		/// <summary>
		/// Get an bool option
		/// </summary>
		/// <param name="name">Name of the option</param>
		/// <returns>Option value</returns>
		public static bool GetBoolOption(string name)
		{
			// ShowTableViewInOutlookGrids calls this with its own property name as the option key.
			// Renaming that property changes which stored option is read.
			return _optionHelper.GetBoolOption(name);
		}

		/// <summary>
		/// Get a single option of a collection
		/// </summary>
		/// <typeparam name="T">The option type to get</typeparam>
		/// <param name="name">Name of the option</param>
		/// <param name="collection">Name of the collection</param>
		/// <returns>The option</returns>
		public static T GetCollectionOption<T>(string name, string collection)
		{
			return _optionHelper.GetCollectionOption<T>(name, collection);
		}

		/// <summary>
		/// Get the list of all option names in the collection
		/// </summary>
		/// <param name="collection">Name of the collection</param>
		/// <returns>All option names in the collection</returns>
		public static List<string> GetCollectionOptionList(string collection)
		{
			return _optionHelper.GetCollectionOptionList(collection);
		}

		/// <summary>
		/// Get a single option object for a data class
		/// </summary>
		/// <typeparam name="T">The option class type to get</typeparam>
		/// <param name="name">The name of the option</param>
		/// <param name="data">The data object instance</param>
		/// <returns>The option</returns>
		public static T GetObjectOption<T>(string name, OmDataEntity data)
		{
			return _optionHelper.GetObjectOption<T>(name, data);
		}

		/// <summary>
		/// Add or update single option in the database
		/// </summary>
		/// <typeparam name="T">The type of option</typeparam>
		/// <param name="name">Name of option</param>
		/// <param name="category">Name of the category</param>
		/// <param name="group">The data object the option belongs to</param>
		/// <param name="value">The value the option updates</param>
		/// <param name="dataId">The data object id</param>
		public static void UpdateOption<T>(string name, string category, OmOptionGroup group, dynamic value, Guid? dataId) where T : OmOption
		{
			// Because value is dynamic, this call is bound at run time. A value whose type fits no
			// UpdateOption overload fails here with RuntimeBinderException instead of at compile
			// time.
			_optionHelper.UpdateOption<T>(name, category, group, value, dataId);
		}

		/// <summary>
		/// Adds or updates an option object in the database
		/// </summary>
		/// <param name="name">Option name</param>
		/// <param name="category">Option category</param>
		/// <param name="obj">Object instance containing the options</param>
		public static void UpdateOptionObject(string name, string category, object obj, Guid? dataId)
		{
			_optionHelper.UpdateOptionObject(name, category, obj, dataId);
		}

		/// <summary>
		/// Deletes the option for a data class
		/// </summary>
		/// <param name="deleteGroups">The data class groups to delete</param>
		/// <param name="dataId">The unique id of the calls if not deleting a group</param>
		public static void DeleteDataOptions(List<OmOptionGroup> deleteGroups, Guid dataId)
		{
			_optionHelper.DeleteDataOptions(deleteGroups, dataId);
		}

		/// <summary>
		/// The Percentage when password quality will change from 'Weak' to 'Good' during  creation
		/// </summary>
		public static int PasswordQualityLevel1Percentage => _optionHelper.PasswordQualityLevel1Percentage;

		/// <summary>
		/// The Percentage when password quality will change from 'Good' to 'Strong' during password creation
		/// <br />
		/// </summary>
		public static int PasswordQualityLevel2Percentage => _optionHelper.PasswordQualityLevel2Percentage;

		/// <summary>
		/// The current UI scale value
		/// </summary>
		public static double ApplicationUiScale => _optionHelper?.ApplicationUiScale ?? 1;

		/// <summary>
		/// The width of the tabs in the document area
		/// </summary>
		public static double TabHeaderWidth => _optionHelper.TabHeaderWidth;

		/// <summary>
		/// True if the tab will be closed after discarding the data object
		/// </summary>
		public static bool CloseTabAfterDiscarding => _optionHelper.CloseTabAfterDiscarding;

		/// <summary>
		/// The time after the clipboard will be automatically cleared
		/// </summary>
		public static OptionListDefaults.ClipboardClearing ClipboardClearingTime => _optionHelper.ClipboardClearingTime;

		/// <summary>
		/// True if tab will be closed after saving the data object
		/// </summary>
		public static bool CloseTabAfterSaving => _optionHelper.CloseTabAfterSaving;

		/// <summary>
		/// Password grid list column options
		/// </summary>
		public static List<GridColumnOptions> PasswordListGridColumns
		{
			// The grid column and filter panel properties pass straight through. This class keeps
			// no copy of its own, so a set replaces the value held by the helper and a later get
			// returns that value.
			get => _optionHelper.PasswordListGridColumns;
			set => _optionHelper.PasswordListGridColumns = value;
		}

		/// <summary>
		/// document grid list column options
		/// </summary>
		public static List<GridColumnOptions> DocumentListGridColumns
		{
			get => _optionHelper.DocumentListGridColumns;
			set => _optionHelper.DocumentListGridColumns = value;
		}

		/// <summary>
		/// Applications data object grid list column options
		/// </summary>
		public static List<GridColumnOptions> ApplicationsListGridColumns
		{
			get => _optionHelper.ApplicationsListGridColumns;
			set => _optionHelper.ApplicationsListGridColumns = value;
		}

		/// <summary>
		/// True if the quick search for data objects should be opened in a new tab instead on the quick search tab
		/// </summary>
		public static bool OpenQuickSearchInNewTab => _optionHelper.OpenQuickSearchInNewTab;

		/// <summary>
		/// The minimum height of the reading area
		/// </summary>
		public static double ReadingAreaMinHeight => _optionHelper.ReadingAreaMinHeight;

		/// <summary>
		/// The profile image size in the reading area
		/// </summary>
		public static double ReadingAreaProfileImageSize => _optionHelper.ReadingAreaProfileImageSize;

		/// <summary>
		/// True if the password value should be directly shown in the profile quickview
		/// </summary>
		public static bool QuickViewShowPasswordValue => _optionHelper.QuickViewShowPasswordValue;

		/// <summary>
		/// The height of the header in the reading area
		/// </summary>
		public static double ReadingAreaHeaderSize => _optionHelper.ReadingAreaHeaderSize;

		/// <summary>
		/// The width of the filter panel
		/// </summary>
		public static double FilterPanelWidth
		{
			get => _optionHelper.FilterPanelWidth;
			set => _optionHelper.FilterPanelWidth = value;
		}

		/// <summary>
		/// The number of records loaded initially
		/// </summary>
		public static int InitialLoadedRecordCount => _optionHelper.InitialLoadedRecordCount;

		/// <summary>
		/// True if the lists should be shown as table view
		/// </summary>
		public static bool ShowTableViewInOutlookGrids => GetBoolOption(nameof(ShowTableViewInOutlookGrids));
	}
}
