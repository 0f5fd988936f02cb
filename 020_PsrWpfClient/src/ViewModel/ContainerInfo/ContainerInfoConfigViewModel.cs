using System;
using DevExpress.Mvvm;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.ContainerInfo
{
    /// <summary>
    /// Edits the info configuration of a password; Save writes it into the container (it is stored
    /// with the password) and reports true, Cancel reports false. onClose runs when disposed.
    /// </summary>
    public class ContainerInfoConfigViewModel : PsrViewModelBase
    {
        private readonly Action<bool> _finished;
        private readonly Action _onClose;
        private string _config;

        public ContainerInfoConfigViewModel(Action<bool> finished, JalrotorContainer container, Action onClose, IDocumentOperations documentOperations)
        {
            _finished = finished;
            _onClose = onClose;
            Container = container;
            _config = container.ContainerInfoConfig;
            SaveCommand = new DelegateCommand(() =>
            {
                Container.ContainerInfoConfig = Config;
                _finished?.Invoke(true);
            });
            CancelCommand = new DelegateCommand(() => _finished?.Invoke(false));
        }

        public JalrotorContainer Container { get; }

        public string Config { get => _config; set => SetProperty(ref _config, value); }

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public override void Dispose()
        {
            base.Dispose();
            _onClose?.Invoke();
        }
    }
}
