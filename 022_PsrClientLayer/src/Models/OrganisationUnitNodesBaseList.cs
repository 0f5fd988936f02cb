/*
 * Keeps a subclass-supplied collection of organisation unit nodes and its selection in step with
 * add, edit and remove events for users, groups and data bindings published through the session's
 * aggregators. The constructor subscribes the handlers. Each handler finds nodes by organisation
 * unit id and makes its collection changes through RunOnUiThread. LoadOrganisationUnitNodeList
 * fetches a node dictionary from the session's organisation unit handler, sets IsLoading around
 * the call, times it with a static stopwatch and invokes the static LoadingFinished callback.
 * DisposeModel clears that static state and hands list cleanup to the subclass.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;

using PsrClientLayer.Base;
using PrisaRio;
using QuaveVia.PsrService;

#endregion

namespace PsrClientLayer.Models
{
    public abstract class OrganisationUnitNodesBaseList : PsrDataListModelBase
    {
        #region Variables

        protected static readonly object Synclock = new object();
        private readonly bool _isWpfClient;
        /// <summary>
        /// Static, so one stopwatch is shared by every instance of every subclass; each load
        /// replaces it and sets it to null when done.
        /// </summary>
        protected static Stopwatch Watch;

        /// <summary>
        /// Static callback shared by all instances, invoked after a non-empty load and cleared by
        /// DisposeModel of any instance.
        /// </summary>
        protected static Action LoadingFinished;

        private bool _isLoading;
        private long _loadingTime;

        #endregion

        #region Properties

        public abstract AddRangeObservableCollection<OrganisationUnitNode> OrganisationUnitNodes { get; }
        public abstract AddRangeObservableCollection<OrganisationUnitNode> SelectedOrganisationUnitNodes { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// When subscribeOnUserAdded is false, added users create no node; group additions, edits,
        /// removals and data binding events are subscribed whenever Aggregators is non-null.
        /// </summary>
        protected OrganisationUnitNodesBaseList(bool subscribeOnUserAdded)
        {
            _isWpfClient = CurrentSession.ApplicationType == ApplicationType.Wpf;
            if (CurrentSession.Aggregators != null)
            {
                if (subscribeOnUserAdded)
                {
                    CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitAdded);
                }

                CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitChanged);
                CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitRemoved);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitRemoved);
                CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorDataBinding>(OnDataBindingAdded);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorDataBinding>(OnDataBindingRemoved);
            }

            _isLoading = false;
            _loadingTime = 0;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Flag that is set to true, while the node list is loaded.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                // Comparing first means setting the same value raises no PropertyChanged.
                if (IsLoading == value)
                    return;

                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// Loading time of organisation units in ms.
        /// </summary>
        public long LoadingTime
        {
            get { return _loadingTime; }
            // Unlike IsLoading, this raises PropertyChanged on every set, even for an unchanged
            // value.
            protected set
            {
                _loadingTime = value;
                OnPropertyChanged(nameof(LoadingTime));
            }
        }

        #endregion

        #region Application Method

        private void OnOrganisationUnitAdded(JalrotorOrganisationUnit newOrganisationUnit)
        {
            if (newOrganisationUnit == null)
                return;

            // The node is built on the calling thread; only the collection changes are marshalled
            // to the UI thread, where the new node becomes the sole selection.
            var newNode = new OrganisationUnitNode(newOrganisationUnit, _isWpfClient);

            RunOnUiThread(() =>
            {
                OrganisationUnitNodes.Add(newNode);
                SelectedOrganisationUnitNodes.Clear();
                SelectedOrganisationUnitNodes.Add(newNode);
            });
        }

        private void OnOrganisationUnitChanged(JalrotorOrganisationUnit changedOrganisationUnit)
        {
            if (changedOrganisationUnit == null)
                return;

            // Clear removes every selected node, not just those of the changed unit, and only the
            // changed unit's nodes are re-added below, so other selected nodes are dropped.
            var selectionChanged =
                SelectedOrganisationUnitNodes.Any(n =>
                    n.OrganisationUnit != null && n.OrganisationUnit?.Id == changedOrganisationUnit.Id);

            if (selectionChanged)
            {
                RunOnUiThread(() => { SelectedOrganisationUnitNodes.Clear(); });
            }

            // Template groups are fetched once for the unit; with no session the list is null, and
            // null > 0 evaluates to false, so HasRightTemplateGroup becomes false.
            var templates = Session?.TemplateHandler.GetTemplateGroupList(changedOrganisationUnit.Id, true)
                .ToList();

            foreach (var node in OrganisationUnitNodes.Where(n =>
                n.OrganisationUnit != null && n.OrganisationUnit?.Id == changedOrganisationUnit.Id))
            {
                // Each matching node is updated in its own UI-thread call, and the unit's image
                // cache is cleared once per matching node.
                RunOnUiThread(() =>
                {
                    node.OrganisationUnit = changedOrganisationUnit;
                    node.HasRightTemplateGroup = templates?.Count > 0;
                    Session?.OrganisationUnitHandler.ClearOrganisationUnitImageCache(changedOrganisationUnit.Id);
                });

                if (selectionChanged)
                {
                    RunOnUiThread(() => { SelectedOrganisationUnitNodes.Add(node); });
                }
            }
        }

        private void OnOrganisationUnitRemoved(JalrotorOrganisationUnit removedOrganisationUnit)
        {
            if (removedOrganisationUnit == null)
                return;

            RemoveOrganisationUnitById(removedOrganisationUnit.Id);
        }

        /// <summary>
        /// A unit can appear in several nodes, so every node with that unit id is collected into a
        /// snapshot before any removal is queued.
        /// </summary>
        private void RemoveOrganisationUnitById(Guid organisationUnitId)
        {
            var nodes = OrganisationUnitNodes.Where(n =>
                n.OrganisationUnit != null && n.OrganisationUnit?.Id == organisationUnitId).ToList();

            for (var pos = nodes.Count - 1; pos >= 0; --pos)
            {
                // The for-loop variable is a single variable shared across iterations; copying it
                // into index gives each queued lambda its own value, so a deferred run removes the
                // intended node.
                var index = pos;
                RunOnUiThread(() => { OrganisationUnitNodes.Remove(nodes[index]); });
            }
        }

        private void OnDataBindingAdded(JalrotorDataBinding dataBinding)
        {
            // ignore removal of the temporary unbind to the default organisation unit.
            if (dataBinding == null || dataBinding.DataId == Guid.Empty || dataBinding.ParentDataId == Guid.Empty)
                return;

            // Only a node for the bound unit that has no parent yet is attached, so a node that
            // already has a parent is left unchanged.
            var node = OrganisationUnitNodes?.FirstOrDefault(n =>
                n.OrganisationUnit != null && n.OrganisationUnit?.Id == dataBinding.DataId &&
                n.ParentOrganisationUnitId == Guid.Empty);

            if (node == null)
                return;

            var parentNode =
                OrganisationUnitNodes.FirstOrDefault(n => n.OrganisationUnit?.Id == dataBinding.ParentDataId);

            // If the parent unit has no node, ParentOrganisationUnitId is still set but
            // ParentNodeId becomes Guid.Empty.
            var parentNodeId = parentNode?.NodeId ?? Guid.Empty;

            RunOnUiThread(() =>
            {
                node.ParentOrganisationUnitId = dataBinding.ParentDataId;
                node.ParentNodeId = parentNodeId;
            });
        }

        private void OnDataBindingRemoved(JalrotorDataBinding dataBinding)
        {
            // ignore removal of the temporary unbind to the default organisation unit.
            if (dataBinding == null || dataBinding.DataId == Guid.Empty || dataBinding.ParentDataId == Guid.Empty)
                return;

            // Matches only a node whose current parent equals the binding's parent, then clears
            // both parent ids.
            var node = OrganisationUnitNodes?.FirstOrDefault(n =>
                n.OrganisationUnit != null && n.OrganisationUnit?.Id == dataBinding.DataId &&
                n.ParentOrganisationUnitId == dataBinding.ParentDataId);

            if (node == null)
                return;

            RunOnUiThread(() =>
            {
                node.ParentOrganisationUnitId = Guid.Empty;
                node.ParentNodeId = Guid.Empty;
            });
        }

        #endregion

        /// <summary>
        /// Loads the organisation unit node list.
        /// </summary>
        /// <param name="filter">The filter used to load the organisation units.</param>
        /// <returns>Returns the loaded list of organisation unit nodes.</returns>
        public Dictionary<Guid, OrganisationUnitNode> LoadOrganisationUnitNodeList(ListFilter filter)
        {
            // This dictionary is returned when there is no user or nothing was loaded; otherwise
            // it is replaced by the loaded dictionary.
            var emptyList = new Dictionary<Guid, OrganisationUnitNode>();

            // Without a user the method returns before IsLoading or Watch are touched.
            if (CurrentSession.User == null)
                return emptyList;

            IsLoading = true;

            Watch = new Stopwatch();
            Watch.Start();

            var list = Session.OrganisationUnitHandler.LoadOrganisationUnitNodeList(filter);

            // A null or empty result ends loading without updating LoadingTime or invoking
            // LoadingFinished.
            if (list == null || list.Count == 0)
            {
                IsLoading = false;
                return emptyList;
            }

            emptyList = list;

            // Because Watch is static, a load on another instance can replace or null it, so
            // timing is recorded only while the shared watch is still running.
            if (Watch != null && Watch.IsRunning)
            {
                Watch.Stop();
                LoadingTime = Watch.ElapsedMilliseconds;
                PsrTrace.ReportMessage(null,
                    $"{emptyList.Count} OrganisationUnits loaded in {LoadingTime} ms.");
            }

            LoadingFinished?.Invoke();

            IsLoading = false;

            Watch = null;

            return emptyList;
        }

        protected abstract void DisposeOrganisationUnitNodeList();

        /// <summary>
        /// These fields are static, so disposing one instance clears the stopwatch and callback for
        /// all instances.
        /// </summary>
        protected override void DisposeModel()
        {
            Watch = null;
            LoadingFinished = null;
            DisposeOrganisationUnitNodeList();
        }
    }
}
