/*
 * Looks up the handler set for the session and passes a move of a data binding to a new parent to
 * its DataBindingHandler, returning its result.
 */
using AlleRo;
using TelneNia.Handler;
using System;

namespace TelneNia.Utils
{
    public static class DataBindingHelper
    {
        public static bool MoveDataBinding(OmSessionId sessionId, Guid dataId, JalrotorEntityObjectType dataType, Guid parentId, JalrotorEntityObjectType parentType)
        {

           return HandlerManager.GetSession(sessionId).DataBindingHandler.MoveDataBinding(dataId,dataType,parentId,parentType);

        }
    }
}
