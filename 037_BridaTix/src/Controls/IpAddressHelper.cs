/*
 * Pairs a description string with a unicast IP address entry; it holds data only.
 */
using System.Net.NetworkInformation;

namespace BridaTix.Controls
{
    public class IpAddressHelper
    {
        public string IpAddressDescription { get; set; }
        public UnicastIPAddressInformation IpAddress { get; set; }
    }
}
