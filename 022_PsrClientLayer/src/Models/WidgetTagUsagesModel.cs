/*
 * Loads global tag usage statistics and turns them into chart points for a tag-usage widget, sized
 * and labelled by its settings. Initialize fetches every entry on a background task and stores it
 * in a field that DataAvailable and RefreshWidgetChartPoints read, so refreshing does nothing
 * until a load has returned entries. A refresh keeps entries with a positive count, ranks them by
 * count, keeps the selected number and can fold the remainder into one extra "Rest" point. The two
 * chart layouts differ only in which point property holds the tag name and which holds the
 * last-usage date.
 */
using JalrotorExceptionLib;
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Models
{

    public class WidgetTagUsagesModel : WidgetChartBaseDataModel
    {

        #region Private Fields

        /// <summary>
        /// Null until Initialize finishes successfully; DataAvailable treats null and empty the
        /// same.
        /// </summary>
        private List<TagGlobalUsageInfo> _tagUsageInfoEntrys;
        /// <summary>
        /// Cache built on first read of WidgetDataCountDictionary and reused after that.
        /// </summary>
        private Dictionary<WidgetDataCount, string> _widgetDataCountDictionary;

        #endregion Private Fields

        #region Constructors

        public WidgetTagUsagesModel(WidgetTagSettings settings)
        {
            Settings = settings;
        }

        #endregion Constructors

        #region Public Properties

        #region WidgetPeriodInfo
        public string WidgetPeriodInfo
        {
            get
            {
                // Uses the time-period enum name as the resource key, so the label follows the UI
                // language; it is empty without settings.
                if (Settings != null)
                    return LanguageHelper.GetStringResourceByName(Settings.ListFilterTimePeriod.ToString(), typeof(WidgetOptionsResource));
                return "";
            }
        }
        #endregion WidgetPeriodInfo

        #region Settings
        public WidgetTagSettings Settings { get; }
        #endregion Settings

        #region WidgetDataCountDictionary
        public Dictionary<WidgetDataCount, string> WidgetDataCountDictionary
        {
            get
            {
                // Built once: each enum member maps to its localized "All" label or to its integer
                // value as text.
                if (_widgetDataCountDictionary != null)
                    return _widgetDataCountDictionary;

                _widgetDataCountDictionary = new Dictionary<WidgetDataCount, string>();
                foreach (WidgetDataCount value in Enum.GetValues(typeof(WidgetDataCount)))
                {
                    _widgetDataCountDictionary.Add(value, value == WidgetDataCount.All ? WidgetTagUsagesViewResource.All : ((int)value).ToString());
                }

                return _widgetDataCountDictionary;
            }
        }

        #endregion WidgetDataCountDictionary

        #endregion Public Properties

        #region Public Methods

        #region Initialize

        public override async void Initialize(Action<Exception> finished = null)
        {
            try
            {
                // The query runs off the calling thread; on success finished gets null, and on
                // failure the error is traced and passed to finished instead, so callers learn the
                // outcome only through that callback.
                _tagUsageInfoEntrys = await Task.Run(() =>
                {
                    // The All member's integer value is passed as the count, so the full list is
                    // fetched and limiting happens later in RefreshWidgetChartPoints.
                    return Session.TagHandler.GetTagGlobalUsageInfos((int)WidgetDataCount.All);
                });
                finished?.Invoke(null);
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "WidgetTagUsagesModel->Initialize->", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
                finished?.Invoke(ex);
            }
        }
        #endregion Initialize

        #region RefreshWidgetChartPoints

        public override void RefreshWidgetChartPoints(bool showRest = true)
        {
            if (!DataAvailable())
                return;

            // Pie charts take the tag name as argument and the date as data member; other types
            // swap them. Example: counts A=5, B=3, C=0, D=2 with a selected count of 2 give A, B
            // and a Rest of 2, and C is dropped.
            var value =
                Settings.WidgetChartType ==
                WidgetChartType.WidgetChartTypePieSeries2D
                ? _tagUsageInfoEntrys
                    .Where(t => t.Count > 0)
                    .Select(e => new WidgetChartPoint
                    {
                        DataMember = e.LastUsage.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
                        ArgumentDataMember = e.Name,
                        Value = e.Count
                    })
                    .OrderByDescending(e => e.Value)
                    .ToList()
                : _tagUsageInfoEntrys
                    .Where(t => t.Count > 0)
                    .Select(e => new WidgetChartPoint
                    {
                        DataMember = e.Name,
                        ArgumentDataMember = e.LastUsage.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture),
                        Value = e.Count
                    })
                    .OrderByDescending(e => e.Value)
                    .ToList();

            var newWidgetChartPoints = new List<WidgetChartPoint>();
            // The enum's integer value is the number of top entries kept; All keeps every one.
            var limitedValue = Settings.SelectedWidgetDataCount != WidgetDataCount.All
                ? value.Take((int)Settings.SelectedWidgetDataCount)
                : value;
            newWidgetChartPoints.AddRange(limitedValue);

            if (Settings.SelectedWidgetDataCount != WidgetDataCount.All)
            {
                var rest = value.Skip((int)Settings.SelectedWidgetDataCount).Sum(e => e.Value);
                // The Rest point is added only when the caller asks for it and the skipped entries
                // sum to something other than zero.
                if (showRest && Math.Abs(rest) > 0)
                {
                    // The "Rest" label goes into the same property that holds tag names for this
                    // chart type, so it sits beside the other tags.
                    newWidgetChartPoints.Add(Settings.WidgetChartType != WidgetChartType.WidgetChartTypePieSeries2D
                        ? new WidgetChartPoint
                        {
                            DataMember = WidgetTagUsagesViewResource.Rest,
                            Value = rest
                        }
                        : new WidgetChartPoint
                        {
                            ArgumentDataMember = WidgetTagUsagesViewResource.Rest,
                            Value = rest
                        });
                }
            }

            // The finished list is assigned in one step rather than filling WidgetChartPoints item
            // by item.
            WidgetChartPoints = newWidgetChartPoints;
        }
        #endregion RefreshWidgetChartPoints

        #region DataAvailable

        public override bool DataAvailable()
        {
            return _tagUsageInfoEntrys != null && _tagUsageInfoEntrys.Any();
        }
        #endregion DataAvailable

        #endregion Public Methods
    }
}
