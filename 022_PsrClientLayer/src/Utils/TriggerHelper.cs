/*
 * Passes a notify-trigger alert straight to the TriggerHandler of the session found for the given
 * id.
 */
using AlleRo;
using PsrClientLayer.Handler;
using PrisaRio;
using QuaveVia.PsrService;
using System;

namespace PsrClientLayer.Utils
{
    public static class TriggerHelper
    {
        public static void AddNotifyTriggerAlert(SessionId sessionId, NotifyTriggerReasons reason, Guid dataId, JalrotorEntityObjectType dataType, string info)
        {
            HandlerManager.GetSession(sessionId).TriggerHandler.AddNotifyTriggerAlert(reason, dataId, dataType, info);
        }
    }
}
