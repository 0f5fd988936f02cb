/*
 * A WPF user control that lists this machine's network adapters and exposes the chosen one as a
 * bindable dependency property. The constructor builds the adapter list, and setting
 * DefaultAdapterPhysicalAddress then selects the matching adapter through a property-changed
 * callback. The list property raises PropertyChanged, so bindings follow when it is replaced.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using BridaTix.Annotations;

namespace BridaTix.Controls
{
    /// <summary>
    /// Interaction logic for NetworkAdapterComboBox.xaml
    /// </summary>
    public partial class NetworkAdapterComboBox : UserControl, INotifyPropertyChanged
    {
        private ObservableCollection<NetworkInterface> _networkAdapters;
        public ObservableCollection<NetworkInterface> NetworkAdapters
        {
            get => _networkAdapters;
            set
            {
                _networkAdapters = value;
                OnPropertyChanged("NetworkAdapters");
            }
        }

        public NetworkAdapterComboBox()
        {
            InitializeComponent();
            LoadNetworkInterfaces();
        }

        private void LoadNetworkInterfaces()
        {
            // The collection is assigned before it is filled, so PropertyChanged fires once and
            // each later Add reaches bindings through the collection's own change events.
            NetworkAdapters = new ObservableCollection<NetworkInterface>();

            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                NetworkAdapters.Add(adapter);
            }
        }

        public static readonly DependencyProperty CurrentNetworkAdapterProperty = DependencyProperty.Register(
            "CurrentNetworkAdapter", typeof(NetworkInterface), typeof(NetworkAdapterComboBox));

        public NetworkInterface CurrentNetworkAdapter
        {
            get =>
                (NetworkInterface) GetValue(CurrentNetworkAdapterProperty);
            set => SetValue(CurrentNetworkAdapterProperty, value);
        }

        /// <summary>
        /// WPF runs this callback only when the value actually changes, and it hands the new string
        /// on for adapter selection.
        /// </summary>
        public static readonly DependencyProperty DefaultAdapterPhysicalAddressProperty =
            DependencyProperty.Register(
                "DefaultAdapterPhysicalAddress", typeof(string), typeof(NetworkAdapterComboBox),
                new UIPropertyMetadata(null, (s,a) =>
                {
                    (s as NetworkAdapterComboBox)?.SetSelectedAdapterBasedOnPhysicalAddress((string)a.NewValue);
                }));

        private void SetSelectedAdapterBasedOnPhysicalAddress(string physicalAddress)
        {
            // Without a built list, no selection is attempted.
            if(NetworkAdapters == null)
                return;

            // PhysicalAddress.ToString() gives uppercase hex with no separators, such as
            // "001122AABBCC", so "00-11-22-AA-BB-CC" matches nothing. A null or unmatched address
            // sets the selection to null. When several adapters share an address, the first one
            // wins.
            CurrentNetworkAdapter = NetworkAdapters.FirstOrDefault(a => a.GetPhysicalAddress().ToString() == physicalAddress);
        }

        public string DefaultAdapterPhysicalAddress
        {
            get =>
                (string) GetValue(DefaultAdapterPhysicalAddressProperty);
            set =>
                SetValue(DefaultAdapterPhysicalAddressProperty, value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
