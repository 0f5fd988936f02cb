using PsrClientLayer.Models;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Developer export dialog: starts the export and shows its log.
    /// </summary>
    public class DevExportViewModel : PsrViewModelBase
    {
        private bool _isExporting;

        public DevExportViewModel()
        {
            Model = new DevExportModel();
            StartExportCommand = new PsrDelegateCommand(StartExport, () => !IsExporting);
        }

        public DevExportModel Model { get; }

        public PsrDelegateCommand StartExportCommand { get; }

        public bool IsExporting
        {
            get => _isExporting;
            private set
            {
                SetProperty(ref _isExporting, value, () => IsExporting);
                StartExportCommand.RaiseCanExecuteChanged();
            }
        }

        private void StartExport()
        {
            IsExporting = true;
            Model.StartExport(() => RunOnUiThread(() => IsExporting = false));
        }

        public override void Dispose()
        {
            Model.Dispose();
        }
    }
}
