/*
 * Keeps, for each session, an in-memory index of organisation unit nodes and keeps that index in
 * step with change events. The first read through GetOrganisationUnitNodesDictionary loads all
 * nodes from the session's handler. It then builds a second index keyed by directory object id,
 * and both indexes hold the same node objects. The constructor subscribes handlers to add, edit
 * and remove events, data-binding events and data-right changes. These handlers update nodes in
 * place, insert or remove them, and set or clear a child's parent ids. DisposeInstance removes the
 * session's object and drops both indexes, so a later read through a held reference loads them
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Base;
using PrisaRio;
using QuaveVia.PsrService;

namespace PsrClientLayer.Singletons
{
	public sealed class SingletonOrganisationUnitNodesList : PsrBindableBase
	{
	    private static readonly object OuSynclock = new object();
	    /// <summary>
	    /// Main index from unit id to node. It is null until the first load and becomes null again
	    /// after DisposeInstance.
	    /// </summary>
	    private Dictionary<Guid, OrganisationUnitNode> _organisationUnitNodesDict;

            /// <summary>
            /// Is only used on the client GetOrganisationUnitNodesDictionary.
            /// </summary>
            private Dictionary<Guid, OrganisationUnitNode> _activeDirectoryOrganisationUnitDict;

            /// <summary>
            /// Captured once at construction and passed to every node this class creates.
            /// </summary>
            private readonly bool _isWpfClient;

            private class Nested
            {
                // Important! Type ctor marking is required for lazy init. Don't remove it!
                static Nested()
                {
                }

                internal static readonly Dictionary<SessionId, SingletonOrganisationUnitNodesList> Instances = new Dictionary<SessionId, SingletonOrganisationUnitNodesList>();
            }


            private SingletonOrganisationUnitNodesList()
            {
                _isWpfClient = CurrentSession.ApplicationType == ApplicationType.Wpf;
                // Handlers are subscribed only when the session has aggregators. Without them, the
                // index changes only through the load and the two Add methods.
                if (CurrentSession.Aggregators != null)
                {
                    // ReSharper disable ExplicitCallerInfoArgument
                    CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitAdded);
                    CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitAdded);
                    CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitChanged);
                    CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitChanged);
                    CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorOrganisationUnitUser>(OnOrganisationUnitRemoved);
                    CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorOrganisationUnitGroup>(OnOrganisationUnitRemoved);

                    CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorDataBinding>(OnDataBindingAdded);
                    CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorDataBinding>(OnDataBindingRemoved);

                    CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
                    // ReSharper restore ExplicitCallerInfoArgument
                }
            }

            public OrganisationUnitNode GetNodeById(Guid organisationUnitId)
            {
                OrganisationUnitNode node;
                // Returns null for an unknown id. The first call triggers the full load.
                GetOrganisationUnitNodesDictionary().TryGetValue(organisationUnitId, out node);
                return node;
            }
            public JalrotorOrganisationUnit GetOrganisationUnitById(Guid organisationUnitId)
            {
                return GetNodeById(organisationUnitId)?.OrganisationUnit;
            }

            public List<OrganisationUnitNode> GetActiveDirectoryNodesOfProfile(Guid activeDirectoryProfileId)
            {
                // Called only to make sure both indexes are built. Results come from the directory
                // index, so a unit whose directory id was already taken by another unit is not
                // returned.
                GetOrganisationUnitNodesDictionary();
                return _activeDirectoryOrganisationUnitDict?.Values.Where(o =>
                    o.OrganisationUnit.ActiveDirectoryProfileId == activeDirectoryProfileId).ToList() ?? new List<OrganisationUnitNode>();
            }

            /// <summary>
            /// Gets all loaded Organisation Unit Nodes.
            /// </summary>
            /// <returns></returns>
            public List<OrganisationUnitNode> GetAllNodes()
            {
                return GetOrganisationUnitNodesDictionary().Values.ToList();
            }

            public OrganisationUnitNode GetNodeByActiveDirectoryId(Guid activeDirectoryObjectGuid)
            {
                GetOrganisationUnitNodesDictionary();
                // The directory index holds one node per directory id: whichever unit with that id
                // was indexed first.
                _activeDirectoryOrganisationUnitDict.TryGetValue(activeDirectoryObjectGuid, out OrganisationUnitNode node);
                return node;
            }

            private Dictionary<Guid, OrganisationUnitNode> GetOrganisationUnitNodesDictionary() // Double lock is ok here!
            {
                // The load runs outside the lock, so concurrent first callers may each load.
                // Inside the lock, only the first caller to arrive stores its result, and the
                // other results are discarded. A failed load or a null Session leaves an empty
                // index. That empty index is kept and is not retried until DisposeInstance resets
                // it.
                if (_organisationUnitNodesDict == null)
                {
                    Dictionary<Guid, OrganisationUnitNode> loadedDict = null;
                    try
                    {
                        loadedDict = Session?.OrganisationUnitHandler.LoadOrganisationUnitNodeList(new ListFilter());
                    }
                    catch (Exception ex)
                    {
                        PsrTrace.ReportMessage(dbName: null,
                            information: "Exception on GetOrganisationUnitNodesDictionary", exception: ex,
                            category: PsrTraceCategories.Client, escalationLevel: EscalationLevels.ErrorMessage);
                    }
                    lock (OuSynclock) // Nur für Client
                    {
                        if (_organisationUnitNodesDict == null)
                        {
                            _organisationUnitNodesDict = loadedDict ?? new Dictionary<Guid, OrganisationUnitNode>();
                            _activeDirectoryOrganisationUnitDict = new Dictionary<Guid, OrganisationUnitNode>();
                            // ReSharper disable once LoopCanBePartlyConvertedToQuery
                            foreach (var loadedDictEntry in _organisationUnitNodesDict
                                .Where(kv => kv.Value.OrganisationUnit.ActiveDirectoryObjektId.HasValue).ToList())
                            {
                                var adObjectGuid = loadedDictEntry.Value.OrganisationUnit.ActiveDirectoryObjektId.GetValueOrDefault();
                                if(!_activeDirectoryOrganisationUnitDict.ContainsKey(adObjectGuid))
                                    _activeDirectoryOrganisationUnitDict.Add(adObjectGuid, loadedDictEntry.Value);
                            }
                        }
                    }
                }
                return _organisationUnitNodesDict;
            }// Double lock is ok here!

            public void AddUserToList(JalrotorOrganisationUnitUser user)
            {
                if (user == null)
                    throw new ArgumentNullException(nameof(user));

                // Builds both indexes before the insert, so the new node is not lost when the load
                // later replaces a null index.
                if (_organisationUnitNodesDict == null)
                    GetOrganisationUnitNodesDictionary();
                lock (OuSynclock)
                {
                    var userNode = new OrganisationUnitNode(user, _isWpfClient);
                    // Dictionary.Add throws ArgumentException when the unit id is already present.
                    // The ?. skips the insert while the index is null.
                    _organisationUnitNodesDict?.Add(user.Id, userNode);
                    if (user.ActiveDirectoryObjektId.HasValue && _activeDirectoryOrganisationUnitDict != null &&
                        !_activeDirectoryOrganisationUnitDict.ContainsKey(user.ActiveDirectoryObjektId.Value))
                        _activeDirectoryOrganisationUnitDict.Add(user.ActiveDirectoryObjektId.Value, userNode);
                }
            }
            public void AddOrganisationUnitToList(JalrotorOrganisationUnit ou)
            {
                if (ou == null)
                    throw new ArgumentNullException(nameof(ou));

                if (_organisationUnitNodesDict == null)
                    GetOrganisationUnitNodesDictionary();
                lock (OuSynclock)
                {
                    var ouNode = new OrganisationUnitNode(ou, _isWpfClient);
                    _organisationUnitNodesDict?.Add(ou.Id, ouNode);
                    if (ou.ActiveDirectoryObjektId.HasValue && _activeDirectoryOrganisationUnitDict != null &&
                        !_activeDirectoryOrganisationUnitDict.ContainsKey(ou.ActiveDirectoryObjektId.Value))
                        _activeDirectoryOrganisationUnitDict.Add(ou.ActiveDirectoryObjektId.Value, ouNode);
                }
            }

            public static SingletonOrganisationUnitNodesList GetInstance(SessionId sessionId)
            {
                // The check, add and read all run inside the lock, so two threads cannot both add
                // the same session and no read overlaps a write.
                lock (Nested.Instances) //atomic operation
                {
                    // The first request for a session constructs the object, which subscribes its
                    // handlers at that moment.
                    if (!Nested.Instances.ContainsKey(sessionId))
                        Nested.Instances.Add(sessionId, new SingletonOrganisationUnitNodesList());

                    return Nested.Instances[sessionId];
                }
            }

            /// <summary>
            /// Disposes Instance.
            /// </summary>
            /// <param name="sessionId">Session key to dispose.</param>
            public static void DisposeInstance(SessionId sessionId)
            {
                lock (Nested.Instances) //atomic operation
                {
                    if (!Nested.Instances.ContainsKey(sessionId))
                        return;

                    var disposingInstance = Nested.Instances[sessionId];
                    Nested.Instances.Remove(sessionId);

                    // A caller that still holds this object will reload both indexes on its next
                    // read.
                    disposingInstance._organisationUnitNodesDict = null;
                    disposingInstance._activeDirectoryOrganisationUnitDict = null;
                }
            }

        private void OnOrganisationUnitAdded(JalrotorOrganisationUnit newOrganisationUnit)
        {
            if (newOrganisationUnit == null)
                return;
            // This check forces the load and skips units already indexed, so the Add below does
            // not throw on a repeated id.
            if (GetOrganisationUnitNodesDictionary().ContainsKey(newOrganisationUnit.Id))
                return;
            var ouNode = new OrganisationUnitNode(newOrganisationUnit, _isWpfClient);
            lock (OuSynclock)
            {
                _organisationUnitNodesDict.Add(newOrganisationUnit.Id, ouNode);

                if (!newOrganisationUnit.ActiveDirectoryObjektId.HasValue ||
                    _activeDirectoryOrganisationUnitDict.ContainsKey(newOrganisationUnit.ActiveDirectoryObjektId.Value)) return;
                _activeDirectoryOrganisationUnitDict.Add(newOrganisationUnit.ActiveDirectoryObjektId.Value, ouNode);
            }
        }
        private void OnOrganisationUnitChanged(JalrotorOrganisationUnit changedOrganisationUnit)
        {
            if (changedOrganisationUnit == null)
                return;
            // Replacing OrganisationUnit on the existing node keeps every holder of that node
            // current without re-inserting it.
            var ouNode = GetNodeById(changedOrganisationUnit.Id);
            if (ouNode == null)
                return;
            ouNode.OrganisationUnit = changedOrganisationUnit;

            // Image Cache löschen.
            Session?.OrganisationUnitHandler.ClearOrganisationUnitImageCache(changedOrganisationUnit.Id);

            if (!changedOrganisationUnit.ActiveDirectoryObjektId.HasValue) return;
            // Both dictionaries point to the same node objects. The node found by directory id is
            // only updated when it belongs to the changed unit.
            _activeDirectoryOrganisationUnitDict.TryGetValue(changedOrganisationUnit.ActiveDirectoryObjektId.Value, out OrganisationUnitNode adNode);
            if (adNode != null && adNode.OrganisationUnit.Id == changedOrganisationUnit.Id)
                adNode.OrganisationUnit = changedOrganisationUnit;
        }
        private void OnOrganisationUnitRemoved(JalrotorOrganisationUnit removedOrganisationUnit)
        {
            if (removedOrganisationUnit == null)
                return;
            // Removes the entry from the main index first. RemoveOrganisationUnitById ignores an
            // empty id or an unknown one.
            RemoveOrganisationUnitById(removedOrganisationUnit.Id);
            if (removedOrganisationUnit.ActiveDirectoryObjektId.HasValue)
            {
                // Only the entry of the removed unit itself; another unit with the same
                // directory id keeps its entry.
                if (_activeDirectoryOrganisationUnitDict.TryGetValue(removedOrganisationUnit
                    .ActiveDirectoryObjektId.Value, out OrganisationUnitNode adNode) && adNode.OrganisationUnit.Id == removedOrganisationUnit.Id)
                    _activeDirectoryOrganisationUnitDict.Remove(
                        removedOrganisationUnit.ActiveDirectoryObjektId.Value);
            }
        }
        private void RemoveOrganisationUnitById(Guid organisationUnitId)
        {
            if (organisationUnitId == Guid.Empty)
                return;
            var ouNodes = GetOrganisationUnitNodesDictionary();
            if (ouNodes.ContainsKey(organisationUnitId))
                ouNodes.Remove(organisationUnitId);
        }
        private void OnDataBindingAdded(JalrotorDataBinding dataBinding)
        {
            // A binding with an empty child or parent id carries no relation, so it is ignored.
            if (dataBinding == null ||
                dataBinding.DataId == Guid.Empty || dataBinding.ParentDataId == Guid.Empty)
                return;
            var child = GetNodeById(dataBinding.DataId);
            if (child == null)
                return;
            // A parent is set only when the child has none, so a second binding to another parent
            // leaves the first parent in place.
            if (child.ParentOrganisationUnitId != Guid.Empty)
                return;
            var parentNode = GetNodeById(dataBinding.ParentDataId);
            // If the parent unit is not in the index, ParentOrganisationUnitId is still set but
            // ParentNodeId stays Guid.Empty. Example: binding child C to an unknown parent P gives
            // C parent unit P and parent node Empty.
            var parentNodeId = parentNode?.NodeId ?? Guid.Empty;
            child.ParentOrganisationUnitId = dataBinding.ParentDataId;
            child.ParentNodeId = parentNodeId;
        }
        private void OnDataBindingRemoved(JalrotorDataBinding dataBinding)
        {
            if (dataBinding == null ||
                dataBinding.DataId == Guid.Empty || dataBinding.ParentDataId == Guid.Empty)
                return;
            var child = GetNodeById(dataBinding.DataId);
            if (child == null)
                return;
            // Only a binding that names the child's current parent clears it. If the child points
            // at P, removing a binding to P2 leaves P in place.
            if (child.ParentOrganisationUnitId != dataBinding.ParentDataId)
                return;
            child.ParentOrganisationUnitId = Guid.Empty;
            child.ParentNodeId = Guid.Empty;
        }

        /// <summary>
        /// Is called when data rights (creator, owner, userRightlist) changed. It has to react on changed rights.
        /// </summary>
        /// <param name="rightBindingObject"> contains information about the changed right Binding like data Id and EntityObjectType.</param>
        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            // Because && binds tighter than ||, this returns when the type is neither user nor
            // group, or when the data id is empty. For example, a user type with a non-empty id
            // passes.
            if ((rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeUser) &&
                (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeGroup) ||
                rightBindingObject.DataId == Guid.Empty)
                return;

            // The unit is fetched on a worker thread and the result is applied on the
            // synchronization context current when this handler runs.
            // FromCurrentSynchronizationContext throws if there is none, so the handler must run
            // on a thread that has one.
            System.Threading.Tasks.Task.Run(() => Session.OrganisationUnitHandler.GetOrganisationUnit(rightBindingObject.DataId, rightBindingObject.EntityObjectType)).ContinueWith(task =>
            {
                // Cases: known locally and the fetch returns null, so the unit is removed; known
                // and fetched, so it is updated; unknown and fetched, so it is added; unknown and
                // null, so nothing changes.
                var localOu = GetOrganisationUnitById(rightBindingObject.DataId);
                if (localOu != null)
                {
                    if (task.Result == null)
                        OnOrganisationUnitRemoved(localOu);
                    else
                        OnOrganisationUnitChanged(task.Result);
                }
                else
                {
                    if (task.Result != null)
                        OnOrganisationUnitAdded(task.Result);
                }

            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
