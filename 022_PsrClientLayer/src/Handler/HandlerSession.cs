/*
 * Bundles one server connection with the set of handlers that work over it, all built with the
 * same session id and connection. The constructor creates every handler and records it in an
 * internal list. InitializeHandlerLinks then walks that list, so it runs only after every handler
 * exists. Close walks the same list to close each handler, then unregisters the connection's
 * callbacks, disposes the connection and clears it, logging those two steps' failures instead of
 * throwing. The expected order is construct, InitializeHandlerLinks, use, Close. After Close,
 * every member that reads Connection fails.
 */
using System;
using System.Collections.Generic;

using MiriTra;

using PrisaRio;

using PsrServiceClientLayer.Service;

using SessionId = PsrClientLayer.Handler.SessionId;
using UserKey = PsrClientLib.UserKey;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("JalneRio")]

namespace PsrClientLayer.Handler
{
    internal class HandlerSession
    {
        /// <summary>
        /// Holds the handlers in construction order; InitializeHandlerLinks and Close both iterate
        /// this list, so a handler missing from it is never linked or closed.
        /// </summary>
        private readonly List<HandlerBase> _handlerList = new List<HandlerBase>();

        /// <summary>
        /// The setter is private so that Close can set it to null. After that, CurrentAuthOptions,
        /// CurrentUserId, CurrentUserKey and Initialize throw NullReferenceException.
        /// </summary>
        internal Connection Connection { get; private set; }

        public ActiveDirectoryHandler ActiveDirectoryHandler { get; }

        public ApplicationHandler ApplicationHandler { get; }

        public AuthHandler AuthHandler { get; }

        public AuthManagingHandler AuthManagingHandler { get; }

        public CallbackHandler CallbackHandler { get; }

        public ContainerHandler ContainerHandler { get; }

        public ContainerItemHandler ContainerItemHandler { get; }

        public DataBindingHandler DataBindingHandler { get; }

        public DocumentHandler DocumentHandler { get; }

        public EmailHandler EmailHandler { get; }

        public FileHandler FileHandler { get; }

        public FormularHandler FormularHandler { get; }

        public ForwardingRulesHandler ForwardingRulesHandler { get; }

        public ImportExportHandler ImportExportHandler { get; }

        public LogbookHandler LogbookHandler { get; }

        public MaintenanceHandler MaintenanceHandler { get; }

        public OfflineModeHandler OfflineModeHandler { get; }

        public OptionHandler OptionHandler { get; }

        public OrganisationUnitHandler OrganisationUnitHandler { get; }

        public PasswordHandler PasswordHandler { get; }

        public PolicyHandler PolicyHandler { get; }

        public ReportHandler ReportHandler { get; }

        public ReportQueryConfigHandler ReportQueryConfigHandler { get; }

        public RightHandler RightHandler { get; }

        public TemplateHandler TemplateHandler { get; }

        public RoleHandler RoleHandler { get; }

        public SealHandler SealHandler { get; }

        public ServerCallbackHandler ServerCallbackHandler { get; }

        public SystemTaskHandler SystemTaskHandler { get; }

        public TagHandler TagHandler { get; }

        public TriggerHandler TriggerHandler { get; }

        public ListFilterHandler ListFilterHandler { get; }

        public LoginLockHandler LoginLockHandler { get; }

        public PasswordResetHandler PasswordResetHandler { get; }

        public ServerKeyHandler ServerKeyHandler { get; }

        public ExpandoHandler ExpandoHandler { get; }

        public DataHandler DataHandler { get; }

        public WebViewerHandler WebViewerHandler { get; }

        public DiscoveryHandler DiscoveryHandler { get; }

        public InfoHandler InfoHandler { get; }

        public DataImageHandler DataImageHandler { get; }

        public EmailVerificationHandler EmailVerificationHandler { get; }

        /// <summary>
        /// Has no storage of its own; both get and set go straight to the connection, so the value
        /// lives and dies with the connection.
        /// </summary>
        public AuthOptionList CurrentAuthOptions { get => Connection.CurrentAuthOptions; set => Connection.CurrentAuthOptions = value; }

        public SessionId SessionId { get; }

        public Guid CurrentUserId => Connection.CurrentUserId;

        public UserKey CurrentUserKey => Connection.CurrentUserKey;

        /// <summary>
        /// Created in the constructor but never added to the handler list, so
        /// InitializeHandlerLinks and Close do not touch it.
        /// </summary>
        public RealtimeConnection RealtimeConnection { get; }

        /// <summary>
        /// Stores the id and connection first, then builds each handler with that same pair, so all
        /// handlers share one connection.
        /// </summary>
        public HandlerSession(SessionId sessionId, Connection connection)
        {
            SessionId = sessionId;
            Connection = connection;

            // Each line both sets the typed property and appends the same instance to the list; a
            // new handler needs both parts to be reachable by callers and to take part in linking
            // and closing.
            _handlerList.Add(ActiveDirectoryHandler = new ActiveDirectoryHandler(sessionId, connection));
            _handlerList.Add(ApplicationHandler = new ApplicationHandler(sessionId, connection));
            _handlerList.Add(AuthHandler = new AuthHandler(sessionId, connection));
            _handlerList.Add(AuthManagingHandler = new AuthManagingHandler(sessionId, connection));
            _handlerList.Add(CallbackHandler = new CallbackHandler(sessionId, connection));
            _handlerList.Add(ContainerHandler = new ContainerHandler(sessionId, connection));
            _handlerList.Add(ContainerItemHandler = new ContainerItemHandler(sessionId, connection));
            _handlerList.Add(DataBindingHandler = new DataBindingHandler(sessionId, connection));
            _handlerList.Add(DocumentHandler = new DocumentHandler(sessionId, connection));
            _handlerList.Add(EmailHandler = new EmailHandler(sessionId, connection));
            _handlerList.Add(FileHandler = new FileHandler(sessionId, connection));
            _handlerList.Add(FormularHandler = new FormularHandler(sessionId, connection));
            _handlerList.Add(ForwardingRulesHandler = new ForwardingRulesHandler(sessionId, connection));
            _handlerList.Add(ImportExportHandler = new ImportExportHandler(sessionId, connection));
            _handlerList.Add(LogbookHandler = new LogbookHandler(sessionId, connection));
            _handlerList.Add(MaintenanceHandler = new MaintenanceHandler(sessionId, connection));
            _handlerList.Add(OfflineModeHandler = new OfflineModeHandler(sessionId, connection));
            _handlerList.Add(OptionHandler = new OptionHandler(sessionId, connection));
            _handlerList.Add(OrganisationUnitHandler = new OrganisationUnitHandler(sessionId, connection));
            _handlerList.Add(PasswordHandler = new PasswordHandler(sessionId, connection));
            _handlerList.Add(PolicyHandler = new PolicyHandler(sessionId, connection));
            _handlerList.Add(ReportHandler = new ReportHandler(sessionId, connection));
            _handlerList.Add(ReportQueryConfigHandler = new ReportQueryConfigHandler(sessionId, connection));
            _handlerList.Add(RightHandler = new RightHandler(sessionId, connection));
            _handlerList.Add(TemplateHandler = new TemplateHandler(sessionId, connection));
            _handlerList.Add(RoleHandler = new RoleHandler(sessionId, connection));
            _handlerList.Add(SealHandler = new SealHandler(sessionId, connection));
            _handlerList.Add(ServerCallbackHandler = new ServerCallbackHandler(sessionId, connection));            
            _handlerList.Add(SystemTaskHandler = new SystemTaskHandler(sessionId, connection));
            _handlerList.Add(TagHandler = new TagHandler(sessionId, connection));
            _handlerList.Add(TriggerHandler = new TriggerHandler(sessionId, connection));
            _handlerList.Add(ListFilterHandler = new ListFilterHandler(sessionId, connection));
            _handlerList.Add(LoginLockHandler = new LoginLockHandler(sessionId, connection));
            _handlerList.Add(ExpandoHandler = new ExpandoHandler(sessionId, connection));
            _handlerList.Add(PasswordResetHandler = new PasswordResetHandler(sessionId, connection));
            _handlerList.Add(ServerKeyHandler = new ServerKeyHandler(sessionId, connection));
            _handlerList.Add(DataHandler = new DataHandler(sessionId, connection));
            _handlerList.Add(WebViewerHandler = new WebViewerHandler(sessionId, connection));
            _handlerList.Add(DiscoveryHandler = new DiscoveryHandler(sessionId, connection));
            _handlerList.Add(InfoHandler = new InfoHandler(sessionId, connection));
            _handlerList.Add(DataImageHandler = new DataImageHandler(sessionId, connection));
            _handlerList.Add(EmailVerificationHandler = new EmailVerificationHandler(sessionId, connection));
            // The realtime connection is created last, after all handlers, and does not receive
            // the session id or connection.
            RealtimeConnection = new RealtimeConnection();
        }

        /// <summary>
        /// Call once, after the constructor has finished. HandlerManager.CreateSession does this
        /// after adding the session to its dictionary and outside its lock, so other code can
        /// already look up the session before the links are set.
        /// </summary>
        public void InitializeHandlerLinks()
        {
            foreach (var item in _handlerList)
            {
                item.InitializeHandlerLinks();
            }
        }

        /// <summary>
        /// Forwards to the connection. It needs a non-null Connection, so it must not be called
        /// after Close.
        /// </summary>
        public void Initialize()
        {
            Connection.Initialize();
        }

        /// <summary>
        /// Tears down the handlers first and the connection second, so handlers still have a live
        /// connection while they close.
        /// </summary>
        public void Close()
        {
            // If one handler's Close throws, the remaining handlers are skipped. The finally block
            // still releases the connection, and the exception then propagates to the caller.
            try
            {
                foreach (var item in _handlerList)
                {
                    item.Close();
                }
            }
            finally
            {
                // The database name is read before any teardown step so that both warning messages
                // can still name the database after the connection has been changed.
                var dbName = Connection.DatabaseName;
                // Unregistering and disposing each have their own try, so a failed unregister
                // still lets the dispose run.
                try
                {
                    Connection.UnregisterCallback();
                }
                catch (Exception e)
                {
                    // The failure is only reported as a warning and is not rethrown, so Close
                    // continues.
                    PsrTrace.ReportMessage(dbName, null, e, PsrTraceCategories.Data, EscalationLevels.WarningMessage);
                }
                
                try
                {
                    Connection.Dispose();
                }
                catch (Exception e)
                {
                    PsrTrace.ReportMessage(dbName, null, e, PsrTraceCategories.Data, EscalationLevels.WarningMessage);
                }
                
                // Clearing the reference marks the session as closed. A second Close would then
                // throw when it reads Connection.DatabaseName.
                Connection = null;
            }
        }
    }
}
