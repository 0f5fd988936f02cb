/*
 * Relays server push notifications for containers, users, groups, roles, data bindings and data
 * rights to the client-side event aggregators. RegisterServerCallback gives six private callbacks
 * to the connection. Each callback writes a verbose trace when CurrentSession.Debug is set, and
 * then publishes an add, edit, remove or right-changed event tagged with this handler's SessionId.
 * Register, Unregister and TriggerInitialCallbacks share the same guard and a server status check.
 * Every publish goes through CurrentSession.Aggregators with a null-conditional call, so events
 * are dropped silently while no aggregators are set.
 */
using System;

using AlleRo;

using PrisaRio;

using PsrServiceClientLayer.Service;

using QuaveVia.AdditionalObjects;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    internal class ServerCallbackHandler : HandlerBase
    {
        public ServerCallbackHandler(SessionId sessionId, Connection connection) : base(sessionId, connection) { }

        /// <summary>
        /// Registers data updates (changes of groups, users, containers and roles) of the server
        /// </summary>
        public void RegisterServerCallback()
        {
            // Throws InvalidOperationException before any server call when there is no connection
            // or the connection has no health checker.
            if (Connection?.HealthStatusChecker == null)
                throw new InvalidOperationException("No connection to Server!");

            Connection.HealthStatusChecker.CheckServerStatus();

            // Passes the six callbacks in the order RegisterCallback expects: container, user,
            // group, role, data binding, then data right.
            Connection.RegisterCallback(ContainerUpdated, UserUpdated, GroupUpdated, RoleUpdated, DataBindingUpdated, DataRightChanged);
        }

        /// <summary>
        /// Unregisters data updates (changes of groups, users, containers and roles) of the server
        /// </summary>
        public void UnregisterServerCallback()
        {
            if (Connection?.HealthStatusChecker == null)
                throw new InvalidOperationException("No connection to Server!");

            Connection.HealthStatusChecker.CheckServerStatus();
            // HandlerSession.Close calls Connection.UnregisterCallback directly, without this
            // guard or the status check.
            Connection.UnregisterCallback();
        }

        public void TriggerInitialCallbacks()
        {
            if (Connection?.HealthStatusChecker == null)
                throw new InvalidOperationException("No connection to Server!");

            Connection.HealthStatusChecker.CheckServerStatus();
            // Asks the connection to replay its initial callbacks. They arrive through the same
            // handlers registered above, so they must be registered first for anything to be
            // published.
            Connection.TriggerInitialCallbacks();
        }

        private void GroupUpdated(JalrotorOrganisationUnitGroup group, RealtimeEventType eventType)
        {
            if (CurrentSession.Debug)
            {
                PsrTrace.ReportMessage(null, $"SERVER CALLBACK: Group updated: {group.Id}", EscalationLevels.VerboseMessage, PsrTraceCategories.Wcf);
            }
            // Groups, users, containers and roles all share PublishDataEvent, so each of them maps
            // Add, Update and Remove in the same way.
            PublishDataEvent(group, eventType);
        }

        private void UserUpdated(JalrotorOrganisationUnitUser user, RealtimeEventType eventType)
        {
            if (CurrentSession.Debug)
            {
                PsrTrace.ReportMessage(null, $"SERVER CALLBACK: User updated: {user.Id}", EscalationLevels.VerboseMessage, PsrTraceCategories.Wcf);
            }
            PublishDataEvent(user, eventType);
        }

        private void ContainerUpdated(JalrotorContainer container, RealtimeEventType eventType)
        {
            if (CurrentSession.Debug)
            {
                PsrTrace.ReportMessage(null, $"SERVER CALLBACK: Container updated: {container.Id}", EscalationLevels.VerboseMessage, PsrTraceCategories.Wcf);
            }
            PublishDataEvent(container, eventType);
        }

        private void RoleUpdated(JalrotorRole role, RealtimeEventType eventType)
        {
            if (CurrentSession.Debug)
            {
                PsrTrace.ReportMessage(null, $"SERVER CALLBACK: Role updated: {role.Id}", EscalationLevels.VerboseMessage, PsrTraceCategories.Wcf);
            }
            PublishDataEvent(role, eventType);
        }

        private void DataBindingUpdated(JalrotorDataBinding dataBinding, RealtimeEventType eventType)
        {
            if (CurrentSession.Debug)
            {
                PsrTrace.ReportMessage(null, $"SERVER CALLBACK: AddDataBinding updated: {dataBinding.DataId}, parent: {dataBinding.ParentDataId}", EscalationLevels.VerboseMessage, PsrTraceCategories.Wcf);
            }
            // Only Add and Remove are mapped for data bindings. An Update event is traced but
            // publishes nothing.
            switch (eventType)
            {
                case RealtimeEventType.Add:
                    CurrentSession.Aggregators?.PublishAddEvent(SessionId, dataBinding);
                    break;

                case RealtimeEventType.Remove:
                    CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, dataBinding);
                    break;
            }
        }

        private void DataRightChanged(DataRightChangedEvent dataRightChange, RealtimeEventType eventType)
        {
            if (CurrentSession.Debug)
            {
                PsrTrace.ReportMessage(null, $"SERVER CALLBACK: DataRight updated: {dataRightChange.DataId}", EscalationLevels.VerboseMessage, PsrTraceCategories.Wcf);
            }

            var entitiyObjectType = dataRightChange.EntityObjectType;
            // An unknown entity type throws ArgumentOutOfRangeException from inside the callback,
            // and nothing is published for it.
            if (entitiyObjectType == JalrotorEntityObjectType.EntityObjectTypeUnknown)
            {
                throw new ArgumentOutOfRangeException(nameof(entitiyObjectType), @"Invalid Entityobjecttype");
            }

            // The published event is a new object that copies only DataId and EntityObjectType.
            // Any other fields of the incoming event are not forwarded.
            var serverResult = new DataRightChangedEvent()
            {
                DataId = dataRightChange.DataId,
                EntityObjectType = entitiyObjectType
            };

            CurrentSession.Aggregators?.PublishRightChangedEvent(SessionId, serverResult, true);
        }

        /// <summary>
        /// Example: a user arriving with eventType Update becomes PublishEditEvent(SessionId,
        /// user). Any event type other than Add, Update or Remove falls through the switch and
        /// publishes nothing.
        /// </summary>
        private void PublishDataEvent(JalrotorData data, RealtimeEventType eventType)
        {
            switch (eventType)
            {
                case RealtimeEventType.Add:
                    CurrentSession.Aggregators?.PublishAddEvent(SessionId, data);
                    break;
                case RealtimeEventType.Update:
                    CurrentSession.Aggregators?.PublishEditEvent(SessionId, data);
                    break;
                case RealtimeEventType.Remove:
                    CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, data);
                    break;
            }
        }
    }
}
