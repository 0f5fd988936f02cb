using System.Collections.ObjectModel;
using System.Linq;
using PelreTec.Structure;
using TelneNia.Base;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// An edited entry with one binding per field.
    /// </summary>
    public class ContainerBinding : PsrBindableBase
    {
        private OmContainer _container;

        public ContainerBinding(OmSessionId sessionId, OmContainer container) : base(sessionId)
        {
            SetContainer(container);
        }

        public OmContainer Container { get => _container; set => SetProperty(ref _container, value); }

        public ObservableCollection<ContainerItemBinding> ContainerItems { get; private set; }

        /// <summary>
        /// Takes the container and builds the field bindings anew from its items.
        /// </summary>
        public void SetContainer(OmContainer container)
        {
            Container = container;
            ContainerItems = new ObservableCollection<ContainerItemBinding>((container?.Items ?? Enumerable.Empty<OmContainerItem>()).Select(i => new ContainerItemBinding(SessionId, i)));
            OnPropertyChanged(nameof(ContainerItems));
        }
    }
}
