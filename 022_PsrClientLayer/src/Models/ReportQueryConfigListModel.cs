using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Logic of the list of report query configurations: the report query configurations of the filter and the selected ones.
    /// </summary>
    public class ReportQueryConfigListModel : PsrDataListModelBase
    {
        private ListFilter _filter;

        public ReportQueryConfigListModel(ListFilter filter)
        {
            Filter = filter;
        }

        public ListFilter Filter
        {
            get => _filter;
            set => SetProperty(ref _filter, value);
        }

        public AddRangeObservableCollection<JalrotorReportQueryConfig> ReportQueryConfigs { get; } = new AddRangeObservableCollection<JalrotorReportQueryConfig>();

        public AddRangeObservableCollection<JalrotorReportQueryConfig> SelectedReportQueryConfigs { get; } = new AddRangeObservableCollection<JalrotorReportQueryConfig>();

        public void ChangeFilter(ListFilter filter) => Filter = filter;

        /// <summary>
        /// Deletes the listed report query configuration of the id on the server, then tells the editors and system tasks that show it.
        /// </summary>
        public void DeleteReportQueryConfig(Guid reportQueryConfigId)
        {
            var reportQueryConfig = ReportQueryConfigs.FirstOrDefault(c => c.Id == reportQueryConfigId);
            if (reportQueryConfig == null)
                return;
            Session.ReportQueryConfigHandler.DeleteReportQueryConfig(reportQueryConfig);
            CurrentSession.Aggregators?.PublishRemoveEvent(SessionId, reportQueryConfig);
        }

        /// <summary>
        /// Loads the report query configurations of the filter off the UI thread and replaces the list on the caller's context.
        /// </summary>
        public Task Load()
        {
            return Task.Run(() => Session.ReportQueryConfigHandler.GetReportQueryConfigList(Filter)).ContinueWith(t =>
            {
                var items = t.GetAwaiter().GetResult() ?? new List<JalrotorReportQueryConfig>();
                SelectedReportQueryConfigs.Clear();
                ReportQueryConfigs.Clear();
                ReportQueryConfigs.AddRange(items);
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
