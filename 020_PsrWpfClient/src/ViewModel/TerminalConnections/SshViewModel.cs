using System;
using System.Windows.Media;
using PsrClientLayer.BindingObjects;
using QuaveVia;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;
using PsrWpfClient.Wpf.Services;

namespace PsrWpfClient.ViewModel.TerminalConnections
{
    /// <summary>
    /// Tab with the SSH session of an application: it opens itself as a document when created; its
    /// view's terminal control connects once the tab is shown and is closed with the tab.
    /// </summary>
    public class SshViewModel : PsrViewModelBase, IDocumentBase
    {
        private double _scale = 1;

        public SshViewModel(Guid applicationDataId, ApplicationSshSettingsBinding settings, IDocumentOperations documentOperations)
        {
            ApplicationDataId = applicationDataId;
            Settings = settings.SshSettings;
            documentOperations.AddDocument(settings.Server, this);
        }

        public Guid ApplicationDataId { get; }

        public MtoSshSettings Settings { get; }

        public IMtoSshContolService SshService => GetService<IMtoSshContolService>();

        public ImageSource TabImage => null;

        public string DocumentId => null;

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        public bool Prepare() => true;

        public void Initialize()
        {
        }

        public void ActiveChanged(bool isActive)
        {
            if (isActive && SshService?.IsConnected() == false)
                SshService.Connect();
        }

        public void Refresh()
        {
        }

        public override void Dispose()
        {
            SshService?.BeforeClose();
            SshService?.Disconnect();
            SshService?.Dispose();
            base.Dispose();
        }
    }
}
