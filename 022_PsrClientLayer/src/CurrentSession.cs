using System;
using System.Collections.Generic;
using AlleRo;
using PsrClientLayer.Annotations;
using QuaveVia.PsrService;
using PsrClientLayer.Handler;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrClientLib;
using PsrLicenseLib;
using PrisaRio;
using PsrServiceClientLayer.Service;
using PsrServiceHelperLib;
using PsrKeyLib;

namespace PsrClientLayer
{
    /// <summary>
    /// Die sicherheitskritischen Daten einer Sitzung (benötigt als static, nachdem Logouts, gleichzeitig mit einem dadurch erzeugten Fehler, passieren und ein GC Zugriff zu früh aufräumt)
    /// </summary>
    public class CurrentSession
    {
        #region static

        public static event EventHandler OnLoggedOut;

        public static Func<SessionId> OnSessionIdRequest;
        public static Func<PsrKeyHelper> OnKeyRequest;

        #endregion

        #region Private Felder

        private CurrentSession
        (
            SessionId sessionId,
            ApplicationType applicationType,
            IApplicationSettings settings,
            Action saveSettings,
            Func<IApplicationSettings> loadSettings
        )
        {
            _sessionId = sessionId;
            _applicationType = applicationType;
            _settings = settings;
            Debug = settings?.Debug ?? false;
            _aggregators = new SessionAggregators();
            _saveApplicationSettings = saveSettings;
            _loadApplicationSettings = loadSettings;
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Wenn eine User-Session unefolgreich aufgebaut wird, muss der Logout-Button erscheinen
        /// </summary>
        private static void RaiseLogoutEvent()
        {
            OnLoggedOut?.Invoke(null, EventArgs.Empty);
        }
        #endregion

        #region public Properties

        private readonly SessionAggregators _aggregators;

        private readonly ApplicationType _applicationType;

        /// <summary>
        /// Verbindung zum Server
        /// </summary>
        private Connection _connection;

        private readonly SessionId _sessionId;

        private readonly IApplicationSettings _settings;

        private readonly Action _saveApplicationSettings;

        private readonly Func<IApplicationSettings> _loadApplicationSettings;

        private static Dictionary<SessionId, CurrentSession> Sessions { get; } = new Dictionary<SessionId, CurrentSession>();

        private static object SessionsLockToken { get; } = new object();

        /// <summary>
        /// API only, it is used to start the application in debug mode
        /// </summary>
        public static bool Debug { get; private set; }
               
        /// <summary>
        /// The session is keyed by whatever OnSessionIdRequest returns, so that delegate must be
        /// assigned first. Dictionary.Add throws when a session with the same id already exists.
        /// </summary>
        public static void CreateSession(
            ApplicationType applicationType,
            IApplicationSettings settings,
            Action saveSettings,
            Func<IApplicationSettings> loadSettings
        )
        {
            lock (SessionsLockToken)
            {
                var userData = OnSessionIdRequest?.Invoke();

                if (userData == null)
                {
                    throw new InvalidOperationException("OnSessionIdRequest wurde noch nicht zugewiesen. Dies muss vor dem Aufruf von CreateSession passieren!");
                }

                // Only the entry is created here. The connection is attached later through
                // RegisterConnectionWithSession, and until then the connection-based properties
                // return null.
                Sessions.Add(userData, new CurrentSession(userData, applicationType, settings, saveSettings, loadSettings));
            }
        }

        [CanBeNull]
        public static SessionId GetSessionIdForConnection(Connection connection)
        {
            // This scan reads Sessions without taking SessionsLockToken, unlike the other lookups.
            // The result is null when no session holds the given connection.
            foreach (var session in Sessions)
            {
                if (session.Value._connection == connection)
                {
                    return session.Key;
                }
            }

            return null;
        }

        public static void CreateSession(
            SessionId id,
            ApplicationType applicationType,
            IApplicationSettings settings,
            Action saveSettings,
            Func<IApplicationSettings> loadSettings
        )
        {
            lock (SessionsLockToken)
            {
                // The message matches the parameterless overload, but here it means the caller
                // passed a null id.
                if (id == null)
                {
                    throw new InvalidOperationException("OnSessionIdRequest wurde noch nicht zugewiesen. Dies muss vor dem Aufruf von CreateSession passieren!");
                }

                Sessions.Add(id, new CurrentSession(id, applicationType, settings, saveSettings, loadSettings));
            }
        }

        /// <summary>
        /// GetSession returns null for an unknown id, so the session must be created before a
        /// connection is registered. Otherwise setting _connection throws a NullReferenceException
        /// after the close callback has already been attached.
        /// </summary>
        internal static void RegisterConnectionWithSession(SessionId sessionId, Connection connection)
        {
            // The closure captures this session's id, so a closed connection logs out its own
            // session and not whichever session is current at that time.
            connection.OnConnectionClose = () => OnConnectionClose(sessionId);
            GetSession(sessionId)._connection = connection;
        }

        public static bool HasSession(SessionId sessionId)
        {
            lock (SessionsLockToken)
            {
                return Sessions.ContainsKey(sessionId);
            }
        }

        private static void OnConnectionClose(SessionId sessionId)
        {
            // IsSessionCreated checks only the current session from OnSessionIdRequest, not
            // sessionId. When there is no current session the close is ignored.
            if (!IsSessionCreated)
            {
                return;
            }

            try
            {
                // Logout throws InvalidOperationException when sessionId is not the current
                // session or is no longer registered. This catch turns that case into a trace
                // entry.
                Logout(sessionId, true);
            }
            catch (InvalidOperationException ex)
            {
                //User has a different sessionID then the current one. Assume that this session was the one with the lost connection and ignore it.
                PsrTrace.ReportMessage(null, $"Exception on CurrentSession ConnectionClose", ex, PsrTraceCategories.TracingNotForwardedAndNotStoredInDb);
            }
        }

        /// <summary>
        /// A null argument falls back to the current session id. An unknown or unresolvable id
        /// gives null, never an exception.
        /// </summary>
        private static CurrentSession GetSession(SessionId sessionId = null)
        {
            lock (SessionsLockToken)
            {
                var id = sessionId ?? OnSessionIdRequest?.Invoke();
                if (id == null || !Sessions.ContainsKey(id))
                {
                    return null;
                }
                return Sessions[id];
            }
        }

        /// <summary>
        /// Only the current session may be logged out, unless no current id can be resolved. The
        /// entry is removed under the lock, while the cleanup runs outside it, so a slow cleanup
        /// does not block other session lookups.
        /// </summary>
        public static void Logout(SessionId sessionId, bool raiseLogoutEvent = false)
        {
            CurrentSession curSession;
            lock (SessionsLockToken)
            {
                var curUserData = OnSessionIdRequest?.Invoke();
                if (curUserData != null && !curUserData.Equals(sessionId))
                {
                    //Werden hier mit ConnectionClose probleme bekommen, da die dann dennoch auftretende Meldung immer am userData vorbeigehen würde.
                    throw new InvalidOperationException("Versuch, eine Sitzung zu schließen, die nicht die Eigene ist!");
                }

                if (!Sessions.ContainsKey(sessionId))
                {
                    throw new InvalidOperationException("Invalid sessionID!");
                }

                curSession = Sessions[sessionId];
                Sessions.Remove(sessionId);
            }

            // The instance cleanup runs before the logout event is raised, so listeners already
            // see the cached data cleared.
            curSession?.Logout();

            if (raiseLogoutEvent)
            {
                RaiseLogoutEvent();
            }
        }

        /// <summary>
        /// Each step uses _sessionId and not the current session, so cleaning up a background
        /// session leaves the others untouched. The finally block closes the handler session even
        /// when a cleanup step throws.
        /// </summary>
        private void Logout()
        {
            try
            {
                var handlerSession = HandlerManager.GetSession(_sessionId);

                //RealtimeConnection schließt nun die Verbindung. Achtung: nicht die Session schließen
                handlerSession?.RealtimeConnection?.CloseConnection();

                var userId = handlerSession?.CurrentUserId ?? Guid.Empty;
                // Grid options are saved only for a known user. A failed save is traced and does
                // not stop the rest of the cleanup.
                if (userId != Guid.Empty)
                {
                    try
                    {
                        // This has to happen before GridOptionsCache.DisposeInstance further down,
                        // because the save needs the live cache instance.
                        var gridOptionsCache = GridOptionsCache.GetInstance(_sessionId);
                        gridOptionsCache.SaveCacheToServer(userId);
                    }
                    catch (Exception ex)
                    {
                        PsrTrace.ReportMessage(handlerSession?.Connection?.DatabaseName, $"SaveCacheToServer({userId})", ex, PsrTraceCategories.TracingNotForwardedAndNotStoredInDb);
                    }
                }

                //Singletons DisposeEvents:
                SingletonOrganisationUnitNodesList.DisposeInstance(_sessionId);
                SingletonRolesList.DisposeInstance(_sessionId);
                SingletonTagsList.DisposeInstance(_sessionId);
                SingletonActiveDirectoryProfilesList.DisposeInstance(_sessionId);
                SingletonFileIcons.DisposeInstance(_sessionId);
                SingletonFileTypeDescription.DisposeInstance(_sessionId);
                SingletonSystemTaskList.DisposeInstance(_sessionId);
                SingletonDataImages.DisposeInstance(_sessionId);

                //Singletons without a registered DisposeEvents():
                GridOptionsCache.DisposeInstance(_sessionId);
                OrganisationUnitHelper.ClearLocalImageCache(_sessionId);

                //Non Singletons
                handlerSession?.OptionHandler.ClearCache();
                handlerSession?.OrganisationUnitHandler.ClearLocalImageCache();
            }
            finally
            {
                HandlerManager.CloseSession(_sessionId);
            }
        }

        /// <summary>
        /// Wenn dieser Wert von Interesse ist, geht das eigentliche Initialisieren wohl fehl, da Connection nicht aufgebaut wurde.
        /// </summary>
        public static bool IsSessionCreated => GetSession(null) != null;

        /// <summary>
        /// API Only.
        /// </summary>
        public static JalrotorOrganisationUnitUser User => GetSession(null)?._connection?.IsLoggedIn == true ? GetSession(null)?._connection.CurrentUser : null;

        public static JalrotorOrganisationUnitUser GetCurrentUser(SessionId sessionId)
        {
            return GetSession(sessionId)?._connection?.IsLoggedIn == true ? GetSession(sessionId)?._connection.CurrentUser : null;
        }

        /// <summary>
        /// This has no ?. after _connection, so it throws when the session exists but no connection
        /// has been registered yet. LicenseModuleList below behaves the same way.
        /// </summary>
        public static JalrotorOrganisationUnitGroup ParentGroup => GetSession(null)?._connection.IsLoggedIn == true ? GetSession(null)?._connection.ParentGroup : null;

        internal static UserKey CurrentUserKey => GetSession(null)?._connection?.IsLoggedIn == true ? GetSession(null)?._connection.CurrentUserKey : null;        

        public static string DatabaseName => GetSession(null)?._connection?.IsLoggedIn == true ? GetSession(null)?._connection.DatabaseName : null;

        public static string HostIp => GetSession(null)?._connection?.IsLoggedIn == true ? GetSession(null)?._connection.HostIp : null;

        /// <summary>
        ///     API Only. Gibt die Liste der vom Server zurückgelieferten LicenseModule zurück.
        /// </summary>
        public static List<Modules> LicenseModuleList => GetSession(null)?._connection.IsLoggedIn == true ? GetSession(null)?._connection.LicenseModuleList : null;

        /// <summary>
        /// This has no ?. on CurrentUserKey, so a logged-in connection without a user key throws.
        /// </summary>
        internal static TorsaRo.RSA.JalrotorRsa CurrentUserRsa => GetSession(null)?._connection?.IsLoggedIn == true ? GetSession(null)?._connection.CurrentUserKey.GetRsa() : null;

        #endregion

        #region Sonstiges

        /// <summary>
        /// The load delegate's return value is discarded. It has to update the stored _settings
        /// object in place for the caller to see fresh values. The cast throws InvalidCastException
        /// when the settings are of a different type than T.
        /// </summary>
        public static T GetSettings<T>(SessionId sessionId = null) where T : IApplicationSettings
        {
            var session = GetSession(sessionId);
            if (session == null)
            {
                return default;
            }

            session._loadApplicationSettings?.Invoke();

            return (T)session._settings;
        }

        /// <summary>
        /// Any exception, including one from HasModule, is traced and reported as the module being
        /// absent.
        /// </summary>
        public static bool HasLicenseModule(Modules module, SessionId sessionId = null)
        {
            try
            {
                var connection = GetSession(sessionId)?._connection;
                if (connection is not { IsLoggedIn: true })
                {
                    return false;
                }

                return connection.HasModule(module);
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage("", "Exception on HasLicenseModule", ex, PsrTraceCategories.Data | PsrTraceCategories.WpfAndUi);
                return false;
            }
        }

        public static string GetLicenseEdition(SessionId sessionId)
        {
            // This throws NullReferenceException for an unknown session or a missing connection,
            // unlike the other getters.
            return GetSession(sessionId)._connection.LicenseEditon;
        }

        public static void SaveSettings(SessionId sessionId = null)
        {
            var session = GetSession(sessionId);

            session?._saveApplicationSettings?.Invoke();
        }

        #endregion

        /// <summary>
        /// The update happens only when the user is logged in and has the same Id. Any other user
        /// is ignored without notice. A session that exists but has no connection throws
        /// NullReferenceException.
        /// </summary>
        public static void UpdateUser(SessionId sessionId, JalrotorOrganisationUnitUser user)
        {
            var session = GetSession(sessionId);
            if (session == null)
            {
                return;
            }

            if (!session._connection.IsLoggedIn || session._connection.CurrentUser.Id != user.Id)
            {
                return;
            }

            session._connection.UpdateCurrentUser(user);
        }

        /// <summary>
        /// This falls back to ApplicationType.None when there is no current session.
        /// </summary>
        internal static ApplicationType ApplicationType => GetSession(null)?._applicationType ?? ApplicationType.None;

        public static PsrMaintenanceServiceLayer.HealthStatus HealthStatusService => GetSession(null)?._connection?.HealthStatusChecker;

        /// <summary>
        /// This is null when there is no current session, so callers must check it before they
        /// subscribe or publish.
        /// </summary>
        public static SessionAggregators Aggregators => GetSession(null)?._aggregators;
    }

    /// <summary>
    /// Each instance holds one aggregator per event kind, and a new instance is created for every
    /// session. Subscriptions therefore stay within their own session and go away when the session
    /// does.
    /// </summary>
    public class SessionAggregators
    {
        private readonly JalrotorEventAggregator _addEventAggregator;
        private readonly JalrotorEventAggregator _editEventAggregator;
        private readonly JalrotorEventAggregator _removeEventAggregator;
        private readonly JalrotorEventAggregator _rightChangedEventAggregator;
        private readonly JalrotorEventAggregator _refreshListAggregator;

        internal SessionAggregators()
        {
            _addEventAggregator = new JalrotorEventAggregator();
            _editEventAggregator = new JalrotorEventAggregator();
            _removeEventAggregator = new JalrotorEventAggregator();
            _rightChangedEventAggregator = new JalrotorEventAggregator();
            _refreshListAggregator = new JalrotorEventAggregator();
        }

        #region Subscribe

        /// <summary>
        /// Méthode appelée par les objets de type DetailControlBaseForEventAggregator
        /// Dans leur Ctor pour les notifier au 'JalrotorEventAggregator' lors d'un Add
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="action"></param>
        public void SubscribeAddEvent<TEvent>(Action<TEvent> action)
        {
            _addEventAggregator.Subscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        /// <summary>
        /// Méthode appelée par les objets de type DetailControlBaseForEventAggregator
        /// Dans leur Ctor pour les notifier au 'JalrotorEventAggregator' lors d'un Edit
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="action"></param>
        public void SubscribeEditEvent<TEvent>(Action<TEvent> action)
        {
            _editEventAggregator.Subscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        /// <summary>
        /// Méthode appelée par les objets de type DetailControlBaseForEventAggregator
        /// Dans leur Ctor pour les notifier au 'JalrotorEventAggregator' lors d'un Remove
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="action"></param>
        public void SubscribeRemoveEvent<TEvent>(Action<TEvent> action)
        {
            _removeEventAggregator.Subscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        /// <summary>
        /// Méthode appelée par les objets souhatant se faire notifier lors d' un changement de droits
        /// généralement la TreeView
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="action"></param>
        public void SubscribeRightChangedEvent<TEvent>(Action<TEvent> action)
        {
            _rightChangedEventAggregator.Subscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        public void SubscribeRefreshListEvent(Action<string> action)
        {
            _refreshListAggregator.Subscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        #endregion

        #region UnSubscribe

        /// <summary>
        /// Méthode appelée par les objets de type DetailControlBaseForEventAggregator
        /// dans leur Dispose() pour ne plus être notifier du JalrotorEventAggregator lors
        /// d'un Add
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="action"></param>
        public void UnSubscribeAddEvent<TEvent>(Action<TEvent> action)
        {
            _addEventAggregator.UnSubscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        /// <summary>
        /// Méthode appelée par les objets de type DetailControlBaseForEventAggregator
        /// Dans leur Dispose() pour ne plus être notifier du JalrotorEventAggregator lors
        /// d'un Edit
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="action"></param>
        public void UnSubscribeEditEvent<TEvent>(Action<TEvent> action)
        {
            _editEventAggregator.UnSubscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        /// <summary>
        /// Méthode appelée par les objets de type DetailControlBaseForEventAggregator
        /// Dans leur Dispose() pour ne plus être notifier du JalrotorEventAggregator lors
        /// lors d'un Remove
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="action"></param>
        public void UnSubscribeRemoveEvent<TEvent>(Action<TEvent> action)
        {
            _removeEventAggregator.UnSubscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        /// <summary>
        /// Méthode appelée par les objets de type DetailControlBaseForEventAggregator
        /// dans leur Dispose() pour ne plus faire notifier par le prog. serveur ,lors d'un changement
        /// de droit
        /// </summary>
        /// <typeparam name="TEvent"></typeparam>
        /// <param name="action"></param>
        public void UnSubscribeRightChangedEvent<TEvent>(Action<TEvent> action)
        {
            _rightChangedEventAggregator.UnSubscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        public void UnSubscribeRefreshListEvent(Action<string> action)
        {
            _refreshListAggregator.UnSubscribe(action ?? throw new ArgumentNullException(nameof(action)));
        }

        #endregion

        #region Publish

        /// <summary>
        /// Méthode appelée par les objets personnalisable du EditPanel
        /// ou de une nouvelle indéfinie uniquement pour les classes avec
        /// une interface de type 'IDataListControl'  lors d' un add
        /// Mais sert aussi pour informer gridIUploadControl pour l'ajout pour ICollectionControl
        ///  TreeImageCollectionControl implements IDataChangingNotify  et IDataLastUpdateChanged !
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="publishObject"></param>
        public void PublishAddEvent(SessionId sessionId, object publishObject)
        {
            // sessionId is only checked for null here. Publishing always goes through this
            // instance's aggregator, whatever session id is passed in.
            if (sessionId == null)
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            if (publishObject == null)
            {
                throw new ArgumentNullException(nameof(publishObject));
            }

            _addEventAggregator.Publish(publishObject);
        }

        /// <summary>
        /// Méthode appelée par les objets RelationAssignControl lors
        /// l'ajout de Relation :
        /// Publie une liste d' objet de type : ObjectRelation
        /// La List représente les parent Object l'objet qui se trouve
        /// sur la liste principale
        /// La List est ensuite recupérer par l' objet à modifier
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sessionId"></param>
        /// <param name="publishObjects"></param>
        public void PublishRemoveEvents<T>(SessionId sessionId, IList<T> publishObjects)
        {
            if (sessionId == null)
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            if (publishObjects == null)
            {
                throw new ArgumentNullException(nameof(publishObjects));
            }

            foreach (var publishObject in publishObjects)
            {
                PublishRemoveEvent(sessionId, publishObject);
            }
        }

        /// <summary>
        /// Méthode appelée par les de type DetailControlBaseForEventAggregator
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="publishObject"></param>
        public void PublishRemoveEvent(SessionId sessionId, object publishObject)
        {
            if (sessionId == null)
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            if (publishObject == null)
            {
                throw new ArgumentNullException(nameof(publishObject));
            }

            _removeEventAggregator.Publish(publishObject);
        }

        /// <summary>
        /// Méthode appelée par les objets de type DetailControlBaseForEventAggregator
        /// Publie le message lors d'un Edit
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="publishObject"></param>
        public void PublishEditEvent(SessionId sessionId, object publishObject)
        {
            if (sessionId == null)
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            if (publishObject == null)
            {
                throw new ArgumentNullException(nameof(publishObject));
            }

            _editEventAggregator.Publish(publishObject);
        }

        /// <summary>
        /// Aufruf erfogt aus Class DetailRightControl  In Save-Message
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="publishObject"></param>
        /// <param name="isServerCallback"></param>
        internal void PublishRightChangedEvent(SessionId sessionId, object publishObject, bool isServerCallback = false)
        {
            if (sessionId == null)
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            if (publishObject == null)
            {
                throw new ArgumentNullException(nameof(publishObject));
            }

            // Local subscribers are always notified first. The handler relay below applies only to
            // local changes, so an event that came from the server is not sent back.
            _rightChangedEventAggregator.Publish(publishObject);

            if (isServerCallback)
            {
                return;
            }

            Console.WriteLine(@"A Callback-Channel for PublishRightChangedEvent is not implemented yet.");

            // Only a DataRightChangedEvent is passed on to the right handler. Other payloads reach
            // local subscribers only.
            if (publishObject is not DataRightChangedEvent changedEvent)
            {
                return;
            }

            HandlerManager.GetSession(sessionId)?.RightHandler.PublishDataRightUpdated(changedEvent);
        }

        public void PublishRefreshListEvent(SessionId sessionId, string publishObject)
        {
            if (sessionId == null)
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            if (publishObject == null)
            {
                throw new ArgumentNullException(nameof(publishObject));
            }

            _refreshListAggregator.Publish(publishObject);
        }

        #endregion
    }
}
