using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds a container (password, form or document) and its items.
    /// </summary>
    public class ContainerBinding : PsrBindableBase
    {
        public ContainerBinding(SessionId sessionId, JalrotorContainer container) : base(sessionId)
        {
            Container = container;
        }

        private JalrotorContainer _container;
        public JalrotorContainer Container
        {
            get => _container;
            set => SetProperty(ref _container, value);
        }

        public ObservableCollection<ContainerItemBinding> ContainerItems { get; } = new ObservableCollection<ContainerItemBinding>();
    }
}
