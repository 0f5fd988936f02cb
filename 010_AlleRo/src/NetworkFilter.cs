/*
 * Models an IP filter, with both subclasses declared as known types for serialization. The filter
 * expands into an explicit list of addresses, taken either from an inclusive from-to range or from
 * a network and mask pair. Membership is tested by comparing the address with every entry in the
 * list byte by byte, and the list is rebuilt on each call, so the cost grows with the size of the
 * range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Runtime.Serialization;

namespace AlleRo
{
    [KnownType(typeof(NetworkFilterIpRange))]
    [KnownType(typeof(NetworkFilterNetworkAddress))]
    public abstract class NetworkFilter
    {
        public abstract List<IPAddress> GetIpsInNetwork();
        public bool DoesFilterContainIp(IPAddress address)
        {
            foreach (var networkIp in GetIpsInNetwork())
            {
                var networkIpBytes = networkIp.GetAddressBytes();
                var addressIpBytes = address.GetAddressBytes();

                // The length check means an IPv4 address never matches an IPv6 entry, not even an
                // IPv4-mapped one.
                if (networkIpBytes.Length != addressIpBytes.Length || !networkIpBytes.SequenceEqual(addressIpBytes))
                    continue;

                return true;
            }
            return false;
        }
    }
    public class NetworkFilterIpRange : NetworkFilter
    {
        public IPAddress IpFrom;
        public IPAddress IpTo;
        public override List<IPAddress> GetIpsInNetwork()
        {
            var result = new List<IPAddress>();

            var ipFromBytes = IpFrom.GetAddressBytes();
            var ipToBytes = IpTo.GetAddressBytes();

            if (IpFrom.AddressFamily != IpTo.AddressFamily)
                throw new Exception($"Invalid Ip Range: IpFrom Family: {IpFrom.AddressFamily} IpTo Family: {IpTo.AddressFamily}");

            switch (IpFrom.AddressFamily)
            {
                case AddressFamily.InterNetwork:
                {
                    var ipFromInt = BitConverter.ToUInt32(ipFromBytes.Reverse().ToArray(), 0);
                    var ipToInt = BitConverter.ToUInt32(ipToBytes.Reverse().ToArray(), 0);

                    // Endpoints given in either order produce the same ascending list.
                    if (ipFromInt > ipToInt)
                        (ipFromInt, ipToInt) = (ipToInt, ipFromInt);

                    // Counts in ulong so the increment past the highest address ends the loop.
                    for (ulong ipAddress = ipFromInt; ipAddress <= ipToInt; ipAddress++)
                    {
                        var ipBytes = BitConverter.GetBytes((uint)ipAddress);
                        // GetBytes returns the low byte first, so taking indices 3 down to 0
                        // restores network order.
                        result.Add(new IPAddress(new []{ipBytes[3], ipBytes[2], ipBytes[1], ipBytes[0]}));
                    }
                        
                    return result;
                }
                case AddressFamily.InterNetworkV6:
                {
                    // The bytes are reversed into the little-endian order that BigInteger expects.
                    // The appended zero bytes keep the top bit from being read as a sign, so the
                    // value stays non-negative.
                    var ipFromBytesBigInt = ipFromBytes.Reverse().Concat(new byte[2]).ToArray();
                    var ipToBytesBigInt = ipToBytes.Reverse().Concat(new byte[2]).ToArray();

                    var ipFromInt = new BigInteger(ipFromBytesBigInt);
                    var ipToInt = new BigInteger(ipToBytesBigInt);

                    if (ipFromInt > ipToInt)
                        (ipFromInt, ipToInt) = (ipToInt, ipFromInt);

                    for (var ipAddress = ipFromInt; ipAddress <= ipToInt; ipAddress++)
                    {
                        // Pads to and takes the low 16 bytes and reverses them back to network order.
                        var bytes = ipAddress.ToByteArray().Concat(new byte[16]).Take(16).Reverse().ToArray();
                        var ip = new IPAddress(bytes);
                        result.Add(ip);
                    }

                    return result;
                }
                default:
                    throw new Exception($"Invalid Ip Address Family: {IpFrom.AddressFamily}");
            }
        }
    }
    public class NetworkFilterNetworkAddress : NetworkFilter
    {
        public IPAddress Network;
        public IPAddress Subnetmask;

        public override List<IPAddress> GetIpsInNetwork()
        {
            var ip = Network;
            var subnet = Subnetmask;
            var netAddress = ip.GetAddressBytes();
            var subnetMask = subnet.GetAddressBytes();

            // The bytes are read in machine order and passed, after masking, to the
            // IPAddress(long) constructor, which reads them in the same order. The octets
            // therefore come out in their original places.
            var network = BitConverter.ToUInt32(netAddress, 0);
            var mask = BitConverter.ToUInt32(subnetMask, 0);
            var nmask = ~mask;

            //find all the possible masks based on the nmask
            var masks = GetMasks(nmask, 0);
            // Masking clears the host bits of Network, so a Network value given with host bits set
            // still yields the right block.
            var networkPart = mask & network;
            var allRanges = new List<IPAddress>();

            // add all the net numbers or masks
            foreach (var item in masks)
            {
                var ipAddr = new IPAddress(item | networkPart);
                allRanges.Add(ipAddr);
            }
            return allRanges;
        }
        /// <summary>
        /// Lists every combination of the set bits in netmask by recursing from bit 31 down to
        /// fromIndex, and each set bit doubles the list with copies that have that bit on. An
        /// inverted /30 mask therefore yields four host parts, including the all-zero and all-one
        /// ones.
        /// </summary>
        List<uint> GetMasks(uint netmask, int fromIndex)
        {
            if (fromIndex == 32)
                return new List<uint> { 0 };

            var masks = GetMasks(netmask, fromIndex + 1);
            var mask = 1u << fromIndex;
            if ((netmask & mask) == mask)
            {
                var mlen = masks.Count;
                for (var i = 0; i < mlen; i++)
                {
                    var m = masks[i] | (1u << fromIndex);
                    masks.Add(m);
                }
            }

            return masks;
        }
    }
}
