using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one history entry of a container.
    /// </summary>
    public class ContainerHistoryBinding : PsrBindableBase
    {
        public ContainerHistoryBinding(SessionId sessionId, JalrotorContainer containerHistory) : base(sessionId)
        {
            ContainerHistory = containerHistory;
        }

        public JalrotorContainer ContainerHistory { get; }
    }
}
