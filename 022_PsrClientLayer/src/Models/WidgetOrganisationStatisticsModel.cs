/*
 * Builds chart points for a dashboard widget that count passwords, formulars, documents, roles,
 * users, groups and seals per organisational unit, driven by the ParentGroupId, IncludeSubParents
 * and SelectedEntityObjectTypes settings. Initialize runs first: it loads the group list and data
 * bindings through AsyncHelper.LoadFuncAsync and reports any exception through its callback.
 * RefreshWidgetChartPoints then replaces WidgetChartPoints with an empty list, gathers the units
 * to count and calls one refresher per selected type, or all seven when none is selected. Most
 * refreshers query in a background task and append their points in a continuation on the caller's
 * synchronization context, calling RefreshWidgetChartPointsAction after each append, so points
 * arrive in the order the queries finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.Utils;
using PsrClientLib;
using PsrCredentialExchangeLib;
using PsrKeyLib;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class WidgetOrganisationStatisticsModel : WidgetChartBaseDataModel
    {
        /// <summary>
        /// Holds the data bindings loaded by Initialize. It is readonly, so only its contents are
        /// replaced, and DataAvailable reports whether it holds any entry.
        /// </summary>
        private readonly List<JalrotorDataBinding> _dataBindingList;

        /// <summary>
        /// Groups beneath the parent unit. Initialize loads them only when Group or Seal is
        /// selected and sets null otherwise, and a null list makes the group refresher add nothing.
        /// </summary>
        private List<JalrotorOrganisationUnitGroup> _filteredGroupList;
        private IEnumerable<WidgetChartPoint> _widgetChartPointsHelperList;

        /// <summary>
        /// Lazily built cache behind EntityObjectTypeDictionary.
        /// </summary>
        private ObservableDictionary<JalrotorEntityObjectType, string> _entityObjectTypeDictionary;
        private WidgetOrganisationUnitSettings _settings;
        private string _widgetPeriodInfo;

        /// <summary>
        /// Assigning through the Settings property raises PropertyChanged for Settings during
        /// construction.
        /// </summary>
        public WidgetOrganisationStatisticsModel(WidgetOrganisationUnitSettings settings)
        {
            Settings = settings;
            _dataBindingList = new List<JalrotorDataBinding>();
        }

        /// <summary>
        /// Starts one background count per unit in organisationUnits. Each result is handled on the
        /// synchronization context captured at this call, so the caller must have one;
        /// TaskScheduler.FromCurrentSynchronizationContext throws InvalidOperationException
        /// otherwise. Faulted queries and zero counts add no point. Example: units X with 3
        /// passwords and Y with 0 add one point, X / Password / 3.
        /// </summary>
        private void RefreshWidgetChartPointsByObjectTypePassword(List<JalrotorOrganisationUnit> organisationUnits)
        {
            foreach (JalrotorOrganisationUnit jalrotorOrganisationUnit in organisationUnits)
            {
                ContainerListFilter containerListFilter = new ContainerListFilter
                {
                    FilterGroups = new List<ListFilterGroup>(),
                    SaveFilter = false //To prevent saving filter in database, which can cause problems sometimes
                };

                // Without a parent group and with only the user's own unit listed, the filter
                // stays empty, so the query counts passwords without an organisational unit
                // restriction. Several listed units are each counted on their own.
                if (Settings.ParentGroupId != null || organisationUnits.Count > 1)
                {
                    containerListFilter.FilterGroups.Add(new ListFilterGroupOrganisationUnit
                    {
                        OrganisationUnitFilter = new ListFilterObjectOrganisationUnit
                        {
                            SelectedOrganisationUnitId = jalrotorOrganisationUnit.Id,
                            FilterActive = true
                        }
                    });
                }

                var ou = jalrotorOrganisationUnit;
                // The count runs on the thread pool, while the continuation runs on the captured
                // context, so WidgetChartPoints and the action are touched only there and appends
                // from parallel queries do not interleave.
                Task.Run(() => Session.ContainerHandler.GetContainerCount(JalrotorContainerType.ContainerPassword, containerListFilter)).ContinueWith(t =>
                {
                    if (!t.IsFaulted && t.Result != 0)
                    {
                        WidgetChartPoint widgetChartPoint = new WidgetChartPoint
                        {
                            DataMember = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(ou.Id),
                            ArgumentDataMember = Global.EntityObjectTypePassword,
                            Value = t.Result
                        };
                        List<WidgetChartPoint> newPoints = new List<WidgetChartPoint>
                        {
                            widgetChartPoint
                        };

                        // Concat wraps the current sequence lazily rather than copying it, so each
                        // append nests one more layer, and the order of points follows the order
                        // in which the queries finish.
                        WidgetChartPoints = WidgetChartPoints.Concat(newPoints);

                        RefreshWidgetChartPointsAction?.Invoke();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Counts all formular containers with no unit filter and labels the total with the parent
        /// unit's name. The per-item points all share one argument, so grouping them yields a
        /// single point whose Value is the number of containers: 4 returned containers give one
        /// point with Value 4, and an empty list gives no point but still calls the action.
        /// </summary>
        private void RefreshWidgetChartPointsByObjectTypeFormular(Guid parentGroupId)
        {
            Task.Run(() => Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter
            {
                SaveFilter = false //To prevent saving filter in database, which can cause problems sometimes
            })).ContinueWith(t =>
            {
                if (t.Result != null)
                {
                    // The Value set here is not carried over; the grouped point below takes
                    // e.Count(), which is the same number.
                    IEnumerable<WidgetChartPoint> helper = t.Result.Select(e => new WidgetChartPoint
                    {
                        ArgumentDataMember = Global.EntityObjectTypeFormular,
                        Value = t.Result.Count
                    });

                    WidgetChartPoints = WidgetChartPoints.Concat(helper.GroupBy(e => e.ArgumentDataMember)
                        .Select(e => new WidgetChartPoint
                        {
                            DataMember =Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentGroupId),
                            ArgumentDataMember = e.Key,
                            Value = e.Count()
                        }));

                    RefreshWidgetChartPointsAction?.Invoke();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Counts documents per unit like the password refresher, except that the unit filter is
        /// always added, so even a single listed unit restricts the query to that unit.
        /// </summary>
        private void RefreshWidgetChartPointsByObjectTypeDocument(List<JalrotorOrganisationUnit> organisationUnits)
        {
            foreach (JalrotorOrganisationUnit jalrotorOrganisationUnit in organisationUnits)
            {
                ContainerListFilter containerListFilter = new ContainerListFilter
                {
                    FilterGroups = new List<ListFilterGroup>(),
                    SaveFilter = false //To prevent saving filter in database, which can cause problems sometimes
                };

                containerListFilter.FilterGroups.Add(new ListFilterGroupOrganisationUnit
                {
                    OrganisationUnitFilter = new ListFilterObjectOrganisationUnit
                    {
                        SelectedOrganisationUnitId = jalrotorOrganisationUnit.Id,
                        FilterActive = true
                    }
                });

                var ou = jalrotorOrganisationUnit;
                Task.Run(() => Session.ContainerHandler
                    .GetContainerCount(JalrotorContainerType.ContainerDocument, containerListFilter)).ContinueWith(t =>
                {
                    if (!t.IsFaulted && t.Result != 0)
                    {
                        WidgetChartPoint widgetChartPoint = new WidgetChartPoint
                        {
                            DataMember = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(ou.Id),
                            ArgumentDataMember = Global.EntityObjectTypeDocument,
                            Value = t.Result
                        };
                        List<WidgetChartPoint> newPoints = new List<WidgetChartPoint>
                        {
                            widgetChartPoint
                        };

                        WidgetChartPoints = WidgetChartPoints.Concat(newPoints);
                        RefreshWidgetChartPointsAction?.Invoke();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Counts the roles that GetUserRoles returns for ParentGroupId, or for the current user's
        /// id when none is set. That id equals the parentGroupId computed by
        /// RefreshWidgetChartPoints, which here only supplies the label. Grouping gives one point
        /// whose Value is the role count; no roles means no point, but the action is still called.
        /// </summary>
        private void RefreshWidgetChartPointsByObjectTypeRole(Guid parentGroupId)
        {
            var roleId = Settings.ParentGroupId ?? CurrentSession.User.Id;
            Task.Run(() => Session.RoleHandler.GetUserRoles(roleId).ToList()).ContinueWith(t =>
            {
                if (t.Result != null)
                {
                    IEnumerable<WidgetChartPoint> helper = t.Result.Select(e => new WidgetChartPoint
                    {
                        ArgumentDataMember = Global.EntityObjectTypeRole,
                        Value = t.Result.Count
                    });

                    WidgetChartPoints = WidgetChartPoints.Concat(helper.GroupBy(e => e.ArgumentDataMember)
                        .Select(e => new WidgetChartPoint
                        {
                            DataMember = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(parentGroupId),
                            ArgumentDataMember = e.Key,
                            Value = e.Count()
                        }));

                    RefreshWidgetChartPointsAction?.Invoke();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Runs synchronously and counts distinct users beneath parentGroupId per parent unit,
        /// honouring IncludeSubParents. Grouping by Id first drops a user who is listed more than
        /// once, and each remaining user is attributed to its cached parent unit's DataName.
        /// Example: A and B under X, C under Y, with A listed twice, give X:2 and Y:1. Users whose
        /// parent is not found get a null label and are counted together.
        /// </summary>
        private void RefreshWidgetChartPointsByObjectTypeUser(Guid parentGroupId)
        {
            // A null child list is treated as no users, so nothing is appended, but the action
            // still runs.
            List<JalrotorOrganisationUnitUser>
                organisationUnitUserList = (Session.OrganisationUnitHandler
                    .GetCachedParentOrganisationUnitChilds(parentGroupId, null, Settings.IncludeSubParents))
                    ?.OfType<JalrotorOrganisationUnitUser>().ToList()
                                           ?? new List<JalrotorOrganisationUnitUser>();

            var helper = organisationUnitUserList
                .GroupBy(g => g.Id).Select(w =>
                {
                    JalrotorOrganisationUnit organisationUnit =
                        Session.OrganisationUnitHandler.GetCachedParentOrganisationUnit(w.Key);
                    return new WidgetChartPoint
                    {
                        DataMember = organisationUnit?.DataName(),
                        ArgumentDataMember = Global.EntityObjectTypeUser
                    };
                });

            WidgetChartPoints = WidgetChartPoints.Concat(helper.GroupBy(e => new {e.DataMember, e.ArgumentDataMember})
                .Select(e => new WidgetChartPoint
                {
                    DataMember = e.Key.DataMember,
                    ArgumentDataMember = e.Key.ArgumentDataMember,
                    Value = e.Count()
                }));

            RefreshWidgetChartPointsAction?.Invoke();
        }

        /// <summary>
        /// Counts the groups in FilteredGroupList per parent unit name, the same way users are
        /// counted. It returns without calling the action when the list is null, which is the case
        /// when Initialize ran with neither Group nor Seal selected, an empty selection included.
        /// RefreshWidgetChartPointsByAll therefore adds no group counts after such an Initialize.
        /// </summary>
        private void RefreshWidgetChartPointsByObjectTypeGroup()
        {
            if (FilteredGroupList == null) return;

            IEnumerable<WidgetChartPoint> helper = FilteredGroupList.Select(e => new WidgetChartPoint
            {
                DataMember = Session.OrganisationUnitHandler.GetCachedParentOrganisationUnit(e.Id)?.DataName(),
                ArgumentDataMember = Global.EntityObjectTypeGroup
            });

            WidgetChartPoints = WidgetChartPoints.Concat(helper.GroupBy(e => new {e.DataMember, e.ArgumentDataMember})
                .Select(e => new WidgetChartPoint
                {
                    DataMember = e.Key.DataMember,
                    ArgumentDataMember = e.Key.ArgumentDataMember,
                    Value = e.Count()
                }));

            RefreshWidgetChartPointsAction?.Invoke();
        }

        /// <summary>
        /// Counts seals per unit through SealHandler, one background query per unit; units with
        /// zero seals add no point and do not trigger the action.
        /// </summary>
        private void RefreshWidgetChartPointsByObjectTypeSeal(List<JalrotorOrganisationUnit> organisationUnits)
        {
            foreach (JalrotorOrganisationUnit jalrotorOrganisationUnit in organisationUnits)
            {
                var ou = jalrotorOrganisationUnit;
                Task.Run(() => Session.SealHandler.GetSealCountByOrganisationUnit(ou.Id)).ContinueWith(s =>
                {
                    if (s.Result != 0)
                    {
                        WidgetChartPoint widgetChartPoint = new WidgetChartPoint
                        {
                            DataMember = Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(ou.Id),
                            ArgumentDataMember = Global.EntityObjectTypeSeal,
                            Value = s.Result
                        };
                        List<WidgetChartPoint> newPoints = new List<WidgetChartPoint>
                        {
                            widgetChartPoint
                        };

                        WidgetChartPoints = WidgetChartPoints.Concat(newPoints);
                        RefreshWidgetChartPointsAction?.Invoke();
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }


        /// <summary>
        /// Used when no type is selected. Each refresher appends on its own, so the user and group
        /// counts are appended before this returns, and the others arrive later as their queries
        /// finish.
        /// </summary>
        private void RefreshWidgetChartPointsByAll(
            Guid parentGroupId,
            List<JalrotorOrganisationUnit> organisationUnits)
        {
            RefreshWidgetChartPointsByObjectTypePassword(organisationUnits);
            RefreshWidgetChartPointsByObjectTypeFormular(parentGroupId);
            RefreshWidgetChartPointsByObjectTypeDocument(organisationUnits);
            RefreshWidgetChartPointsByObjectTypeRole(parentGroupId);
            RefreshWidgetChartPointsByObjectTypeUser(parentGroupId);
            RefreshWidgetChartPointsByObjectTypeGroup();
            RefreshWidgetChartPointsByObjectTypeSeal(organisationUnits);
        }

        /// <summary>
        /// Being async void, it cannot be awaited; callers learn of completion only through
        /// finished. That callback gets null on success or the first exception, and after a failure
        /// the remaining step is skipped. It has to finish before RefreshWidgetChartPoints for the
        /// group list and DataAvailable to match the current settings.
        /// </summary>
        public override async void Initialize(Action<Exception> finished = null)
        {
            try
            {
                FilteredGroupList = await AsyncHelper.LoadFuncAsync(() =>
                {
                    // Group children are loaded only when Group or Seal is selected; in every
                    // other case the list becomes null.
                    if (Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypeGroup) ||
                        Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypeSeal))
                    {
                        Guid groupId = Settings.ParentGroupId ?? CurrentSession.User.Id;
                        return (Session.OrganisationUnitHandler
                                    .GetCachedParentOrganisationUnitChilds(groupId, null, Settings.IncludeSubParents))
                               ?.OfType<JalrotorOrganisationUnitGroup>().ToList()
                               ?? new List<JalrotorOrganisationUnitGroup>();
                    }

                    return null;
                });
            }
            catch (Exception e)
            {
                finished?.Invoke(e);
                return;
            }

            try
            {
                // Collects data bindings in one of three ways. Without a parent, it takes the
                // current user's bindings. When the parent has no group beneath it at any depth,
                // it takes the parent's own bindings. Otherwise it takes the bindings of every
                // group beneath the parent, excluding the parent's own.
                var dataBindingHelper = await AsyncHelper.LoadFuncAsync(() =>
                {
                    // The first two branches start from the current contents of _dataBindingList,
                    // while the per-group branch starts from an empty list.
                    if (Settings.ParentGroupId == null)
                        return _dataBindingList.Concat(Session.DataBindingHandler.GetDataBindingByParent(CurrentSession.User.Id)).ToList();

                    List<JalrotorOrganisationUnit> organisationUnitGroups = Session.OrganisationUnitHandler
                        .GetCachedParentOrganisationUnitChilds(Settings.ParentGroupId.GetValueOrDefault(), null, true)
                        .Where(d => d is JalrotorOrganisationUnitGroup)
                        .ToList();

                    if (organisationUnitGroups.Count == 0)
                        return _dataBindingList.Concat(Session.DataBindingHandler.GetDataBindingByParent(Settings.ParentGroupId.GetValueOrDefault())).ToList();

                    List<JalrotorDataBinding> dataBindings = new List<JalrotorDataBinding>();
                    foreach (JalrotorOrganisationUnit organisationUnit in organisationUnitGroups)
                    {
                        dataBindings = dataBindings.Concat(Session.DataBindingHandler.GetDataBindingByParent(organisationUnit.Id)).ToList();
                    }

                    return dataBindings;
                });

                // ToList has already materialised the result before this Clear. Bindings held
                // before the call therefore survive in the first two branches and are dropped in
                // the per-group branch.
                _dataBindingList.Clear();
                if (dataBindingHelper != null)
                    _dataBindingList.AddRange(dataBindingHelper);
            }
            catch (Exception e)
            {
                finished?.Invoke(e);
                return;
            }

            finished?.Invoke(null);
        }

        /// <summary>
        /// Resets WidgetChartPoints to a new empty list and starts the refreshers; points fill in
        /// as each refresher appends. Without ParentGroupId, the current user's id is used both to
        /// query and to label the counts.
        /// </summary>
        public override void RefreshWidgetChartPoints(bool showRest = true)
        {
            Guid parentGroupId = Settings.ParentGroupId ?? CurrentSession.User.Id;

            if (!DataAvailable()) WidgetChartPoints = null;

            WidgetChartPoints = new List<WidgetChartPoint>();

            ContainerListFilter containerListFilter = new ContainerListFilter
            {
                FilterGroups = new List<ListFilterGroup>(),
                SaveFilter = false //To prevent saving filter in database, which can cause problems sometimes
            };

            if (Settings.ParentGroupId != null)
            {
                containerListFilter.FilterGroups.Add(new ListFilterGroupOrganisationUnit
                {
                    OrganisationUnitFilter = new ListFilterObjectOrganisationUnit
                    {
                        SelectedOrganisationUnitId = Settings.ParentGroupId,
                        IncludeSubOrganisationUnit = Settings.IncludeSubParents,
                        FilterActive = true
                    }
                });
            }

            List<JalrotorOrganisationUnit> organisationUnits = new List<JalrotorOrganisationUnit>();
            // With IncludeSubParents, the list holds every group beneath the parent at any depth,
            // followed by the parent itself; otherwise it holds only the parent. Only the first
            // case can give the password refresher more than one unit.
            if (Settings.IncludeSubParents)
            {
                List<JalrotorOrganisationUnitGroup> childOrganisationUnits =
                    (Session.OrganisationUnitHandler.GetCachedParentOrganisationUnitChilds(parentGroupId, null, true))
                    ?.OfType<JalrotorOrganisationUnitGroup>()
                    .ToList() ?? new List<JalrotorOrganisationUnitGroup>();

                organisationUnits.AddRange(childOrganisationUnits);
                organisationUnits.Add(Session.OrganisationUnitHandler.GetCachedOrganisationUnit(parentGroupId));
            }
            else
            {
                organisationUnits.Add(Session.OrganisationUnitHandler.GetCachedOrganisationUnit(parentGroupId));
            }


            // An empty selection means all types. Otherwise the selected types run in the fixed
            // order below, which sets which queries start first, not which finish first.
            if (Settings.SelectedEntityObjectTypes.Count == 0)
            {
                RefreshWidgetChartPointsByAll(parentGroupId, organisationUnits);
            }
            else
            {
                if (Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypePassword))
                {
                    RefreshWidgetChartPointsByObjectTypePassword(organisationUnits);
                }

                if (Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypeFormular))
                {
                    RefreshWidgetChartPointsByObjectTypeFormular(parentGroupId);
                }

                if (Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypeDocument))
                {
                    RefreshWidgetChartPointsByObjectTypeDocument(organisationUnits);
                }

                if (Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypeRole))
                {
                    RefreshWidgetChartPointsByObjectTypeRole(parentGroupId);
                }

                if (Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypeUser))
                {
                    RefreshWidgetChartPointsByObjectTypeUser(parentGroupId);
                }

                if (Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypeGroup))
                {
                    RefreshWidgetChartPointsByObjectTypeGroup();
                }

                if (Settings.SelectedEntityObjectTypes.Contains(JalrotorEntityObjectType.EntityObjectTypeSeal))
                {
                    RefreshWidgetChartPointsByObjectTypeSeal(organisationUnits);
                }
            }
        }

        /// <summary>
        /// True once Initialize has loaded at least one data binding.
        /// </summary>
        public override bool DataAvailable()
        {
            return _dataBindingList != null && _dataBindingList.Any();
        }

        public List<JalrotorOrganisationUnitGroup> FilteredGroupList
        {
            get => _filteredGroupList;
            set
            {
                _filteredGroupList = value;
                OnPropertyChanged("FilteredGroupList");
            }
        }

        public IEnumerable<WidgetChartPoint> WidgetChartPointsHelperList
        {
            get => _widgetChartPointsHelperList;
            set
            {
                _widgetChartPointsHelperList = value;
                OnPropertyChanged("WidgetChartPointsHelperList");
            }
        }

        /// <summary>
        /// Built on first read from every enum value except Group and Unknown. Each value is mapped
        /// to GetStringResourceByName on its name against Global, and the dictionary is then reused
        /// on later reads.
        /// </summary>
        public ObservableDictionary<JalrotorEntityObjectType, string> EntityObjectTypeDictionary
        {
            get
            {
                if (_entityObjectTypeDictionary != null) return _entityObjectTypeDictionary;
                IEnumerable<JalrotorEntityObjectType> helper = Enum.GetValues(typeof(JalrotorEntityObjectType)).Cast<JalrotorEntityObjectType>();
                _entityObjectTypeDictionary = new ObservableDictionary<JalrotorEntityObjectType, string>(helper
                    .Where(e => e != JalrotorEntityObjectType.EntityObjectTypeGroup && e != JalrotorEntityObjectType.EntityObjectTypeUnknown)
                    .ToDictionary(e => e, e => e.ToString().GetStringResourceByName(typeof(Global))));

                return _entityObjectTypeDictionary;
            }
        }

        public WidgetOrganisationUnitSettings Settings
        {
            get => _settings;
            set
            {
                _settings = value;
                OnPropertyChanged("Settings");
            }
        }

        public string WidgetPeriodInfo
        {
            get => _widgetPeriodInfo;
            set
            {
                _widgetPeriodInfo = value;
                OnPropertyChanged("WidgetPeriodInfo");
            }
        }

        /// <summary>
        /// Called after a refresher appends, so one refresh may call it several times. Password,
        /// document and seal counts call it only for a non-zero count; formulars and roles call it
        /// for any non-null result, users always, and groups whenever the list is non-null, even
        /// when they append nothing.
        /// </summary>
        public Action RefreshWidgetChartPointsAction { get; set; }

        /// <summary>
        /// Collections are emptied in place rather than replaced, so a later read of
        /// EntityObjectTypeDictionary returns the emptied instance instead of rebuilding it.
        /// </summary>
        protected override void DisposeModel()
        {
            _entityObjectTypeDictionary?.Clear();
            _widgetChartPointsHelperList = null;
            _filteredGroupList?.Clear();
            _dataBindingList.Clear();
        }
    }
}
