/*
 * Builds one handler object per domain area, all bound to the same session id and connection, and
 * keeps them both as typed properties and in a list. HandlerManager.CreateSession constructs the
 * session, registers it under its id, then calls InitializeHandlerLinks. The user and key
 * properties read through to the shared connection.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ElnoTra;
using PelreTec.Structure;
using DalvoFen;

#endregion

namespace TelneNia.Handler
{
    internal class HandlerSession
    {
        /// <summary>
        /// Holds the same twelve instances exposed by the handler properties, so
        /// InitializeHandlerLinks can reach each one.
        /// </summary>
        private readonly List<HandlerBase> _handlerList = new List<HandlerBase>();
        /// <summary>
        /// The single connection every handler receives; HandlerManager.GetConnection hands out
        /// this same object.
        /// </summary>
        internal readonly OmConnection Connection;

        public HandlerSession(OmSessionId sessionId, OmConnection connection)
        {
            Connection = connection;

            // Every handler gets the same sessionId and connection, so all of them act as the same
            // user.
            ApplicationHandler = new ApplicationHandler(sessionId, connection);
            ContainerHandler = new ContainerHandler(sessionId, connection);
            ContainerItemHandler = new OmContainerItemHandler(sessionId, connection);
            DataBindingHandler = new DataBindingHandler(sessionId, connection);
            ExpandoHandler = new ExpandoHandler(sessionId, connection);
            OptionHandler = new OptionHandler(sessionId, connection);
            OrganisationUnitHandler = new OuHandler(sessionId, connection);
            RightHandler = new RightHandler(sessionId, connection);
            TagHandler = new TagHandler(sessionId, connection);
            PasswordHandler = new PasswordHandler(sessionId, connection);
            PolicyHandler = new PolicyHandler(sessionId, connection);
            RoleHandler = new RoleHandler(sessionId, connection);

            // A handler created above but not added here would still be reachable by its property
            // but would never have InitializeHandlerLinks called.
            _handlerList.Add(ApplicationHandler);
            _handlerList.Add(ContainerHandler);
            _handlerList.Add(ContainerItemHandler);
            _handlerList.Add(DataBindingHandler);
            _handlerList.Add(ExpandoHandler);
            _handlerList.Add(OptionHandler);
            _handlerList.Add(OrganisationUnitHandler);
            _handlerList.Add(RightHandler);
            _handlerList.Add(TagHandler);
            _handlerList.Add(PasswordHandler);
            _handlerList.Add(PolicyHandler);
            _handlerList.Add(RoleHandler);
        }

        public ApplicationHandler ApplicationHandler { get; }

        public ContainerHandler ContainerHandler { get; }

        public OmContainerItemHandler ContainerItemHandler { get; }

        /// <summary>
        /// Read from the connection on each access, not cached, so it reflects the connection's
        /// current user.
        /// </summary>
        public OmOrganisationUnitUser CurrentUser => Connection.User;

        /// <summary>
        /// Reads the connection's user, so this throws while the connection has no user.
        /// </summary>
        public Guid CurrentUserId => Connection.User.Id;

        public OmUserKey CurrentUserKey => Connection.UserKey;

        public DataBindingHandler DataBindingHandler { get; }

        public ExpandoHandler ExpandoHandler { get; }

        public OptionHandler OptionHandler { get; }

        public OuHandler OrganisationUnitHandler { get; }

        public RoleHandler RoleHandler { get; }

        public RightHandler RightHandler { get; }

        public TagHandler TagHandler { get; }

        public PasswordHandler PasswordHandler { get; }

        public PolicyHandler PolicyHandler { get; }

        public void InitializeHandlerLinks()
        {
            // Runs the handlers concurrently in no fixed order and returns only after all finish.
            // A handler's link setup therefore cannot rely on another handler's having completed,
            // and any failures surface as an AggregateException.
            Parallel.ForEach(_handlerList, x => x.InitializeHandlerLinks());
        }
    }
}
