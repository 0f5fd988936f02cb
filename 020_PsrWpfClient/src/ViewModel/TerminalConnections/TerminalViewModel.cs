using System;
using System.Windows.Media;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.TerminalConnections
{
    /// <summary>
    /// Tab with the terminal session of an application: it opens itself as a document when created, before
    /// its view exists; its view's terminal control (reached through the control service the view attaches)
    /// connects when the view has loaded (ViewLoadedCommand), or when the tab becomes active while its view
    /// is there, and is closed with the tab.
    /// </summary>
    public abstract class TerminalViewModel<TSettings> : PsrViewModelBase, IDocumentBase
    {
        private double _scale = 1;

        protected TerminalViewModel(Guid applicationDataId, TSettings settings, string title, IDocumentOperations documentOperations)
        {
            ApplicationDataId = applicationDataId;
            Settings = settings;
            documentOperations.AddDocument(title, this);
        }

        public Guid ApplicationDataId { get; }

        public TSettings Settings { get; }

        public ImageSource TabImage => null;

        public string DocumentId => null;

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        /// <summary>
        /// Run by the view when it has loaded: the tab is shown and its control service is attached.
        /// </summary>
        public PsrDelegateCommand ViewLoadedCommand => _viewLoadedCommand ?? (_viewLoadedCommand = new PsrDelegateCommand(() => ActiveChanged(true)));

        private PsrDelegateCommand _viewLoadedCommand;

        /// <summary>
        /// Null while no view has attached its control service.
        /// </summary>
        protected abstract bool? IsConnected { get; }

        protected abstract void Connect();

        protected abstract void Close();

        public bool Prepare() => true;

        public void Initialize()
        {
        }

        public void ActiveChanged(bool isActive)
        {
            if (isActive && IsConnected == false)
                Connect();
        }

        public void Refresh()
        {
        }

        public override void Dispose()
        {
            Close();
            base.Dispose();
        }
    }
}
