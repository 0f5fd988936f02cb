using System;
using System.Collections.Generic;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.Utils
{
    public static class DataBindingHelper
    {
        /// <summary>
        /// The bindings of the data to all its parents, whatever their type.
        /// </summary>
        public static List<JalrotorDataBinding> GetParentDataBindings(SessionId sessionId, Guid dataId)
        {
            return HandlerManager.GetSession(sessionId).DataBindingHandler.GetDataBindingByData(dataId);
        }
    }
}
