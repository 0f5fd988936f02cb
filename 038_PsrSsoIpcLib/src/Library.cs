/*
 * Lets one process push refresh and fill requests to another over a WCF named pipe. IpcReceiver
 * hosts one IpcService object at the psr base address plus a pipe name, and that service turns
 * each incoming contract call into an event carrying the call's arguments. IpcSender is the
 * calling side: each static method opens a one-off channel to the default pipe, makes one call and
 * closes it. Receiver handlers go through its setter properties and can be attached before or
 * after ServiceOn, since they sit on the same service object.
 */
namespace PsrSsoIpcLib
{
    using System;
    using System.Diagnostics;
    using System.ServiceModel;

    public class IpcEventArgs : EventArgs
    {
        public string UserName { get; set; }
        public string DatabaseName { get; set; }
    }

    public class IpcFillEventArgs : IpcEventArgs
    {
        public Guid ApplicationId { get; set; }
        public Guid ContainerId { get; set; }
        public bool Reload { get; set; }
    }

    [ServiceContract]
    public interface IIpcService
    {
        [OperationContract] void RefreshData(string username, string databasename);
        [OperationContract] void FillApplication(Guid applicationId, Guid containerId, string username, string databasename, bool reload);
    }

    public delegate void RefreshDataEventHandler(IpcEventArgs args);
    public delegate void FillApplicationEventHandler(IpcFillEventArgs args);

    public class IpcService : IIpcService
    {
        /// <summary>
        /// Base address only; the receiver appends its pipe name as a relative endpoint address, so
        /// a default receiver listens at this base followed by /ipc, the address IpcSender builds.
        /// </summary>
        public static string Uri = "net.pipe://localhost/psr";

        public event RefreshDataEventHandler OnRefreshData;
        public event FillApplicationEventHandler OnFillApplication;

        /// <summary>
        /// With no handler attached, the null-conditional invoke skips the event and the call
        /// simply completes.
        /// </summary>
        public void RefreshData(string username, string databasename)
        {
            OnRefreshData?.Invoke(
                new IpcEventArgs {
                    UserName = username,
                    DatabaseName = databasename
                }
            );
        }

        public void FillApplication(Guid applicationId, Guid containerId, string username, string databasename, bool reload)
        {
            OnFillApplication?.Invoke(
                new IpcFillEventArgs {
                    ApplicationId = applicationId,
                    ContainerId = containerId,
                    UserName = username,
                    DatabaseName = databasename,
                    Reload = reload
                }
            );
        }
    }

    public class IpcReceiver : IDisposable
    {
        private bool _operational;
        private ServiceHost _host;
        public const string DefaultPipeName = "ipc";
        /// <summary>
        /// Holds the exception from the last failed ServiceOn; a later successful start does not
        /// clear it.
        /// </summary>
        public Exception Error;

        public IpcReceiver() : this(DefaultPipeName) { }
        private IpcService _service = new IpcService();
        /// <summary>
        /// A receiver given another name listens at a different address, which IpcSender never
        /// targets because it always uses DefaultPipeName.
        /// </summary>
        public IpcReceiver(string pipename) {
            CurrentPipeName = pipename;
        }

        public bool ServiceOn()
        {
            return _operational = HostThisService();
        }

        public void ServiceOff()
        {
            if(_host != null)
            {
                try
                {
                    // Exceptions from Close are swallowed, so ServiceOff never throws; _host is
                    // set to null only once Close succeeds.
                    _host.Close();
                    _host = null;
                }
                catch (Exception)
                {
                }
            }
            _operational = false;
        }

        public bool IsConnected {
            get { return _host != null && _host.State == CommunicationState.Opened; }
        }

        private bool HostThisService()
        {
            try{
                // ServiceHost is given the IpcService instance, not its type, so every call
                // reaches _service and the handlers attached through RefreshData and FillApplication.
                _host = new ServiceHost(_service, new Uri(IpcService.Uri));
                // A host built on an existing object must run in Single instance mode or WCF
                // refuses to open it, so this is set before Open.
                _host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
                _host.AddServiceEndpoint(typeof(IIpcService), new NetNamedPipeBinding(), CurrentPipeName);
                _host.Open();
                _operational = true;
            }catch(Exception  ex){
                Error = ex;
                _operational = false;
            }
            return _operational;
        }

        /// <summary>
        /// Setter-only: each assignment adds one more handler with += rather than replacing earlier
        /// ones, and nothing here removes them.
        /// </summary>
        public RefreshDataEventHandler RefreshData { set { _service.OnRefreshData += value; } }
        public FillApplicationEventHandler FillApplication { set { _service.OnFillApplication += value; } }
        public string CurrentPipeName { get; }
        public void Dispose()
        {
            ServiceOff();
            _service = null;
        }
    }

    public class IpcSender
    {
        public static void RefreshData(string username, string databasename)
        {
            // Calling another application is done by defining the application address,
            // creating an application channel and then making a call over that channel. 

            //Default pipename = ipc
            EndpointAddress addr = new EndpointAddress(IpcService.Uri + "/" + IpcReceiver.DefaultPipeName);
            IIpcService channel = null;
            try
            {
                // Each call makes a new channel and closes it after the call.
                channel = ChannelFactory<IIpcService>.CreateChannel(new NetNamedPipeBinding(), addr);
                channel?.RefreshData(username, databasename);
                (channel as IClientChannel)?.Close();
            }
            catch (Exception exc)
            {
                (channel as IClientChannel)?.Abort();
                // On any failure, such as no receiver listening, the channel is aborted instead of
                // closed and the error is only traced, so the caller gets no sign the request was
                // lost.
                System.Diagnostics.Trace.WriteLine(exc.Message);
            }
        }

        /// <summary>
        /// Uses the same one-off channel pattern as RefreshData; reload is true when callers omit
        /// it.
        /// </summary>
        public static void FillApplication(Guid applicationId, Guid containerId, string username, string databasename, bool reload = true)
        {
            var addr = new EndpointAddress(IpcService.Uri + "/" + IpcReceiver.DefaultPipeName);
            IIpcService channel = null;
            try
            {
                channel = ChannelFactory<IIpcService>.CreateChannel(new NetNamedPipeBinding(), addr);
                channel?.FillApplication(applicationId, containerId, username, databasename, reload);
                (channel as IClientChannel)?.Close();
            }
            catch (Exception exc)
            {
                (channel as IClientChannel)?.Abort();
                System.Diagnostics.Trace.WriteLine(exc.Message);
            }
        }
    }
}
