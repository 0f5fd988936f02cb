using System;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Loads one container item from the server; null for an unknown session or an item the user
    /// may not read.
    /// </summary>
    public static class ContainerItemHelper
    {
        public static JalrotorContainerItem GetContainerItem(SessionId sessionId, Guid itemId)
        {
            return HandlerManager.GetSession(sessionId)?.ContainerHandler.GetContainerItem(itemId);
        }
    }
}
