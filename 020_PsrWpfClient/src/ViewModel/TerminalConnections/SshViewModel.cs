using System;
using PsrClientLayer.BindingObjects;
using QuaveVia;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Services;

namespace PsrWpfClient.ViewModel.TerminalConnections
{
    /// <summary>
    /// Tab with the SSH session of an application.
    /// </summary>
    public class SshViewModel : TerminalViewModel<MtoSshSettings>
    {
        public SshViewModel(Guid applicationDataId, ApplicationSshSettingsBinding settings, IDocumentOperations documentOperations)
            : base(applicationDataId, settings.SshSettings, settings.Server, documentOperations)
        {
        }

        public IMtoSshContolService SshService => GetService<IMtoSshContolService>();

        protected override bool? IsConnected => SshService?.IsConnected();

        protected override void Connect() => SshService.Connect();

        protected override void Close()
        {
            SshService?.BeforeClose();
            SshService?.Disconnect();
            SshService?.Dispose();
        }
    }
}
