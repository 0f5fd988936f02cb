/*
 * Caches roles per SessionId. A role list is loaded once from the session's RoleHandler, and the
 * server's add, edit, remove and rights-changed events keep it current. Two dictionaries are kept:
 * one keyed by role Id and one keyed by ActiveDirectoryObjektId. Every lookup goes through
 * GetRolesDictionary, which does the first load. Event handlers then patch both maps under
 * Synclock. DisposeInstance drops the session's instance and its caches, so a later GetInstance
 * starts fresh.
 */
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PrisaRio;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleRo;

namespace PsrClientLayer.Singletons
{
    public sealed class SingletonRolesList : PsrBindableBase
    {
        private static readonly object Synclock = new object();
        /// <summary>
        /// Both maps stay null until the first GetRolesDictionary call, and are set to null again
        /// by DisposeInstance.
        /// </summary>
        private Dictionary<Guid, JalrotorRole> _rolesDict;
        /// <summary>
        /// Keyed by ActiveDirectoryObjektId, not by role Id; only roles that have that id are
        /// stored here.
        /// </summary>
        private Dictionary<Guid, JalrotorRole> _activeDirectoryRolesDict;
        /// <summary>
        /// Subscriptions happen only if Aggregators is non-null at construction; otherwise this
        /// cache never receives server updates.
        /// </summary>
        private SingletonRolesList()
        {
            //subscribe all add, update, remove role events that come from server

            if (CurrentSession.Aggregators != null)
            {
                CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorRole>(OnRoleAdded);

                CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorRole>(OnRoleChanged);
         
                CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorRole>(OnRoleRemoved);

                CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
            }
        }

        public JalrotorRole GetRoleById(Guid roleId)
        {
            GetRolesDictionary().TryGetValue(roleId, out JalrotorRole role);

            return role;
        }

        /// <summary>
        /// The first call only forces the load. If the AD map is still null afterwards, an empty
        /// list is returned.
        /// </summary>
        public List<JalrotorRole> GetActiveDirectoryRolesOfProfile(Guid activeDirectoryProfileId)
        {
            GetRolesDictionary();

            return _activeDirectoryRolesDict?.Values.Where(r => r.ActiveDirectoryProfileId == activeDirectoryProfileId).ToList() ?? new List<JalrotorRole>();
        }

        public List<JalrotorRole> GetAllRoles()
        {
            return GetRolesDictionary().Values.ToList();
        }

        /// <summary>
        /// The server call runs outside the lock so it does not block other threads. Two first
        /// callers may both fetch, but only the first to reach the inside check fills the maps. A
        /// failed fetch or a null Session leaves empty maps cached, and those are not retried.
        /// </summary>
        private Dictionary<Guid, JalrotorRole> GetRolesDictionary()
        {
            if (_rolesDict == null)
            {
                List<JalrotorRole> rolesList = null;
                try
                {
                    rolesList = (Session?.RoleHandler.GetRoleList(new ListFilter()));
                }
                catch (Exception e)
                {
                    PsrTrace.ReportMessage(null, "Exception on GetRolesDictionary", e, PsrTraceCategories.Data);
                }

                lock (Synclock)
                {
                    if (_rolesDict == null)

                    {
                        _rolesDict = new Dictionary<Guid, JalrotorRole>();
                        _activeDirectoryRolesDict = new Dictionary<Guid, JalrotorRole>();

                        if (rolesList != null)
                        {

                            foreach (var role in rolesList)
                            {
                                // Duplicate ids keep their first occurrence in both maps.
                                if (!_rolesDict.ContainsKey(role.Id))
                                {
                                    _rolesDict.Add(role.Id, role);
                                }

                                if (role.ActiveDirectoryObjektId.HasValue)
                                {
                                    if (!_activeDirectoryRolesDict.ContainsKey(role.ActiveDirectoryObjektId.Value))
                                    {
                                        _activeDirectoryRolesDict.Add(role.ActiveDirectoryObjektId.Value, role);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return _rolesDict;
        }

        private class Nested
        {
            /// <summary>
            /// Holds one instance per session; GetInstance and DisposeInstance lock on this
            /// dictionary.
            /// </summary>
            internal static readonly Dictionary<SessionId, SingletonRolesList> Instances = new Dictionary<SessionId, SingletonRolesList>();
        }

        public static SingletonRolesList GetInstance(SessionId sessionId)
        {
            // The check, add and read all run inside the lock, so no read meets another
            // session's add.
            lock (Nested.Instances)
            {
                if (!Nested.Instances.ContainsKey(sessionId))
                {
                    Nested.Instances.Add(sessionId, new SingletonRolesList());
                }

                return Nested.Instances[sessionId];
            }
        }

        /// <summary>
        /// Only drops the cached maps and the entry; the old instance's server subscriptions stay
        /// as they are.
        /// </summary>
        public static void DisposeInstance(SessionId sessionId)
        {
            lock (Nested.Instances)
            {
                if (!Nested.Instances.ContainsKey(sessionId))
                    return;

                var instance = Nested.Instances[sessionId];

                Nested.Instances.Remove(sessionId);

                instance._rolesDict = null;
                instance._activeDirectoryRolesDict = null;
            }
        }

        /// <summary>
        /// Roles already present, for example roles the first load just fetched, are ignored rather
        /// than added twice.
        /// </summary>
        private void OnRoleAdded(JalrotorRole role)
        {
            if (role == null)
            {
                return;
            }

            if (GetRolesDictionary().ContainsKey(role.Id))
            {
                return;
            }

            lock (Synclock)
            {
                _rolesDict.Add(role.Id, role);

                if (role.ActiveDirectoryObjektId.HasValue)
                {
                    if (!_activeDirectoryRolesDict.ContainsKey(role.ActiveDirectoryObjektId.Value))
                    {
                        _activeDirectoryRolesDict.Add(role.ActiveDirectoryObjektId.Value, role);
                    }
                }
            }
        }

        /// <summary>
        /// Edits to roles not in the cache are dropped. The AD entry is replaced only when one
        /// already exists under the role's current AD object id, so a role that newly gains an id
        /// is not added to the AD map.
        /// </summary>
        private void OnRoleChanged(JalrotorRole role)
        {
            if (role == null)
            {
                return;
            }

            var oldRole = GetRoleById(role.Id);
            if (oldRole == null)
            {
                return;
            }

            lock (Synclock)
            {
                _rolesDict.Remove(role.Id);
                _rolesDict.Add(role.Id, role);

                if (role.ActiveDirectoryObjektId.HasValue)
                {
                    _activeDirectoryRolesDict.TryGetValue(role.ActiveDirectoryObjektId.Value, out var oldActiveDirectoryRole);

                    if (oldActiveDirectoryRole != null)
                    {
                        _activeDirectoryRolesDict.Remove(role.ActiveDirectoryObjektId.Value);
                        _activeDirectoryRolesDict.Add(role.ActiveDirectoryObjektId.Value, role);
                    }
                }
            }
        }

        /// <summary>
        /// The Id map is updated through RemoveRoleById before the lock is taken; the AD entry is
        /// then removed by the removed role's AD object id.
        /// </summary>
        private void OnRoleRemoved(JalrotorRole removedRole)
        {
            if (removedRole == null)
            {
                return;
            }

            RemoveRoleById(removedRole.Id);

            lock (Synclock)
            {
                if (removedRole.ActiveDirectoryObjektId.HasValue)
                {
                    if (_activeDirectoryRolesDict.ContainsKey(removedRole.ActiveDirectoryObjektId.Value))
                    {
                        _activeDirectoryRolesDict.Remove(removedRole.ActiveDirectoryObjektId.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Guid.Empty is ignored without loading the maps; any other id forces the load first.
        /// </summary>
        private void RemoveRoleById(Guid roleId)
        {
            if (roleId == Guid.Empty)
                return;

            var roles = GetRolesDictionary();

            if (roles.ContainsKey(roleId))
            {
                roles.Remove(roleId);
            }
        }

        /// <summary>
        /// Fetches the role fresh on a pool thread, then reconciles on the captured synchronization
        /// context. A known role with a null result is removed, a known role with a result is
        /// replaced, and an unknown role with a result is added.
        /// </summary>
        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            // && binds tighter than ||, so the handler returns when the type is neither role nor
            // user, or when DataId is empty.
            if (rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeRole && rightBindingObject.EntityObjectType != JalrotorEntityObjectType.EntityObjectTypeUser || rightBindingObject.DataId == Guid.Empty)
            {
                return;
            }

            Task.Run(() =>
            {
                return Session.RoleHandler.GetRole(rightBindingObject.DataId);
            }).ContinueWith((task) =>
            {
                var role = GetRoleById(rightBindingObject.DataId);
                if (role != null)
                {
                    if (task.Result == null)
                    {
                        OnRoleRemoved(role);
                    }
                    else
                    {
                        OnRoleChanged(task.Result);
                    }
                }
                else
                {
                    if (task.Result != null)
                    {
                        OnRoleAdded(task.Result);
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
