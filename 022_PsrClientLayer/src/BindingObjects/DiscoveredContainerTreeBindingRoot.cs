/*
 * Root row of the discovered-container tree, carrying extra discovery info and a list of child
 * rows that starts empty. The chosen container is kept in its own field, and a real change to it
 * through ConnectedContainer is reported via the callback passed to the constructor.
 */
using System;
using System.Collections.Generic;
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

        public DiscoveredContainerTreeBindingRoot(KeyValuePair<JalrotorDiscoveredContainer, AdditionalDiscoveredInfo> item, Action configChanged, bool userCanAddPassword) : base(item.Key, configChanged)
        {
            // Roots offer "connect with a new password" first (id null); it is preselected when the
            // user may add passwords. Further candidates come from the password search.
            AdditionalDiscoveredInfo = item.Value;
            AllowConfigureConnectedContainer = true;
            ChildBindings = new ObservableCollection<DiscoveredContainerTreeBindingChild>();
            var connectWithNew = new DiscoveredConnectableContainer(null, userCanAddPassword ? DynamicConversionWizardViewResource.ConnectWithNew : DynamicConversionWizardViewResource.NoRightsToAddPassword, userCanAddPassword);
            ConnectableContainers = new ObservableCollection<DiscoveredConnectableContainer> { connectWithNew };
            // This writes the field rather than the property, so construction does not fire the
            // change callback. Without add rights, nothing is selected.
            _connectedContainer = userCanAddPassword ? connectWithNew : null;
        }

        public override DiscoveredConnectableContainer ConnectedContainer
        {
            get => _connectedContainer;
            set
            {
                // Null is ignored, so the setter can change a selection but never clear it.
                if (value == null)
                    return;

                // The callback fires only when SetProperty reports that the value actually
                // changed.
                if (SetProperty(ref _connectedContainer, value))
                {
                    ConfigChanged?.Invoke();
                }
            }
        }
    }
}
