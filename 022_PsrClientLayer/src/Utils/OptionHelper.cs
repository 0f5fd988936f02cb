namespace PsrClientLayer.Utils
{
    using System;
    using System.Collections.Generic;
    using BindingObjects;
    using Handler;
    using WelroDex;
    using QuaveVia.PsrService;

    /// <summary>
    /// Per-session facade over the session's option handler; every member forwards to that handler,
    /// so caching and persistence rules live there.
    /// </summary>
    public class OptionHelper
    {
        #region IMAGELIST DEFAULTS
        
        /// <summary>
        /// Default profile image sizes for the reading area in device-independent units: 32 small,
        /// 48 medium, 64 large.
        /// </summary>
        public const double DefaultReadingAreaProfileImageSizeSmall = 32;

        public const double DefaultReadingAreaProfileImageSizeMedium = 48;
        
        public const double DefaultReadingAreaProfileImageSizeLarge = 64;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// One helper per session id, created lazily; entries are never removed here, so a closed
        /// session keeps its helper and handler reference.
        /// </summary>
        private static readonly Dictionary<SessionId, OptionHelper> Instances = new Dictionary<SessionId, OptionHelper>();
        private static readonly object InstancesLockToken = new object();
        private readonly OptionHandler _optionHandler;

        /// <summary>
        /// Private so that instances are created only through GetInstance and stay unique per
        /// session.
        /// </summary>
        private OptionHelper(SessionId sessionId)
        {
            // Captures the handler once at creation, so a session whose handler is replaced later
            // keeps the old one here.
            _optionHandler = HandlerManager.GetSession(sessionId).OptionHandler;
        }

        /// <summary>
        /// The indexer ignores the instance it is called on and returns the shared instance for the
        /// given session, which may be a different object.
        /// </summary>
        public OptionHelper this[SessionId sessionId]
        {
            get { return GetInstance(sessionId); }
        }


        /// <summary>
        /// Returns the single helper for the session, creating it on first request.
        /// </summary>
        public static OptionHelper GetInstance(SessionId sessionId)
        {
            // The lock makes the check and the add one step, so two threads asking for the same
            // new session cannot both add and make Add throw on a duplicate key.
            lock ( InstancesLockToken )
            {
                if ( !Instances.ContainsKey(sessionId) )
                {
                    Instances.Add(sessionId, new OptionHelper(sessionId));
                }

                return Instances[sessionId];
            }
        }

        #endregion

        public void StartClearClipboardTimer()
        {
            _optionHandler.StartClearClipboardTimer();
        }

        public void DeleteOption(string name, Guid? dataId)
        {
            _optionHandler.DeleteOption(name, dataId);
        }

        public JalrotorOption GetOption(string name, JalrotorData data, bool throwException = false, bool forceReload = false)
        {
            return _optionHandler.GetOption(name, data, throwException, forceReload);
        }

        public bool GetBoolOption(string name, bool throwException = false, bool forceReload = false, bool defaultValue = false)
        {
            return _optionHandler.GetBoolOption(name, throwException, forceReload, defaultValue);
        }

        public string GetEncryptedOption(string name, bool throwException = false, bool forceReload = false)
        {
            return _optionHandler.GetEncryptedOption(name, throwException, forceReload);
        }

        public T GetCollectionOption<T>(string name, string collection)
        {
            return _optionHandler.GetCollectionOption<T>(name, collection);
        }

        /// <summary>
        /// Get all names of the given collection
        /// </summary>
        /// <param name="collection">The collection to search for.</param>
        /// <returns><see cref="List{T}"/> of names.</returns>
        public List<string> GetCollectionOptionList(string collection)
        {
            return _optionHandler.GetCollectionOptionList(collection);
        }

        public T GetObjectOption<T>(string name, JalrotorData data, bool throwException = false)
        {
            return _optionHandler.GetObjectOption<T>(name, data, throwException);
        }

        /// <summary>
        /// The option type, name, category and group must all be given; dataId null stores the
        /// option without a data record.
        /// </summary>
        public void UpdateOption(Type optionType, string name, string category, JalrotorOptionGroup @group, object value, Guid? dataId)
        {
            // The dynamic cast makes the handler overload be chosen at run time from the value's
            // actual type; a value of a type with no matching overload fails at run time, not at
            // compile time.
            _optionHandler.UpdateOption(optionType, name, category, group, (dynamic)value, dataId);
        }

        public void UpdateOptionObject(string name, string category, object obj, Guid? dataId)
        {
            _optionHandler.UpdateOptionObject(name, category, obj, dataId);
        }

        public void DeleteDataOptions(List<JalrotorOptionGroup> deleteGroups, Guid dataId)
        {
            _optionHandler.DeleteDataOptions(deleteGroups, dataId);
        }

        public bool UserCanChangeOption(JalrotorOption option)
        {
            return _optionHandler.UserCanChangeOption(option);
        }
        
        public string DefaultWebBrowser
        {
            get { return _optionHandler.DefaultWebBrowser; }
        }
        
        public bool ContainerInheritRights
        {
            get { return _optionHandler.ContainerInheritRights; }
        }

        public bool ContainerOverwriteRights
        {
            get { return _optionHandler.ContainerOverwriteRights; }
        }

        /// <summary>
        /// Gets the organisation unit module inherit rights.
        /// </summary>
        /// <value>The organisation unit module inherit rights.</value>
        public bool OrganisationUnitModuleInheritRights
        {
            get { return _optionHandler.OrganisationUnitModuleInheritRights; }
        }

        /// <summary>
        /// Percentage threshold for the first password quality level; read with the level 2 value
        /// to rank quality points.
        /// </summary>
        public int PasswordQualityLevel1Percentage
        {
            get { return _optionHandler.PasswordQualityLevel1Percentage; }
        }

        public int PasswordQualityLevel2Percentage
        {
            get { return _optionHandler.PasswordQualityLevel2Percentage; }
        }

        /// <summary>
        /// Gets the application ui scale.
        /// </summary>
        /// <value>The application ui scale.</value>
        public double ApplicationUiScale
        {
            get { return _optionHandler.ApplicationUiScale; }
        }

        /// <summary>
        /// Gets the clipboard clearing time.
        /// </summary>
        /// <value>The clipboard clearing time.</value>
        public OptionListDefaults.ClipboardClearing ClipboardClearingTime
        {
            get { return _optionHandler.ClipboardClearingTime; }
        }

        /// <summary>
        /// Gets the dashboard show on application start.
        /// </summary>
        /// <value>The dashboard show on application start.</value>
        public bool DashboardShowOnApplicationStart
        {
            get { return _optionHandler.DashboardShowOnApplicationStart; }
        }
        
        /// <summary>
        /// Gets the dashboard show rest on filter.
        /// </summary>
        /// <value>The dashboard show rest on filter.</value>
        public bool DashboardShowRestOnFilter
        {
            get { return _optionHandler.DashboardShowRestOnFilter; }
        }

        /// <summary>
        /// Gets the apply last filter automatically.
        /// </summary>
        /// <value>The apply last filter automatically.</value>
        public bool ApplyLastFilterAutomatically
        {
            get { return _optionHandler.ApplyLastFilterAutomatically; }
        }

        /// <summary>
        /// In Dashboard show Module Name in Tab instead of name of Dashboard.
        /// </summary>
        public bool ShowModuleNameInDashboardTab
        {
            get { return _optionHandler.ShowModuleNameInDashboardTab; }
        }
        
        /// <summary>
        /// Gets the clipboard terminate clear.
        /// </summary>
        /// <value>The clipboard terminate clear.</value>
        public bool ClipboardTerminateClear
        {
            get { return _optionHandler.ClipboardTerminateClear; }
        }

        /// <summary>
        /// Gets the clipboard minimize clear.
        /// </summary>
        /// <value>The clipboard minimize clear.</value>
        public bool ClipboardMinimizeClear
        {
            get { return _optionHandler.ClipboardMinimizeClear; }
        }

        /// <summary>
        /// Closes the tab after saving.
        /// </summary>
        /// <value>The close tab after saving.</value>
        public bool CloseTabAfterSaving
        {
            get { return _optionHandler.CloseTabAfterSaving; }
        }

        /// <summary>
        /// Closes the tab after diacarding.
        /// </summary>
        /// <value>The close tab after diacarding.</value>
        public bool CloseTabAfterDiscarding
        {
            get { return _optionHandler.CloseTabAfterDiscarding; }
        }

        /// <summary>
        /// Closes the quick search tab after opening.
        /// </summary>
        /// <value>The open quick search in new tab value.</value>
        public bool OpenQuickSearchInNewTab
        {
            get { return _optionHandler.OpenQuickSearchInNewTab; }
        }

        /// <summary>
        /// Gets the tab after opening.
        /// </summary>
        /// <value>The edit tab after opening.</value>
        public bool EditTabAfterOpening
        {
            get { return _optionHandler.EditTabAfterOpening; }
        }

        /// <summary>
        /// Gets the clipboard gallery actions.
        /// </summary>
        /// <value>The clipboard gallery actions.</value>
        public string ClipboardGalleryActions
        {
            get { return _optionHandler.ClipboardGalleryActions; }
        }

        /// <summary>
        /// Gets the quick start gallery actions.
        /// </summary>
        /// <value>The quick start gallery actions.</value>
        public string QuickStartGalleryActions
        {
            get { return _optionHandler.QuickStartGalleryActions; }
        }
        
        /// <summary>
        /// Gets the password list grid width.
        /// </summary>
        /// <value>The password list grid width.</value>
        public double PasswordListGridWidth
        {
            get { return _optionHandler.PasswordListGridWidth; }
        }

        /// <summary>
        /// Gets the document list grid width.
        /// </summary>
        /// <value>The document list grid width.</value>
        public double DocumentListGridWidth
        {
            get { return _optionHandler.DocumentListGridWidth; }
        }

        /// <summary>
        /// Gets the organisation unit list grid width.
        /// </summary>
        /// <value>The organisation unit list grid width.</value>
        public double OrganisationUnitListGridWidth
        {
            get { return _optionHandler.OrganisationUnitListGridWidth; }
        }

        /// <summary>
        /// Gets the record expired show days.
        /// </summary>
        /// <value>The record expired show days.</value>
        public int RecordExpiredShowDays
        {
            get { return _optionHandler.RecordExpiredShowDays; }
        }

        /// <summary>
        /// Gets the role list grid width.
        /// </summary>
        /// <value>The role list grid width.</value>
        public double RoleListGridWidth
        {
            get { return _optionHandler.RoleListGridWidth; }
        }

        /// <summary>
        /// Gets the formular list grid width.
        /// </summary>
        /// <value>The formular list grid width.</value>
        public double FormularListGridWidth
        {
            get { return _optionHandler.FormularListGridWidth; }
        }

        /// <summary>
        /// Gets the applications list grid width.
        /// </summary>
        /// <value>The applications list grid width.</value>
        public double ApplicationsListGridWidth
        {
            get { return _optionHandler.ApplicationsListGridWidth; }
        }
        
        /// <summary>
        /// Gets the password UI orientation.
        /// </summary>
        /// <value>The password UI orientation.</value>
        public OptionListDefaults.ReadingAreaOrientation PasswordUiOrientation
        {
            get { return _optionHandler.PasswordUiOrientation; }
        }

        /// <summary>
        /// Gets the organisation unit UI orientation.
        /// </summary>
        /// <value>The organisation unit UI orientation.</value>
        public OptionListDefaults.ReadingAreaOrientation OrganisationUnitUiOrientation
        {
            get { return _optionHandler.OrganisationUnitUiOrientation; }
        }

        /// <summary>
        /// Gets the notification UI orientation.
        /// </summary>
        /// <value>The notification UI orientation.</value>
        public OptionListDefaults.ReadingAreaOrientation NotificationUiOrientation
        {
            get { return _optionHandler.NotificationUiOrientation; }
        }

        /// <summary>
        /// Gets the role UI orientation.
        /// </summary>
        /// <value>The role UI orientation.</value>
        public OptionListDefaults.ReadingAreaOrientation RoleUiOrientation
        {
            get { return _optionHandler.RoleUiOrientation; }
        }

        /// <summary>
        /// Gets the formular UI orientation.
        /// </summary>
        /// <value>The formular UI orientation.</value>
        public OptionListDefaults.ReadingAreaOrientation FormularUiOrientation
        {
            get { return _optionHandler.FormularUiOrientation; }
        }

        /// <summary>
        /// Gets the document UI orientation.
        /// </summary>
        /// <value>The document UI orientation.</value>
        public OptionListDefaults.ReadingAreaOrientation DocumentUiOrientation
        {
            get { return _optionHandler.DocumentUiOrientation; }
        }

        /// <summary>
        /// Gets the clear user input field after add.
        /// </summary>
        /// <value>The clear user input field after add.</value>
        public bool ClearUserInputFieldAfterAdd
        {
            get { return _optionHandler.ClearUserInputFieldAfterAdd; }
        }

        /// <summary>
        /// Gets the data search sequential add mode.
        /// </summary>
        /// <value>The data search sequential add mode.</value>
        public bool DataSearchSequentialAddMode
        {
            get { return _optionHandler.DataSearchSequentialAddMode; }
        }

        /// <summary>
        /// Gets the quick view show password value.
        /// </summary>
        /// <value>The quick view show password value.</value>
        public bool QuickViewShowPasswordValue
        {
            get { return _optionHandler.QuickViewShowPasswordValue; }
        }

        /// <summary>
        /// Gets or sets the width of the filter panel.
        /// </summary>
        /// <value>The width of the filter panel.</value>
        public double FilterPanelWidth
        {
            get { return _optionHandler.FilterPanelWidth; }
            // Setting this writes through to the handler, so the change applies to every user of
            // this session's helper.
            set { _optionHandler.FilterPanelWidth = value; }
        }

        /// <summary>
        /// Gets or sets the password list grid columns.
        /// </summary>
        /// <value>The password list grid columns.</value>
        public List<GridColumnOptions> PasswordListGridColumns
        {
            get { return _optionHandler.PasswordListGridColumns; }
            // The list is stored as given; later changes to the same list object are seen by the
            // handler too.
            set { _optionHandler.PasswordListGridColumns = value; }
        }

        /// <summary>
        /// Gets or sets the document list grid columns.
        /// </summary>
        /// <value>The document list grid columns.</value>
        public List<GridColumnOptions> DocumentListGridColumns
        {
            get { return _optionHandler.DocumentListGridColumns; }
            set { _optionHandler.DocumentListGridColumns = value; }
        }

        /// <summary>
        /// Gets or sets the formular list grid columns.
        /// </summary>
        /// <value>The formular list grid columns.</value>
        public List<GridColumnOptions> FormularListGridColumns
        {
            get { return _optionHandler.FormularListGridColumns; }
            set { _optionHandler.FormularListGridColumns = value; }
        }

        /// <summary>
        /// Gets or sets the applications list grid columns.
        /// </summary>
        /// <value>The applications list grid columns.</value>
        public List<GridColumnOptions> ApplicationsListGridColumns
        {
            get { return _optionHandler.ApplicationsListGridColumns; }
            set { _optionHandler.ApplicationsListGridColumns = value; }
        }

        /// <summary>
        /// Gets or sets the role list grid columns.
        /// </summary>
        /// <value>The role list grid columns.</value>
        public List<GridColumnOptions> RoleListGridColumns
        {
            get { return _optionHandler.RoleListGridColumns; }
            set { _optionHandler.RoleListGridColumns = value; }
        }
        /// <summary>
        /// Gets the reading area profile image size.
        /// </summary>
        /// <value>The reading area profile image size.</value>
        public double ReadingAreaProfileImageSize
        {
            get { return _optionHandler.ReadingAreaProfileImageSize; }
        }

        /// <summary>
        /// Gets the reading area minimum height.
        /// </summary>
        /// <value>The reading area minimum height.</value>
        public double ReadingAreaMinHeight
        {
            get { return _optionHandler.ReadingAreaMinHeight; }
        }

        /// <summary>
        /// Gets the header size of the reading area header.
        /// </summary>
        /// <value>The header size of the reading area header.</value>
        public double ReadingAreaHeaderSize
        {
            get { return _optionHandler.ReadingAreaHeaderSize; }
        }

        /// <summary>
        /// Gets or sets the password module last document ids.
        /// </summary>
        /// <value>The password module last document ids.</value>
        public List<DocumentOption> PasswordModuleLastDocuments
        {
            get { return _optionHandler.PasswordModuleLastDocuments; }
            set { _optionHandler.PasswordModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the document module last document ids.
        /// </summary>
        /// <value>The document module last document ids.</value>
        public List<DocumentOption> DocumentModuleLastDocuments
        {
            get { return _optionHandler.DocumentModuleLastDocuments; }
            set { _optionHandler.DocumentModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the logbook module last document ids.
        /// </summary>
        /// <value>The logbook module last document ids.</value>
        public List<DocumentOption> LogbookModuleLastDocuments
        {
            get { return _optionHandler.LogbookModuleLastDocuments; }
            set { _optionHandler.LogbookModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the notification module last document ids.
        /// </summary>
        /// <value>The notification module last document ids.</value>
        public List<DocumentOption> NotificationModuleLastDocuments
        {
            get { return _optionHandler.NotificationModuleLastDocuments; }
            set { _optionHandler.NotificationModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the organisation unit module last document ids.
        /// </summary>
        /// <value>The organisation unit module last document ids.</value>
        public List<DocumentOption> OrganisationUnitModuleLastDocuments
        {
            get { return _optionHandler.OrganisationUnitModuleLastDocuments; }
            set { _optionHandler.OrganisationUnitModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the role module last document ids.
        /// </summary>
        /// <value>The role module last document ids.</value>
        public List<DocumentOption> RoleModuleLastDocuments
        {
            get { return _optionHandler.RoleModuleLastDocuments; }
            set { _optionHandler.RoleModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the formular module last document ids.
        /// </summary>
        /// <value>The formular module last document ids.</value>
        public List<DocumentOption> FormularModuleLastDocuments
        {
            get { return _optionHandler.FormularModuleLastDocuments; }
            set { _optionHandler.FormularModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the application module last document ids.
        /// </summary>
        /// <value>The application module last document ids.</value>
        public List<DocumentOption> ApplicationModuleLastDocuments
        {
            get { return _optionHandler.ApplicationModuleLastDocuments; }
            set { _optionHandler.ApplicationModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the password reset module last document ids.
        /// </summary>
        /// <value>The password reset module last document ids.</value>
        public List<DocumentOption> PasswordResetModuleLastDocuments
        {
            get { return _optionHandler.PasswordResetModuleLastDocuments; }
            set { _optionHandler.PasswordResetModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the discovery service module last document ids.
        /// </summary>
        /// <value>The discovery service module last document ids.</value>
        public List<DocumentOption> DiscoveryServiceModuleLastDocuments
        {
            get { return _optionHandler.DiscoveryServiceModuleLastDocuments; }
            set { _optionHandler.DiscoveryServiceModuleLastDocuments = value; }
        }

        /// <summary>
        /// Gets or sets the last used module.
        /// </summary>
        /// <value>The last module.</value>
        public string LastModule
        {
            get { return _optionHandler.LastModule; }
            set { _optionHandler.LastModule = value; }
        }

        /// <summary>
        /// Gets or sets whether the client runs an AD sync after an AD import.
        /// </summary>
        public bool? ActiveDirectorySyncAfterImport
        {
            // Null means the choice has not been set, as distinct from an explicit true or false.
            get { return _optionHandler.ActiveDirectorySyncAfterImport; }
            set { _optionHandler.ActiveDirectorySyncAfterImport = value; }
        }

        /// <summary>
        /// Gets the width of the tab header.
        /// </summary>
        /// <value>The width of the tab header.</value>
        public double TabHeaderWidth
        {
            get { return _optionHandler.TabHeaderWidth; }
        }

        /// <summary>
        /// Gets or sets the last generator configuration.
        /// </summary>
        /// <value>The last generator configuration.</value>
        public string LastGeneratorConfiguration
        {
            get { return _optionHandler.LastGeneratorConfiguration; }
            set { _optionHandler.LastGeneratorConfiguration = value; }
        }

        /// <summary>
        /// Gets the last offline viewer export configuration.
        /// </summary>
        /// <value>The last offline viewer export configuration.</value>
        public string LastOfflineViewerExportConfiguration
        {
            get { return _optionHandler.LastOfflineViewerExportConfiguration; }
        }
        
        /// <summary>
        /// Gets the single sign on animation.
        /// </summary>
        /// <value>
        /// The single sign on animation.
        /// </value>
        public bool EnableSsoAnimation
        {
            get { return _optionHandler.EnableSsoAnimation; }
        }

        public bool OnlyShowPkiValidCertificates
        {
            get { return _optionHandler.OnlyShowPkiValidCertificates; }
        }

        /// <summary>
        /// Gets the maximum allowed documetn size to upload in Mega Bytes (MB)
        /// </summary>
        public int MaxDocumentSizeMb
        {
            get { return _optionHandler.MaxDocumentSizeMb; }
        }

        /// <summary>
        /// Gets the list of allowed Document file types.
        /// </summary>
        public string AllowedDocumentTypes
        {
            get { return _optionHandler.AllowedDocumentTypes; }
        }

        /// <summary>
        /// Get the value indication whether a <see cref="JalrotorNotification"/> should be marked as readed
        /// if opened first time.
        /// </summary>
        public bool MarkNotificationAsReadOnOpen
        {
            get { return _optionHandler.MarkNotificationAsReadOnOpen; }
        }

        /// <summary>
        /// Gets the maximum loaded record count.
        /// </summary>
        public int InitialLoadedRecordCount
        {
            get { return _optionHandler.InitialLoadedRecordCount; }
        }

        /// <summary>
        /// Gets the RealtimeRefreshOption for <see cref="JalrotorNotification"/>.
        /// </summary>
        public bool RealtimeRefreshNotifications
        {
            get { return _optionHandler.RealtimeRefreshNotifications; }
        }

        /// <summary>
        /// Can the client search for updates.
        /// </summary>
        public bool CanSearchForUpdate
        {
            get { return _optionHandler.CanSearchForUpdate; }
        }

        /// <summary>
        /// Enable the request data right reason.
        /// </summary>
        public bool EnableRequestDataRightReason
        {
            get { return _optionHandler.EnableRequestDataRightReason; }
        }

        /// <summary>
        /// Gets the print font size.
        /// </summary>
        public int PrintFontSize
        {
            get { return _optionHandler.PrintFontSize; }
        }

        public JalrotorOptionGroup GetOptionGroupForResource(string resource)
        {
            return _optionHandler.GetOptionGroupForResource(resource);
        }
    }
}
