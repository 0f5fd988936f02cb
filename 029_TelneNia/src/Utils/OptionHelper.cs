/*
 * Gives code per-session access to application options by fronting one OptionHandler per session.
 * GetInstance keeps a process-wide cache of helpers keyed by session id and creates each helper
 * under a lock the first time that id is requested. The constructor fetches the session's
 * OptionHandler from HandlerManager once, and every member afterwards forwards to that handler.
 * Methods look up, update and delete options by name, category, group and data id. The properties
 * expose individual option values: most are read-only, and some, such as grid columns, last-opened
 * document lists and the last module, are writable through to the handler.
 */
using System;
using System.Collections.Generic;
using TelneNia.BindingObjects;
using TelneNia.Handler;
using PelreTec.Structure;
using WelroDex;

namespace TelneNia.Utils
{
    /// <summary>
    ///     A helper class to get easier acess to application options.
    /// </summary>
    public class OptionHelper
    {
        #region Options

        /// <summary>
        /// Shared by every caller in the process. An entry is added the first time a session id is
        /// requested, and this class only ever adds entries, so a helper and the handler it
        /// captured stay cached for as long as this static dictionary lives.
        /// </summary>
        private static readonly Dictionary<OmSessionId, OptionHelper> Instances = new Dictionary<OmSessionId, OptionHelper>();

        /// <summary>
        /// Guards every read and write of Instances. Dictionary is not safe for concurrent writers,
        /// and without the lock two threads could both pass the ContainsKey check, after which the
        /// second Add would throw for a duplicate key.
        /// </summary>
        private static readonly object InstancesLockToken = new object();

        /// <summary>
        /// Captured once at construction, so the helper keeps using this handler object instead of
        /// asking HandlerManager again on each call.
        /// </summary>
        private readonly OptionHandler _optionHandler;

        #endregion

        #region ctor

        /// <summary>
        ///     Initializes a new instance of the <see cref="OptionHelper" /> class for the given session.
        /// </summary>
        private OptionHelper(OmSessionId sessionId)
        {
            // Runs inside GetInstance's lock. If the session lookup throws, the exception reaches
            // the GetInstance caller and nothing is added to the cache, so the next call for that
            // id tries again.
            _optionHandler = HandlerManager.GetSession(sessionId).OptionHandler;
        }

        /// <summary>
        /// The instance this is called on plays no part: the indexer resolves the given session
        /// through the same static cache as GetInstance, so helper[otherSession] returns the other
        /// session's helper.
        /// </summary>
        public OptionHelper this[OmSessionId sessionId] => GetInstance(sessionId);

        /// <summary>
        /// Returns one shared object per session id as judged by the dictionary's default comparer.
        /// For example, two calls with equal ids construct a helper once and return that same
        /// instance both times.
        /// </summary>
        public static OptionHelper GetInstance(OmSessionId sessionId)
        {
            lock (InstancesLockToken)
            {
                if (!Instances.ContainsKey(sessionId))
                {
                    Instances.Add(sessionId, new OptionHelper(sessionId));
                }

                // Read while still holding the lock, so the lookup sees the entry just added and
                // no other thread can be writing at the same moment.
                return Instances[sessionId];
            }
        }

        #endregion

        #region Methods

        #region Public Methods

        public void StartClearClipboardTimer()
        {
            _optionHandler.StartClearClipboardTimer();
        }

        /// <summary>
        ///     This method deletes a single option
        /// </summary>
        /// <param name="name">The name of the option</param>
        /// <param name="dataId">The data identifier</param>
        public void DeleteOption(string name, Guid? dataId)
        {
            _optionHandler.DeleteOption(name, dataId);
        }

        /// <summary>
        ///     Gets option via name
        /// </summary>
        /// <param name="name">Option name</param>
        /// <param name="data">Data entity on which the option is assigned</param>
        /// <returns>Value of the option</returns>
        public OmOption GetOption(string name, OmDataEntity data)
        {

            // The option is resolved against the given data entity. PasswordQualityHelper, for
            // example, passes the current user here to read per-user integer thresholds.
            return _optionHandler.GetOption(name, data);
        }

        /// <summary>
        ///     Gets boolean option via name
        /// </summary>
        /// <param name="name">Option name</param>
        /// <returns>Value of the option</returns>
        public bool GetBoolOption(string name)
        {
            // Takes no data entity, unlike GetOption, so the handler alone decides which scope the
            // boolean value comes from.
            return _optionHandler.GetBoolOption(name);
        }

        /// <summary>
        ///     Gets option collection via name
        /// </summary>
        /// <typeparam name="T">Type of the collection</typeparam>
        /// <param name="name">Option name</param>
        /// <param name="collection">Name of the collection</param>
        /// <returns>Collection containing the option data</returns>
        public T GetCollectionOption<T>(string name, string collection)
        {
            // T is chosen by the caller and passed straight through; the handler decides how the
            // stored collection value becomes a T.
            return _optionHandler.GetCollectionOption<T>(name, collection);
        }

        /// <summary>
        ///     Gets option collection option list
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <returns>
        ///     List{System.String}.
        /// </returns>
        public List<string> GetCollectionOptionList(string collection)
        {
            return _optionHandler.GetCollectionOptionList(collection);
        }

        public T GetObjectOption<T>(string name, OmDataEntity data)
        {
            // Same pass-through pattern as GetCollectionOption but scoped to a data entity; no
            // conversion to T happens in this class.
            return _optionHandler.GetObjectOption<T>(name, data);
        }


        /// <summary>
        ///     Generic method for updating an option
        /// </summary>
        /// <typeparam name="T">Type of the option to default settings</typeparam>
        /// <param name="name">Name of the option service</param>
        /// <param name="category">Category of the option service</param>
        /// <param name="group">Group of the option service</param>
        /// <param name="value">New value to be saved</param>
        /// <param name="dataId">The asigned data id or null for application and user</param>
        public void UpdateOption<T>(string name, string category, OmOptionGroup group, dynamic value, Guid? dataId) where T : OmOption
        {
            // Because value is dynamic, this call is bound at run time. The handler overload is
            // picked from the runtime type of value, and a value no overload accepts fails here
            // with a RuntimeBinderException rather than at compile time.
            _optionHandler.UpdateOption<T>(name, category, group, value, dataId);
        }

        /// <summary>
        ///     Updates the option object.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="category">The category.</param>
        /// <param name="obj">The object.</param>
        /// <param name="dataId">The data identifier.</param>
        public void UpdateOptionObject(string name, string category, object obj, Guid? dataId)
        {
            // Takes a plain object and no option group, unlike UpdateOption; turning the object
            // into a stored option is left to the handler.
            _optionHandler.UpdateOptionObject(name, category, obj, dataId);
        }


        /// <summary>
        ///     Delete data options with transaction context
        /// </summary>
        /// <param name="deleteGroups">Groups to delete</param>
        /// <param name="dataId">Data id to delete</param>
        public void DeleteDataOptions(List<OmOptionGroup> deleteGroups, Guid dataId)
        {
            // dataId is a non-nullable Guid here, so this always targets one data entity, whereas
            // DeleteOption also accepts null.
            _optionHandler.DeleteDataOptions(deleteGroups, dataId);
        }

        #endregion

        #endregion

        #region properties

        /// <summary>
        /// Each expression-bodied property below re-reads the handler on every access. Callers
        /// therefore see the handler's current value, not a snapshot taken when the helper was
        /// created.
        /// </summary>
        public string DefaultWebBrowser => _optionHandler.DefaultWebBrowser;

        public bool ContainerInheritRights => _optionHandler.ContainerInheritRights;

        public bool ContainerOverwriteRights => _optionHandler.ContainerOverwriteRights;

        public bool OrganisationUnitModuleInheritRights => _optionHandler.OrganisationUnitModuleInheritRights;

        /// <summary>
        /// PasswordQualityHelper does not use these two properties; it reads the
        /// PasswordQualityLevel1 and PasswordQualityLevel2 options by name through GetOption
        /// instead.
        /// </summary>
        public int PasswordQualityLevel1Percentage => _optionHandler.PasswordQualityLevel1Percentage;

        public int PasswordQualityLevel2Percentage => _optionHandler.PasswordQualityLevel2Percentage;

        public double ApplicationUiScale => _optionHandler.ApplicationUiScale;

        public bool OrganisationUnitModuleOverwriteRights => _optionHandler.OrganisationUnitModuleOverwriteRights;

        public bool OtherInheritRights => _optionHandler.OtherInheritRights;

        public bool OtherOverwriteRights => _optionHandler.OtherOverwriteRights;

        public OptionListDefaults.ClipboardClearing ClipboardClearingTime => _optionHandler.ClipboardClearingTime;

        public bool DashboardShowOnApplicationStart => _optionHandler.DashboardShowOnApplicationStart;

        public bool ApplyLastFilterAutomatically => _optionHandler.ApplyLastFilterAutomatically;

        public bool ShowModuleNameInDashboardTab => _optionHandler.ShowModuleNameInDashboardTab;

        public bool ClipboardTerminateClear => _optionHandler.ClipboardTerminateClear;

        public bool ClipboardMinimizeClear => _optionHandler.ClipboardMinimizeClear;

        public bool CloseTabAfterSaving => _optionHandler.CloseTabAfterSaving;

        public bool CloseTabAfterDiscarding => _optionHandler.CloseTabAfterDiscarding;

        public bool OpenQuickSearchInNewTab => _optionHandler.OpenQuickSearchInNewTab;

        public bool EditTabAfterOpening => _optionHandler.EditTabAfterOpening;

        public string ClipboardGalleryActions => _optionHandler.ClipboardGalleryActions;

        public string QuickStartGalleryActions => _optionHandler.QuickStartGalleryActions;

        public double PasswordListGridWidth => _optionHandler.PasswordListGridWidth;

        public double DocumentListGridWidth => _optionHandler.DocumentListGridWidth;

        public double OrganisationUnitListGridWidth => _optionHandler.OrganisationUnitListGridWidth;

        public int RecordExpiredShowDays => _optionHandler.RecordExpiredShowDays;

        public double RoleListGridWidth => _optionHandler.RoleListGridWidth;

        public double FormularListGridWidth => _optionHandler.FormularListGridWidth;

        public double ApplicationsListGridWidth => _optionHandler.ApplicationsListGridWidth;

        public OptionListDefaults.ReadingAreaOrientation PasswordUiOrientation => _optionHandler.PasswordUiOrientation;

        public OptionListDefaults.ReadingAreaOrientation OrganisationUnitUiOrientation => _optionHandler.OrganisationUnitUiOrientation;

        public OptionListDefaults.ReadingAreaOrientation NotificationUiOrientation => _optionHandler.NotificationUiOrientation;

        public OptionListDefaults.ReadingAreaOrientation RoleUiOrientation => _optionHandler.RoleUiOrientation;

        public OptionListDefaults.ReadingAreaOrientation FormularUiOrientation => _optionHandler.FormularUiOrientation;

        public OptionListDefaults.ReadingAreaOrientation DocumentUiOrientation => _optionHandler.DocumentUiOrientation;

        public bool ClearUserInputFieldAfterAdd => _optionHandler.ClearUserInputFieldAfterAdd;

        public bool DataSearchSequentialAddMode => _optionHandler.DataSearchSequentialAddMode;

        public bool QuickViewShowPasswordValue => _optionHandler.QuickViewShowPasswordValue;

        /// <summary>
        /// One of the writable properties: an assignment goes straight to the handler, so the
        /// effect of setting it is whatever the handler's setter does.
        /// </summary>
        public double FilterPanelWidth
        {
            get { return _optionHandler.FilterPanelWidth; }
            set { _optionHandler.FilterPanelWidth = value; }
        }


        /// <summary>
        /// The getter returns the list the handler hands back. The setter assigns a whole list to
        /// the handler, which is the route for changing these column settings through this helper.
        /// </summary>
        public List<GridColumnOptions> PasswordListGridColumns
        {
            get { return _optionHandler.PasswordListGridColumns; }
            set { _optionHandler.PasswordListGridColumns = value; }
        }

        public List<GridColumnOptions> DocumentListGridColumns
        {
            get { return _optionHandler.DocumentListGridColumns; }
            set { _optionHandler.DocumentListGridColumns = value; }
        }

        public List<GridColumnOptions> FormularListGridColumns
        {
            get { return _optionHandler.FormularListGridColumns; }
            set { _optionHandler.FormularListGridColumns = value; }
        }

        public List<GridColumnOptions> ApplicationsListGridColumns
        {
            get { return _optionHandler.ApplicationsListGridColumns; }
            set { _optionHandler.ApplicationsListGridColumns = value; }
        }

        public List<GridColumnOptions> RoleListGridColumns
        {
            get { return _optionHandler.RoleListGridColumns; }
            set { _optionHandler.RoleListGridColumns = value; }
        }


        public double ReadingAreaProfileImageSize => _optionHandler.ReadingAreaProfileImageSize;
        public double ReadingAreaMinHeight => _optionHandler.ReadingAreaMinHeight;

        public double ReadingAreaHeaderSize => _optionHandler.ReadingAreaHeaderSize;

        /// <summary>
        /// Fixed sizes defined in this class and not read from the handler, unlike
        /// ReadingAreaProfileImageSize above. They ascend 32, 48 and 64 for small, medium and
        /// large.
        /// </summary>
        public const double DefaultReadingAreaProfileImageSizeSmall = 32d;

        public const double DefaultReadingAreaProfileImageSizeMedium = 48d;

        public const double DefaultReadingAreaProfileImageSizeLarge = 64d;

        /// <summary>
        /// Each module has its own recent-document list held by the handler. The eight properties
        /// from here through ApplicationModuleLastDocuments all forward get and set in the same
        /// way.
        /// </summary>
        public List<DocumentOption> PasswordModuleLastDocuments
        {
            get { return _optionHandler.PasswordModuleLastDocuments; }
            set { _optionHandler.PasswordModuleLastDocuments = value; }
        }

        public List<DocumentOption> DocumentModuleLastDocuments
        {
            get { return _optionHandler.DocumentModuleLastDocuments; }
            set { _optionHandler.DocumentModuleLastDocuments = value; }
        }

        public List<DocumentOption> LogbookModuleLastDocuments
        {
            get { return _optionHandler.LogbookModuleLastDocuments; }
            set { _optionHandler.LogbookModuleLastDocuments = value; }
        }

        public List<DocumentOption> NotificationModuleLastDocuments
        {
            get { return _optionHandler.NotificationModuleLastDocuments; }
            set { _optionHandler.NotificationModuleLastDocuments = value; }
        }

        public List<DocumentOption> OrganisationUnitModuleLastDocuments
        {
            get { return _optionHandler.OrganisationUnitModuleLastDocuments; }
            set { _optionHandler.OrganisationUnitModuleLastDocuments = value; }
        }

        public List<DocumentOption> RoleModuleLastDocuments
        {
            get { return _optionHandler.RoleModuleLastDocuments; }
            set { _optionHandler.RoleModuleLastDocuments = value; }
        }

        public List<DocumentOption> FormularModuleLastDocuments
        {
            get { return _optionHandler.FormularModuleLastDocuments; }
            set { _optionHandler.FormularModuleLastDocuments = value; }
        }

        public List<DocumentOption> ApplicationModuleLastDocuments
        {
            get { return _optionHandler.ApplicationModuleLastDocuments; }
            set { _optionHandler.ApplicationModuleLastDocuments = value; }
        }


        /// <summary>
        /// Uses block bodies, but it is a plain pass-through in both directions like the other
        /// writable properties.
        /// </summary>
        public string LastModule
        {
            get
            {
                return _optionHandler.LastModule;
            }
            set
            {
                _optionHandler.LastModule = value;
            }
        }

        public double TabHeaderWidth => _optionHandler.TabHeaderWidth;

        public string LastGeneratorConfiguration
        {
            get { return _optionHandler.LastGeneratorConfiguration; }
            set { _optionHandler.LastGeneratorConfiguration = value; }
        }

        public string LastOfflineViewerExportConfiguration => _optionHandler.LastOfflineViewerExportConfiguration;

        public bool EnableSsoAnimation => _optionHandler.EnableSsoAnimation;

        public bool OnlyShowPkiValidCertificates => _optionHandler.OnlyShowPkiValidCertificates;

        public int InitialLoadedRecordCount => _optionHandler.InitialLoadedRecordCount;

        /// <summary>
        /// Maps a resource string to an option group by delegating to the handler. The result has
        /// the type that UpdateOption and DeleteDataOptions take for groups.
        /// </summary>
        public OmOptionGroup GetOptionGroupForResource(string resource)
        {
            return _optionHandler.GetOptionGroupForResource(resource);
        }

        #endregion
    }
}
