/*
 * Keeps a per-session cache of JalrotorSystemTask objects, keyed by Id. The cache is loaded from
 * the server on first access and then kept current by aggregator add, edit and remove events and
 * by data-right changes. GetInstance hands out one instance per SessionId from a static
 * dictionary, and DisposeInstance removes it and drops its cache. Every read goes through
 * GetSystemTasksDictionary, which builds the dictionary lazily. The event handlers accept any
 * SystemTaskBase but act only on JalrotorSystemTask instances.
 */
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using PrisaRio;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Singletons
{
    public sealed class SingletonSystemTaskList : PsrBindableBase
    {
        /// <summary>
        /// Static, so one lock serializes cache writes across every session's instance.
        /// </summary>
        private static readonly object Synclock = new object();
        private Dictionary<Guid, JalrotorSystemTask> _systemTasksDict;

        /// <summary>
        /// Subscriptions are made only if CurrentSession.Aggregators is non-null at construction;
        /// otherwise the instance reflects only its first server load plus data-right reloads. Each
        /// concrete task type is subscribed separately for add, edit and remove, and all route to
        /// the same three handlers.
        /// </summary>
        private SingletonSystemTaskList()
        {
            if (CurrentSession.Aggregators != null)
            {
                CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorSystemTask>(OnSystemTaskAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorSystemTask>(OnSystemTaskChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorSystemTask>(OnSystemTaskRemoved);
                CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskBase>(OnSystemTaskAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskBase>(OnSystemTaskChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskBase>(OnSystemTaskRemoved);
                CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskOfflineViewExport>(OnSystemTaskAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskOfflineViewExport>(OnSystemTaskChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskOfflineViewExport>(OnSystemTaskRemoved);
                CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskReport>(OnSystemTaskAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskReport>(OnSystemTaskChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskReport>(OnSystemTaskRemoved);
                CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskActiveDirectorySync>(OnSystemTaskAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskActiveDirectorySync>(OnSystemTaskChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskActiveDirectorySync>(OnSystemTaskRemoved);
                CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskDiscoverService>(OnSystemTaskAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskDiscoverService>(OnSystemTaskChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskDiscoverService>(OnSystemTaskRemoved);
                CurrentSession.Aggregators?.SubscribeAddEvent<SystemTaskDesasterHtmlWebViewerExport>(OnSystemTaskAdded);
                CurrentSession.Aggregators?.SubscribeEditEvent<SystemTaskDesasterHtmlWebViewerExport>(OnSystemTaskChanged);
                CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskDesasterHtmlWebViewerExport>(OnSystemTaskRemoved);
                CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
            }
        }

        /// <summary>
        /// Returns null for an unknown id; the first call on a fresh instance triggers the server
        /// load.
        /// </summary>
        public JalrotorSystemTask GetSystemTaskById(Guid systemTaskId)
        {
            JalrotorSystemTask result;
            GetSystemTasksDictionary().TryGetValue(systemTaskId, out result);
            return result;
        }

        public List<JalrotorSystemTask> GetAllSystemTasks()
        {
            return GetSystemTasksDictionary().Values.ToList();
        }

        public bool AnyOfType(JalrotorSystemTaskType taskType)
        {
            return GetSystemTasksDictionary().Values.Any(t => t.SystemTaskType == taskType);
        }

        /// <summary>
        /// Holt das Dictionary aller <see cref="JalrotorSystemTask"/> die in der Datenbank gespeichert sind.
        /// Das Dictionary wird nur einmal aufgebaut.
        /// </summary>
        private Dictionary<Guid, JalrotorSystemTask> GetSystemTasksDictionary()
        {
            // The server call runs outside the lock so the lock is not held during a remote
            // request. Two threads may both load, but the second check inside the lock keeps only
            // the first result. If the call throws or Session is null, an empty, non-null
            // dictionary is built and not reloaded until DisposeInstance clears it.
            if (_systemTasksDict == null)
            {
                IEnumerable<JalrotorSystemTask> tasksFromServer = null;

                try
                {
                    // OfType drops any server entries that are not JalrotorSystemTask.
                    tasksFromServer = Session?.SystemTaskHandler.GetSystemTaskList(new ListFilter())?.OfType<JalrotorSystemTask>();
                }
                catch (Exception e)
                {
                    PsrTrace.ReportMessage(null, "Exception on GetSystemTasksDictionary", e, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
                }

                lock (Synclock)
                {
                    if (_systemTasksDict == null)
                    {
                        _systemTasksDict = new Dictionary<Guid, JalrotorSystemTask>();

                        if (tasksFromServer != null)
                        {
                            foreach (var task in tasksFromServer)
                            {
                                // On duplicate ids from the server, the first entry wins.
                                if (!_systemTasksDict.ContainsKey(task.Id))
                                {
                                    _systemTasksDict.Add(task.Id, task);
                                }
                            }
                        }
                    }
                }
            }

            return _systemTasksDict;
        }

        /// <summary>
        /// Klasse für den threadsicheren Singletonzugriff über <see cref="GetInstance"/>.
        /// </summary>
        private class Nested
        {
            /// <summary>
            /// One instance per SessionId, created on demand by GetInstance.
            /// </summary>
            internal static readonly Dictionary<SessionId, SingletonSystemTaskList> Instances;

            static Nested()
            {
                Instances = new Dictionary<SessionId, SingletonSystemTaskList>();
            }
        }

        public static SingletonSystemTaskList GetInstance(SessionId sessionId)
        {
            // The check, add and read all run inside the lock, so no read meets another
            // session's add and two callers for the same new session cannot both add an instance.
            lock (Nested.Instances)
            {
                if (!Nested.Instances.ContainsKey(sessionId))
                {
                    Nested.Instances.Add(sessionId, new SingletonSystemTaskList());
                }

                return Nested.Instances[sessionId];
            }
        }

        /// <summary>
        /// An unknown session is a no-op. Clearing the cache means anyone still holding the
        /// instance triggers a fresh server load on their next read.
        /// </summary>
        public static void DisposeInstance(SessionId sessionId)
        {
            lock (Nested.Instances)
            {
                if (!Nested.Instances.ContainsKey(sessionId))
                {
                    return;
                }

                var instance = Nested.Instances[sessionId];
                Nested.Instances.Remove(sessionId);
                instance._systemTasksDict = null;
            }
        }

        /// <summary>
        /// Non-JalrotorSystemTask events and ids already cached are ignored, so a repeated add
        /// event leaves the existing object in place.
        /// </summary>
        private void OnSystemTaskAdded(SystemTaskBase systemTaskBase)
        {
            var systemTask = systemTaskBase as JalrotorSystemTask;
            if (systemTask == null)
            {
                return;
            }

            var systemTasksDict = GetSystemTasksDictionary();
            if (systemTasksDict.ContainsKey(systemTask.Id))
            {
                return;
            }

            lock (Synclock)
            {
                systemTasksDict.Add(systemTask.Id, systemTask);
            }
        }

        /// <summary>
        /// Only ids already cached are replaced; an edit for an unknown id is not added. Remove
        /// then Add swaps in the new object reference rather than updating the old one.
        /// </summary>
        private void OnSystemTaskChanged(SystemTaskBase systemTaskBase)
        {
            var systemTask = systemTaskBase as JalrotorSystemTask;
            if (systemTask == null)
            {
                return;
            }

            var systemtask = GetSystemTaskById(systemTask.Id);
            if (systemtask == null)
            {
                return;
            }

            lock (Synclock)
            {
                _systemTasksDict.Remove(systemTask.Id);
                _systemTasksDict.Add(systemTask.Id, systemTask);
            }
        }

        private void OnSystemTaskRemoved(SystemTaskBase removedSystemTask)
        {
            if (removedSystemTask == null)
            {
                return;
            }

            RemoveSystemTaskById(removedSystemTask.Id);
        }

        /// <summary>
        /// Guid.Empty is ignored, and an id that is not cached is a no-op.
        /// </summary>
        private void RemoveSystemTaskById(Guid systemTaskId)
        {
            if (systemTaskId == Guid.Empty)
            {
                return;
            }

            var systemtasksdict = GetSystemTasksDictionary();

            if (systemtasksdict.ContainsKey(systemTaskId))
            {
                systemtasksdict.Remove(systemTaskId);
            }
        }

        /// <summary>
        /// Acts only on system-task right changes with a non-empty id. It reloads the task on a
        /// pool thread and applies the result on the calling thread's synchronization context, so
        /// it must be raised where one is current. Cached with a null result means the task is
        /// removed. Cached with a non-null result means it is replaced. Not cached with a non-null
        /// result means it is added.
        /// </summary>
        private void OnDataRightsChanged(DataRightChangedEvent rightBindingObject)
        {
            if (rightBindingObject.EntityObjectType != AlleRo.JalrotorEntityObjectType.EntityObjectTypeSystemTask || rightBindingObject.DataId == Guid.Empty)
            {
                return;
            }

            Task.Run(() =>
            {
                return Session.SystemTaskHandler.GetSystemTask(rightBindingObject.DataId);
            }).ContinueWith((task) =>
            {
                var filestosyncitemshanlder = GetSystemTaskById(rightBindingObject.DataId);
                if (filestosyncitemshanlder != null)
                {
                    if (task.Result == null)
                    {
                        OnSystemTaskRemoved(filestosyncitemshanlder);
                    }
                    else
                    {
                        OnSystemTaskChanged(task.Result);
                    }
                }
                else if (task.Result != null)
                {
                    OnSystemTaskAdded(task.Result);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
