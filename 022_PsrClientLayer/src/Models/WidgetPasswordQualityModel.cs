/*
 * Loads password containers through a container filter and turns them into chart points that count
 * containers per password quality level and per parent group. Initialize builds the filter from
 * WidgetPasswordQualitySettings, fetches containers in the background and refills the shared
 * _containerList. RefreshWidgetChartPoints then copies the containers that hold password items,
 * groups them off the UI thread and assigns WidgetChartPoints back on the captured synchronization
 * context. For the grid chart type the per-group counts are merged into one total per quality
 * level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class WidgetPasswordQualitySettings : WidgetSettingsChartBase
    {
        #region Properties

        /// <summary>
        /// When set, Initialize restricts loading to this organisation unit, and IncludeSubParents
        /// decides whether its sub-units are included as well.
        /// </summary>
        public Guid? ParentGroupId { get; set; }
        public List<JalrotorEntityObjectType> SelectedEntityObjectTypes { get; set; }

        /// <summary>
        /// Null or empty means every loaded container is counted; otherwise only containers whose
        /// Id is in this list are counted.
        /// </summary>
        public List<Guid> PasswordQualityDataIds { get; set; }

        public bool WidgetContentChangedActive { get; set; }

        public bool IncludeSubParents { get; set; }

        #endregion
    }

    public sealed class WidgetPasswordQualityModel : WidgetChartBaseDataModel
    {
        #region Private Fields

        private readonly List<JalrotorContainer> _containerList;
        private List<BarItemBinding> _widgetChartTypeGalleryItems;
        private ContainerListFilter _containerListFilter;
        private WidgetPasswordQualitySettings _settings;

        #endregion

        #region Constructors

        public WidgetPasswordQualityModel(WidgetPasswordQualitySettings settings)
        {
            _containerList = new List<JalrotorContainer>();

            Settings = settings;
        }

        #endregion

        #region Private Methods

        private void RefreshWidgetChartPointsByUser()
        {
            // Copied into a separate list on the calling thread, so a later Clear of
            // _containerList in Initialize or DisposeModel does not affect the background query.
            var containerList = _containerList.Where(e => e.Items?.Any(i => i.IsPasswordItem()) == true).ToList();

            // Without the organisation unit singleton for this session the group names cannot be
            // resolved, so WidgetChartPoints is left unchanged.
            if (SingletonOrganisationUnitNodesList.GetInstance(SessionId) == null) return;

            Task.Run(() =>
            {
                var ouSingleton = SingletonOrganisationUnitNodesList.GetInstance(SessionId);

                // Each container becomes a point (quality level text, group name), and equal pairs
                // are counted; only the first parent binding is used, and containers without one
                // fall under RootNodeName. Example: two "Sales" containers with the same level
                // text L give one point (L, Sales, 2).
                var query =
                    from cont in containerList
                    where Settings.PasswordQualityDataIds == null || !Settings.PasswordQualityDataIds.Any() ||
                        Settings.PasswordQualityDataIds.Contains(cont.Id)
                    let parentBinding = cont.ParentDataBindings?.FirstOrDefault()
                    let groupName = parentBinding != null
                        ? Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentBinding.ParentDataId, ouSingleton)
                        : WidgetPasswordQualityViewResource.RootNodeName
                    select new WidgetChartPoint
                    {
                        ArgumentDataMember = groupName,
                        DataMember = Session.PasswordHandler.GetPasswordQualityLevelText(cont.ContainerQuality)
                    } into point
                    group point by new
                    {
                        point.DataMember,
                        point.ArgumentDataMember
                    } into grp
                    select new WidgetChartPoint
                    {
                        DataMember = grp.Key.DataMember,
                        ArgumentDataMember = grp.Key.ArgumentDataMember,
                        Value = grp.Count()
                    };

                return query.ToList();
            }).ContinueWith(task =>
            {
                // The continuation runs on the synchronization context current when the refresh
                // was started, so WidgetChartPoints is assigned there;
                // FromCurrentSynchronizationContext throws InvalidOperationException if that
                // thread has no context.
                if (task.Exception != null)
                    throw task.Exception;

                // For the grid type, counts for the same level are summed across groups. Example:
                // (L, Sales, 2) and (L, IT, 1) become (All, L, 3).
                if (Settings.WidgetChartType != WidgetChartType.WidgetChartTypeGrid)
                {
                    WidgetChartPoints = task.Result;
                    return;
                }

                WidgetChartPoints = task.Result
                    .GroupBy(g => g.DataMember)
                    .Select(e => new WidgetChartPoint
                    {
                        DataMember = "All",
                        ArgumentDataMember = e.Key,
                        Value = e.Sum(s => s.Value)
                    });
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// async void, so the outcome is reported only through finished: null on success, or the
        /// exception thrown by the load.
        /// </summary>
        public override async void Initialize(Action<Exception> finished = null)
        {
            ContainerListFilter = new ContainerListFilter
            {
                FilterGroups = new List<ListFilterGroup>(),
                SaveFilter = false
            };

            // Without a ParentGroupId the filter has no groups, so containers are not restricted
            // by organisation unit.
            if (Settings.ParentGroupId.HasValue)
            {
                ContainerListFilter.FilterGroups.Add(new ListFilterGroupOrganisationUnit
                {
                    OrganisationUnitFilter = new ListFilterObjectOrganisationUnit
                    {
                        SelectedOrganisationUnitId = Settings.ParentGroupId,
                        IncludeSubOrganisationUnit = Settings.IncludeSubParents,
                        FilterActive = true
                    }
                });
            }

            try
            {
                var data = await AsyncHelper.LoadFuncAsync(() => Session.ContainerHandler.GetContainerListWithParentBindings(JalrotorContainerType.ContainerPassword, ContainerListFilter));

                // The list is cleared only after the load succeeds, so on failure the previously
                // loaded containers stay in place.
                _containerList.Clear();

                // A null result leaves the list empty, so DataAvailable returns false.
                if (data != null)
                    _containerList.AddRange(data);

                finished?.Invoke(null);
            }
            catch (Exception e)
            {
                finished?.Invoke(e);
            }

        }

        /// <summary>
        /// Refresh Widget ChartPoints
        /// </summary>
        public override void RefreshWidgetChartPoints(bool showRest = true)
        {
            if (!DataAvailable())
            {
                WidgetChartPoints = null;
            }

            RefreshWidgetChartPointsByUser();
        }

        public override bool DataAvailable()
        {
            return _containerList != null && _containerList.Any();
        }

        /// <summary>
        /// Returns the binding object for the chart type galery
        /// </summary>
        public override List<BarItemBinding> WidgetChartTypeGalleryItems
        {
            get
            {
                // Built once per model instance and then reused. The grid type is never offered
                // here, and chart types without a matching case below get no icon.
                if (_widgetChartTypeGalleryItems != null)
                    return _widgetChartTypeGalleryItems;

                _widgetChartTypeGalleryItems = new List<BarItemBinding>();

                foreach (WidgetChartType value in Enum.GetValues(typeof(WidgetChartType)))
                {
                    if (value == WidgetChartType.WidgetChartTypeGrid) continue;

                    var item = new BarItemBinding
                    {
                        Caption = LanguageHelper.GetStringResourceByName(value.ToString(), typeof(WidgetOptionsResource)),
                        Item = value
                    };

                    switch (value)
                    {
                        case WidgetChartType.WidgetChartTypePieSeries2D:
                            item.Icon = ImageResourceHelper.GetImageSource("ImageChartPieMulti");
                            break;
                        case WidgetChartType.WidgetChartTypeXyDiagram2D:
                            item.Icon = ImageResourceHelper.GetImageSource("ImageChartBarMulti");
                            break;
                        case WidgetChartType.WidgetChartTypeXyDiagram2DArea:
                            item.Icon = ImageResourceHelper.GetImageSource("ImageChartAreaMulti");
                            break;
                    }
                    _widgetChartTypeGalleryItems.Add(item);
                }

                return _widgetChartTypeGalleryItems;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Drops the loaded containers. DataAvailable then returns false until Initialize runs
        /// again.
        /// </summary>
        protected override void DisposeModel()
        {
            _containerList.Clear();
        }

        #endregion

        #region Public Properties

        public ContainerListFilter ContainerListFilter
        {
            get => _containerListFilter;
            set
            {
                _containerListFilter = value;
                // Raises the change notification on every assignment, even when the same filter is
                // assigned again.
                OnPropertyChanged(nameof(ContainerListFilter));
            }
        }

        public WidgetPasswordQualitySettings Settings
        {
            get => _settings;
            set
            {
                _settings = value;
                OnPropertyChanged(nameof(Settings));
            }
        }
        #endregion
    }
}
