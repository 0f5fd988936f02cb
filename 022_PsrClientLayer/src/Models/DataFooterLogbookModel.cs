/*
 * Holds the data record shown in a footer and the logbook entries that belong to it. ChangeData
 * sets the record, and setting it also switches footer visibility. LoadLogbookEntries fetches the
 * entries for the record's Id through the session's logbook handler. A caller stores those entries
 * in UnfilteredLogbookEntries. FilterLogbookEntries then copies the matching subset into the
 * observable LogbookEntries and selects the first entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class DataFooterLogbookModel : PsrModelBase
    {
        private readonly LogbookHandler _logbookHandler;

        private QuaveVia.PsrService.JalrotorData _data;
        private bool _isFooterVisible;

        private JalrotorLogbook _selectedLogbookEntry;
        private bool _isLoading;

        public DataFooterLogbookModel(SessionId sessionId)
        {
            // The handler is taken once from the session's handler set, so every load goes through
            // that session.
            _logbookHandler = HandlerManager.GetSession(sessionId).LogbookHandler;

            LogbookEntries = new AddRangeObservableCollection<JalrotorLogbook>();
        }

        public void ChangeData(QuaveVia.PsrService.JalrotorData data)
        {
            Data = data;
        }

        public void FilterLogbookEntries(List<Guid> organisationUnitIds)
        {
            // The selection is cleared before the list is emptied, so it never points at an entry
            // that has been removed.
            SelectedLogbookEntry = null;
            LogbookEntries.Clear();
            // A null or empty id list means no filter, and every unfiltered entry is shown.
            if (organisationUnitIds != null && organisationUnitIds.Count > 0)
            {
                List<JalrotorLogbook> filteredLogbookEntries = UnfilteredLogbookEntries
                    .Where(item => organisationUnitIds.Contains(item.OrganisationUnitId ?? default)).ToList();
                LogbookEntries.AddRange(filteredLogbookEntries);
            }
            else
            {
                LogbookEntries.AddRange(UnfilteredLogbookEntries);
            }
            
            // This selects the first visible entry, or null when nothing matched.
            SelectedLogbookEntry = LogbookEntries.FirstOrDefault();
        }

        public List<JalrotorLogbook> LoadLogbookEntries()
        {
            // With no record loaded, the result is an empty list, but a null handler result
            // returns null. Callers must handle both cases.
            if (Data == null) return new List<JalrotorLogbook>();
            ListFilter listFilter = new ListFilter {DataId = Data.Id};
            var result = _logbookHandler.GetLogbookEntrys(listFilter);
            if (result == null) return null;
            return result.ToList();
        }

        public QuaveVia.PsrService.JalrotorData Data
        {
            get => _data;
            private set
            {
                SetProperty(ref _data, value, nameof(Data));
                // The footer is visible exactly while a record is set. For example,
                // ChangeData(null) hides it.
                IsFooterVisible = value != null;
            }
        }

        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            private set => SetProperty(ref _isFooterVisible, value, nameof(IsFooterVisible));
        }

        public AddRangeObservableCollection<JalrotorLogbook> LogbookEntries { get; }
        /// <summary>
        /// This must be assigned before FilterLogbookEntries runs, because that method reads it
        /// without a null check.
        /// </summary>
        public List<JalrotorLogbook> UnfilteredLogbookEntries { get; set; }

        public JalrotorLogbook SelectedLogbookEntry
        {
            get => _selectedLogbookEntry;
            set => SetProperty(ref _selectedLogbookEntry, value, nameof(SelectedLogbookEntry));
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, nameof(IsLoading));
        }

        protected override void DisposeModel()
        {

        }
    }
}
