using System;
using PsrClientLayer.BindingObjects;
using QuaveVia;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Services;

namespace PsrWpfClient.ViewModel.TerminalConnections
{
    /// <summary>
    /// Tab with the RDP session of an application.
    /// </summary>
    public class RdpViewModel : TerminalViewModel<MtoRdpSettings>
    {
        public RdpViewModel(Guid applicationDataId, ApplicationRdpSettingsBinding settings, IDocumentOperations documentOperations)
            : base(applicationDataId, settings.RdpSettings, settings.GetConnectionParameter(), documentOperations)
        {
        }

        public IMtoRdpContolService RdpService => GetService<IMtoRdpContolService>();

        protected override bool? IsConnected => RdpService?.IsConnected();

        protected override void Connect() => RdpService.Connect();

        protected override void Close()
        {
            RdpService?.BeforeClose();
            RdpService?.Disconnect();
            RdpService?.Dispose();
        }
    }
}
