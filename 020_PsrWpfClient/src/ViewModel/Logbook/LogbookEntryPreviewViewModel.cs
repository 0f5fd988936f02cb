using PsrClientLayer.Models;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Logbook
{
    /// <summary>
    /// Read-only preview of one logbook entry, in the reading area or the quick view.
    /// </summary>
    public class LogbookEntryPreviewViewModel : PreviewViewModel<LogbookEntryModel>
    {
        private readonly IDocumentOperations _documentOperations;
        private LogbookEntryModel _logbookEntry;

        public LogbookEntryPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
        {
            _documentOperations = documentOperations;
            IsQuickView = isDisplayedInQuickView;
        }

        /// <summary>
        /// The entry shown; null shows nothing.
        /// </summary>
        public LogbookEntryModel LogbookEntry
        {
            get => _logbookEntry;
            private set => SetProperty(ref _logbookEntry, value, () => LogbookEntry);
        }

        public bool HasData => LogbookEntry != null;

        public override void ChangeData(LogbookEntryModel jalrotorData)
        {
            LogbookEntry = jalrotorData;
            RaisePropertyChanged(() => HasData);
        }

        public override void Initialize()
        {
        }

        public override void Refresh()
        {
            RaisePropertyChanged(() => LogbookEntry);
        }

        public override void Dispose()
        {
            LogbookEntry = null;
        }
    }
}
