// Stand-in for the pcsc-sharp library (namespace PCSC.Monitoring): card and reader monitors.
// Without a card reader on this machine they never raise an event.
using System;
using System.Collections.Generic;

namespace PCSC.Monitoring
{
    public class StatusChangeEventArgs : EventArgs
    {
        public string ReaderName { get; set; }
        public SCRState LastState { get; set; }
        public SCRState NewState { get; set; }
    }

    public class DeviceChangeEventArgs : EventArgs
    {
        public IEnumerable<string> AttachedReaders { get; set; } = new string[0];
        public IEnumerable<string> DetachedReaders { get; set; } = new string[0];
    }

    public interface ISCardMonitor : IDisposable
    {
        event EventHandler<StatusChangeEventArgs> StatusChanged;
        void Start(string[] readerNames);
        void Cancel();
    }

    public interface IDeviceMonitor : IDisposable
    {
        event EventHandler<DeviceChangeEventArgs> StatusChanged;
        void Start();
        void Cancel();
    }

    public class MonitorFactory
    {
        public static MonitorFactory Instance { get; } = new MonitorFactory();

        public ISCardMonitor Create(SCardScope scope)
        {
            return new Monitor();
        }
    }

    public class DeviceMonitorFactory
    {
        public static DeviceMonitorFactory Instance { get; } = new DeviceMonitorFactory();

        public IDeviceMonitor Create(SCardScope scope)
        {
            return new Monitor();
        }
    }

    internal class Monitor : ISCardMonitor, IDeviceMonitor
    {
        event EventHandler<StatusChangeEventArgs> ISCardMonitor.StatusChanged { add { } remove { } }
        event EventHandler<DeviceChangeEventArgs> IDeviceMonitor.StatusChanged { add { } remove { } }

        public void Start(string[] readerNames)
        {
        }

        public void Start()
        {
        }

        public void Cancel()
        {
        }

        public void Dispose()
        {
        }
    }
}
