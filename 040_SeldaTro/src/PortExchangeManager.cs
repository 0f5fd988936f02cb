/*
 * Allocates TCP ports from a configured range and records one port per terminal id, serving as the
 * IPortExchangeHost for PortExchangeHost. Agent requests choose a fresh port and record it against
 * the id, while extension requests only look up what was recorded. A free port is found by
 * scanning the range against both the recorded list and the machine's active TCP listeners.
 * Records live only in memory and are lost on Clear or Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using SeltaTra;
using PsrSsoLib.BrowserExtensions;

namespace SeldaTro
{
    public class PortExchangeManager : IPortExchangeHost, IDisposable
    {
        public int PortRangeStart { get; }
        public int PortRangeEnd { get; }

        /// <summary>
        /// Pairs of terminal id and port; RegisterKey keeps at most one entry per id.
        /// </summary>
        private readonly List<Tuple<string, int>> _ports;

        public PortExchangeManager(int portRangeStart, int portRangeEnd)
        {
            // Only zero and inverted ranges are rejected; a range whose start equals its end
            // passes but contains no usable port.
            if (portRangeStart == 0)
                throw new ArgumentException(@"PortRangeStart is 0");
            if (portRangeEnd == 0)
                throw new ArgumentException(@"PortRangeEnd is 0");
            if (portRangeStart > portRangeEnd)
                throw new ArgumentException(@"PortRangeEnd less then PortRangeStart");

            PortRangeStart = portRangeStart;
            PortRangeEnd = portRangeEnd;
            _ports = new List<Tuple<string, int>>();
        }

        public int GetNextAvailablePort(string key)
        {
            // This throws outside the try block below, so a blank key reaches the caller as an
            // exception instead of -1.
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));

            try
            {
                var port = GetNextFreePort();
                if (port == -1)
                    return port;

                // A new request for a known key replaces its old port, so that old port becomes
                // free for others.
                if (RegisterKey(key, port))
                    return port;
            }
            catch (Exception e)
            {
                Console.WriteLine(@"PortExchangeManager: Exception on GetNextAvailablePort " + e.Message);
            }

            // Reached when registration fails or an exception was logged; -1 is the shared "no
            // port" value.
            return -1;
        }

        public int GetRegisteredPortForKey(string key)
        {
            if (_ports == null || _ports.Count == 0)
                return -1;

            // Key comparison is exact and case-sensitive string equality.
            var tuple = _ports.FirstOrDefault(i => i.Item1 == key);
            if (tuple == null)
                return -1;

            return tuple.Item2;
        }

        public List<PortExchangeCommand> GetRegisteredPorts()
        {
            if (_ports == null || _ports.Count == 0)
                return new List<PortExchangeCommand>();

            // Builds new command objects, so changing the returned list does not change the stored
            // records.
            return _ports.Select(item => new PortExchangeCommand {TerminalId = item.Item1, Port = item.Item2}).ToList();
        }

        public void ClearRegisteredPorts()
        {
            _ports?.Clear();
        }

        private bool IsPortRegistered(int port)
        {
            if (_ports == null || _ports.Count == 0)
                return false;

            return _ports.FirstOrDefault(i => i.Item2 == port) != null;
        }

        private bool RegisterKey(string key, int port)
        {
            if (string.IsNullOrWhiteSpace(key))
                throw new ArgumentNullException(nameof(key));

            try
            {
                var item = _ports.FirstOrDefault(i => i.Item1 == key);
                if (item != null)
                {
                    // IndexOf finds the same tuple reference that was just located, so the entry
                    // is replaced in place and keeps its position.
                    var index = _ports.IndexOf(item);
                    if (index != -1)
                        _ports[index] = new Tuple<string, int>(key, port);
                }
                else
                    _ports.Add(new Tuple<string, int>(key, port));

                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(@"PortExchangeManager: Exception on RegisterKey " + e.Message);
            }

            return false;
        }

        private int GetNextFreePort()
        {
            // The end of the range is exclusive: start 5000 and end 5002 try only 5000 and 5001.
            for (var p = PortRangeStart; p < PortRangeEnd; p++)
            {
                if (!IsPortRegistered(p) && IsPortAvailable(p))
                    return p;
            }

            // Fallback for when every unrecorded port has a listener: it returns the first
            // unrecorded port even though something is listening on it.
            for (var p = PortRangeStart; p < PortRangeEnd; p++)
            {
                if (!IsPortRegistered(p))
                    return p;
            }

            return -1;
        }

        public int AgentRequestPort(string terminalId)
        {
            // Each agent request allocates again, so a repeat request from one terminal may get a
            // different port.
            return GetNextAvailablePort(terminalId);
        }

        public int ExtensionRequestPort(string terminalId)
        {
            // Read-only lookup: it never allocates, so extensions depend on an agent having
            // registered first.
            return GetRegisteredPortForKey(terminalId);
        }

        public static bool IsPortAvailable(int port)
        {
            // Compares only port numbers, so a listener on any local address marks the port as
            // taken.
            return IPGlobalProperties.GetIPGlobalProperties()
                .GetActiveTcpListeners()
                .All(endPoint => endPoint.Port != port);
        }

        public static List<int> GetOpenPorts()
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(i => i.Port).ToList();
        }

        public static void TryOpenPort(int port, Action<bool> callback)
        {
            if (callback == null)
                throw new ArgumentNullException(nameof(callback));

            try
            {
                // Binds all interfaces on the port; a bind failure surfaces as an exception and is
                // reported as false.
                var ws = new JalrotorWebSocketServer("ws://0.0.0.0:" + port);
                ws.Start();
                ws.CloseConnection();
                ws.Dispose();

                // The callback runs synchronously on the caller's thread after the server has been
                // closed and released.
                callback(true);
            }
            catch (Exception)
            {
                callback(false);
            }
        }

        public void Dispose()
        {
            // Clears only the records; no sockets are owned here.
            _ports.Clear();
        }
    }
}
