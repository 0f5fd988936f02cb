using System;
using PsrClientLayer.ClientEmulation;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Settings of the stress test window; each simulated client runs with one <see cref="ClientOption"/>.
    /// </summary>
    public class StressTestOptions
    {
        public class ClientOption
        {
            public string HostIp { get; set; }

            public string DatabaseName { get; set; }

            public string UserName { get; set; }

            public string UserPassword { get; set; }

            public StressTestTypes PossibleActions { get; set; }

            public TimeSpan SleepTimeBetweenActions { get; set; }

            public TimeSpan StartupTimeSpan { get; set; }
        }
    }
}
