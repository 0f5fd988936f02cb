/*
 * Child row of the discovered-container tree; it only turns off configuring a connected container
 * and leaves ConnectableContainers null.
 */
using System;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class DiscoveredContainerTreeBindingChild : DiscoveredContainerTreeBindingBase
    {
        public DiscoveredContainerTreeBindingChild(JalrotorDiscoveredContainer discoveredContainer, Action configChanged) : base(discoveredContainer, configChanged)
        {
            AllowConfigureConnectedContainer = false;
        }
    }
}
