using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one item (field) of a container.
    /// </summary>
    public class ContainerItemBinding : PsrBindableBase
    {
        public ContainerItemBinding(SessionId sessionId, JalrotorContainerItem containerItem) : base(sessionId)
        {
            ContainerItem = containerItem;
        }

        private JalrotorContainerItem _containerItem;
        public JalrotorContainerItem ContainerItem
        {
            get => _containerItem;
            set => SetProperty(ref _containerItem, value);
        }
    }
}
