using System.Collections.ObjectModel;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class DiscoveredContainerTreeBindingRoot : DiscoveredContainerTreeBindingBase
    {
        public AdditionalDiscoveredInfo AdditionalDiscoveredInfo { get; }
        public ObservableCollection<DiscoveredContainerTreeBindingChild> ChildBindings { get; }

        private DiscoveredConnectableContainer _connectedContainer;

        public override DiscoveredConnectableContainer ConnectedContainer
        {
            get => _connectedContainer;
            set
            {
                // A null value is ignored, so the selection cannot be cleared. ConfigChanged fires
                // only when SetProperty reports an actual change.
                if (value == null)
                    return;

                if (SetProperty(ref _connectedContainer, value))
                {
                    ConfigChanged?.Invoke();
                }
            }
        }
    }
}
