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
    /// Tab with the RDP session of an application: it opens itself as a document when created; its
    /// view's terminal control connects once the tab is shown and is closed with the tab.
    /// </summary>
    public class RdpViewModel : PsrViewModelBase, IDocumentBase
    {
        private double _scale = 1;

        public RdpViewModel(Guid applicationDataId, ApplicationRdpSettingsBinding settings, IDocumentOperations documentOperations)
        {
            ApplicationDataId = applicationDataId;
            Settings = settings.RdpSettings;
            documentOperations.AddDocument(settings.GetConnectionParameter(), this);
        }

        public Guid ApplicationDataId { get; }

        public MtoRdpSettings Settings { get; }

        public IMtoRdpContolService RdpService => GetService<IMtoRdpContolService>();

        public ImageSource TabImage => null;

        public string DocumentId => null;

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        public bool Prepare() => true;

        public void Initialize()
        {
        }

        public void ActiveChanged(bool isActive)
        {
            if (isActive && RdpService?.IsConnected() == false)
                RdpService.Connect();
        }

        public void Refresh()
        {
        }

        public override void Dispose()
        {
            RdpService?.BeforeClose();
            RdpService?.Disconnect();
            RdpService?.Dispose();
            base.Dispose();
        }
    }
}
