using System.Windows.Media;
using PsrClientLayer.Models;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.Logbook
{
    /// <summary>
    /// Tab showing one logbook entry; entries are never changed.
    /// </summary>
    public class LogbookEntryEditViewModel : PsrViewModelBase, IDocumentBase
    {
        private double _scale = 1;

        public LogbookEntryEditViewModel(LogbookEntryModel logbookEntry, IDocumentOperations documentOperations, bool isQuickView)
        {
            Model = logbookEntry;
            IsQuickView = isQuickView;
        }

        public LogbookEntryModel Model { get; }

        public bool IsQuickView { get; }

        public ImageSource TabImage => null;

        public string DocumentId => null;

        public double Scale { get => _scale; set => SetProperty(ref _scale, value, () => Scale); }

        public bool Prepare() => true;

        public void Initialize()
        {
        }

        public void ActiveChanged(bool isActive)
        {
        }

        public void Refresh()
        {
        }
    }
}
