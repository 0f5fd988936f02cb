/*
 * Common base for the rows of a discovered-container tree. It requires a discovered container,
 * stores a change callback for subclasses, and fixes the display name and the type text at
 * construction. Subclasses decide whether the connected container may be configured and supply the
 * list of candidates.
 */
using System;
using System.Collections.ObjectModel;
using PsrClientLayer.Base;
using PsrClientLayer.Models;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public abstract class DiscoveredContainerTreeBindingBase : PsrBindableBase
    {
        public static readonly Guid CustomConnectedContainerGuid = new Guid("32d989fd-494a-4059-8dbd-ac5695eb6e9c");
        /// <summary>
        /// This may be null; the root subclass invokes it null-safely after its connected container
        /// changes.
        /// </summary>
        protected readonly Action ConfigChanged;

        protected DiscoveredContainerTreeBindingBase(JalrotorDiscoveredContainer discoveredContainer, Action configChanged)
        {
            DiscoveredContainer = discoveredContainer ?? throw new ArgumentNullException(nameof(discoveredContainer));
            ConfigChanged = configChanged;

            DataName = discoveredContainer.DataName();
            DataTypeDisplayText = DiscoveryServiceListModel.GetDisplayTextOfAccountSource(discoveredContainer.DiscoveredType);
        }

        public JalrotorDiscoveredContainer DiscoveredContainer { get; }

        /// <summary>
        /// The DataName of the DiscoveredContainer.
        /// </summary>
        public string DataName { get; }

        public string DataTypeDisplayText { get; }

        private bool _allowConfigureConnectedContainer;

        public bool AllowConfigureConnectedContainer
        {
            get => _allowConfigureConnectedContainer;
            set => SetProperty(ref _allowConfigureConnectedContainer, value);
        }

        /// <summary>
        /// Left null here. The root subclass fills it, and the child subclass does not.
        /// </summary>
        public ObservableCollection<DiscoveredConnectableContainer> ConnectableContainers { get; protected set; }

        /// <summary>
        /// A plain auto-property in the base; the root subclass overrides it to ignore null and to
        /// report changes.
        /// </summary>
        public virtual DiscoveredConnectableContainer ConnectedContainer { get; set; }
    }
}
