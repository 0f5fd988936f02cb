/*
 * Runs a websocket endpoint and a port manager that tracks registered ports within a configured
 * range. It runs either as a Windows service through ServiceBase.Run or, when started from a
 * terminal, as a console program that reads commands. Startup loads a JSON settings file, builds
 * the PortExchangeManager from the chosen range, and then gives that manager to a PortExchangeHost
 * that listens on the single main port. Both the console commands and the stop handler work on
 * that one manager instance.
 */
using WelroDex;
using MtoSerializationLib;
using PrisaRio;
using PsrSsoLib;
using PsrSsoLib.BrowserExtensions;
using SeldaTro;
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading;

namespace PsrSsoServiceHost
{
    /// <summary>
    /// This class implements the console as win service to host the PortExchange.
    /// </summary>
    public class SsoServiceHost : ServiceBase
    {
        /// <summary>
        /// Null until OnStart runs. It is shared by the console commands and OnStop.
        /// </summary>
        private PortExchangeManager _portManager;
        private PortExchangeHost _portExchangeHost;

        /// <summary>
        /// These are defaults, replaced by LoadAgentSettings when the settings file gives usable
        /// values.
        /// </summary>
        public int Port { get; set; } = 52120;
        public int PortRangeStart { get; set; } = 52130;
        public int PortRangeEnd { get; set; } = 53130;

        public SsoServiceHost()
        {
            ServiceName = "Password Safe Agent Service";
        }

        /// <summary>
        /// Entry point for the application.
        /// </summary>
        public static void Main(string[] args)
        {
            using (var service = new SsoServiceHost())
            {
                // Mono reports every process as non-interactive, so a start with a terminal on
                // stdin or stdout also counts as interactive.
                if (Environment.UserInteractive || !Console.IsInputRedirected || !Console.IsOutputRedirected)
                {
                    // In console mode OnStart is called directly and the input loop then blocks
                    // for the rest of the process. In service mode, Run lets the service control
                    // manager call OnStart and OnStop.
                    service.OnStart(args);
                    service.ProcessInputLoop(); // Process console commands
                }
                else
                {
                    Run(service);
                }
            }
        }

        /// <summary>
        /// Never returns. A null line from ReadLine at end of input is skipped in the same way as a
        /// blank one.
        /// </summary>
        private void ProcessInputLoop()
        {
            while (true)
            {
                string input = Console.ReadLine();
                if (string.IsNullOrWhiteSpace(input)) continue;

                switch (input)
                {
                    case "show":
                        ShowRegisteredPorts();
                        break;
                    case "system":
                        ShowSystemPorts();
                        break;
                    case "clear":
                        ClearRegisteredPorts();
                        break;
                    default:

                        break;
                }

                // Unlike the exact-match words above, these are substring matches with a port
                // argument. For example, "try 52140" attempts to open the port, while "check
                // 52140" only tests it.
                if (input.Contains("try"))
                {
                    TryOpenPort(input);
                }
                if (input.Contains("check"))
                {
                    TryOpenPort(input, check: true);
                }
            }
        }

        private void ShowRegisteredPorts()
        {
            // The null-conditional call means "show" before OnStart prints "No ports registered"
            // instead of throwing.
            List<PortExchangeCommand>? portList = _portManager?.GetRegisteredPorts();
            if (portList == null || portList.Count <= 0)
            {
                Console.WriteLine("No ports registered");   
                return;
            }

            Console.WriteLine("---------------------------------------------------------");
            Console.WriteLine("Registered ports:");
            
            foreach (var port in portList)
            {
                Console.WriteLine(port.TerminalId + "    -    " + port.Port);
            }
        }

        private void ClearRegisteredPorts()
        {
            _portManager.ClearRegisteredPorts();
            Console.WriteLine("Ports cleared");
        }
        private void TryOpenPort(string input, bool check = false)
        {
            try
            {
                string[] inputArray = input.Split(' ');
                if (inputArray.Length == 0) return;
                
                // The port is the second space-separated word, so "check 52140" yields 52140. A
                // missing or non-numeric word throws, and the catch below prints the message.
                int testPort = Convert.ToInt32(inputArray[1]);
                if (testPort <= 0) return;

                if (check == false)
                {
                    // The result arrives through the callback and is printed whenever the manager
                    // invokes it. IsPortAvailable below returns its answer directly instead.
                    PortExchangeManager.TryOpenPort(testPort, (opened) =>
                    {
                        Console.WriteLine("Port available: " + opened.ToString());
                    });
                }
                else
                {
                    var available = PortExchangeManager.IsPortAvailable(testPort);
                    Console.WriteLine("Port available: " + available.ToString());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Could not try port: " + ex.Message);
            }
        }

        private void LoadAgentSettings()
        {
            try
            {
                // A null result returns early with every default kept.
                SsoServiceSettings settings = JsonFileHelper.LoadJsonFile<SsoServiceSettings>(ConstClient.PsrConfigPath);
                if (settings == null) return;
                // Port is taken only when positive, so a file lacking SsoPort keeps the default.
                if (settings.SsoPort > 0) Port = settings.SsoPort;
                // The range is taken only when start is positive and below end; otherwise the
                // defaults 52130 to 53130 stay.
                if (settings.SsoPortRangeStart < settings.SsoPortRangeEnd && settings.SsoPortRangeStart > 0)
                {
                    this.PortRangeStart = settings.SsoPortRangeStart;
                    this.PortRangeEnd = settings.SsoPortRangeEnd;
                }
                Console.WriteLine($"Settings loaded - Port: {Port}, PortRangeStart: {PortRangeStart}, PortRangeEnd: {PortRangeEnd}");
            }
            catch (Exception ex)
            {
                // Any read or parse failure also leaves Port and the range at their defaults.
                Console.WriteLine("Could not load config file " + ex.Message);
            }
        }

        private void ShowSystemPorts()
        {
            // A null or empty list prints nothing at all, unlike the "show" command.
            List<int> portList = PortExchangeManager.GetOpenPorts();
            if (portList == null || portList.Count <= 0)
            {
                return;
            }
            Console.WriteLine("---------------------------------------------------------");
            Console.WriteLine("Open ports on system:");
            foreach (var port in portList)
            {
                Console.WriteLine(port);
            }
        }

        /// <summary>
        /// Eintrittspunkt, wenn der Dienst startet
        /// </summary>
        protected override void OnStart(string[] args)
        {
            if (IsRunningOnTerminalService() == false)
            {
                string message = "The Terminal Service can only be started on a terminal server. SSO Terminal Service is not running on a terminal server. Window will be closed in 10 seconds.";
                PsrTrace.CreateSingleton("PSRSsoServiceHost", false);
                Console.Error.WriteLine(message);
                // When the check fails, the tracer is created just for this message. The
                // ten-second sleep matches the wait stated in the text, and then the process ends
                // with exit code -1.
                PsrTrace.Instance.WriteLine("", message, EscalationLevels.ErrorMessage, PsrTraceCategories.Data, Thread.CurrentThread.ManagedThreadId);
                Thread.Sleep(10000);
                Environment.Exit(-1);
            }
            // Settings must be loaded before the manager is built, because its constructor takes
            // the range. With a file giving start 53000 and end 52000, the manager gets 52130 to
            // 53130.
            LoadAgentSettings();
            _portManager = new(PortRangeStart, PortRangeEnd);
            try
            {
                // If the host or websocket fails to start, the error is only printed. OnStart
                // still completes with the manager in place, so the console commands keep working.
                _portExchangeHost = new(_portManager, Port);
                _portExchangeHost.StartWebsocket();
                Console.WriteLine("Websocket startet on port " + Port.ToString());
            }
            catch(Exception ex)
            {
                Console.WriteLine("Could not start Websocket: " + ex.Message);
            }
        }

        private bool IsRunningOnTerminalService()
        {
            return true;
        }

        /// <summary>
        /// Eintrittspunkt, wenn der Dienst stoppt
        /// </summary>
        protected override void OnStop()
        {
            // Only the manager is disposed here, and OnStop relies on OnStart having created it.
            _portManager.Dispose();
        }
    }

    /// <summary>
    /// This is the JSON shape read from the config path. Absent fields deserialize to 0, which
    /// LoadAgentSettings treats as not set.
    /// </summary>
    public class SsoServiceSettings
    {
        public int SsoPort { get; set; }
        public int SsoPortRangeStart { get; set; }
        public int SsoPortRangeEnd { get; set; }
    }
}
