/*
 * Thin client-side wrapper that forwards record counts, corrupted-password info and old-app
 * matching lookups and updates to the server's data operations for one session. Moving a data item
 * is the one step with logic of its own: it also publishes remove and add events on the session's
 * aggregators so that listeners follow the changed bindings.
 */
using System;
using System.Linq;
using AlleRo;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using PsrServiceClientLayer.Service;

namespace PsrClientLayer.Handler
{
    internal class DataHandler : HandlerBase
    {
        public DataHandler(
            SessionId sessionId,
            Connection connection) :
            base(sessionId, connection)
        {
        }

        public int GetRecordsCount(JalrotorEntityObjectType objectType, ListFilter filter)
        {
            return
                Connection.DataOperations.GetRecordsCount(objectType, filter);
        }

        public CorruptedPasswordErrorInfo GetErrorInfoCorruptedPasswordsForCurrendUser()
        {
            return Connection.DataOperations.GetErrorInfoCorruptedPasswordsForCurrendUser();
        }

        /// <summary>
        /// Moves a data item to another organisation unit, or to none when the id is null, and
        /// announces the change. Only bindings whose parent is a group or a user are collected, and
        /// they are read before the move so the remove events describe the bindings as they stood
        /// before it.
        /// </summary>
        public JalrotorDataBinding MoveData(Guid dataId, Guid? organisationUnitId)
        {
            var bindingFromList =
                Connection.BindingOperations.GetDataBindingByData(dataId).Where(x =>
                    x.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup ||
                    x.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser).ToList();

            var returned = Connection.DataOperations.MoveData(dataId, organisationUnitId);

            foreach (var x in bindingFromList)
            {
                CurrentSession.Aggregators.PublishRemoveEvent(this.SessionId, x);
            }

            // The server may return no binding; then only the remove events are sent.
            if (returned != null)
            {
                CurrentSession.Aggregators.PublishAddEvent(this.SessionId, returned);
            }

            return returned;
        }
        
        public JalrotorOldAppMatching GetOldAppMatching(Guid dataId, JalrotorEntityObjectType dataType)
        {
            return Connection.DataOperations.GetOldAppMatching(dataId, dataType);
        }

        public void UpdateOldAppMatchingUuid(Guid matchingId, Guid uuid)
        {
            Connection.DataOperations.UpdateOldAppMatchingUuid(matchingId, uuid);
        }
        
        public JalrotorOldAppMatching GetOldAppMatchingFromPsrId(int psrId, JalrotorEntityObjectType dataType)
        {
            return Connection.DataOperations.GetOldAppMatchingFromPsrId(psrId, dataType);
        }

        public void UpdateOldAppMatchingAdditionalData(Guid matchingId, string additionalData)
        {
            Connection.DataOperations.UpdateOldAppMatchingAdditionalData(matchingId, additionalData);
        }
    }
}
