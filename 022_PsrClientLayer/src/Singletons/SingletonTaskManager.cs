using JalrotorExceptionLib;
using PsrClientLayer.Enums;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Singletons
{
    /// <summary>
    /// Console output is written only when the current session has debug enabled.
    /// </summary>
    internal class TaskManagerDebugInfo
    {
        public static bool Consoleenabled
        {
            get { return CurrentSession.Debug; }
        }

        public static void Write(string s)
        {
            if (Consoleenabled)
                Console.WriteLine(s);
        }
    }

    /// <summary>
    /// Process-wide registry of running managed tasks, keyed by task id.
    /// </summary>
    [DebuggerStepThrough]
    public class SingletonTaskManager
    {
        private static readonly object InstanceLock = new object();
        private static SingletonTaskManager _instance;
        private readonly IDictionary<Guid, ManagedTask> _runningTasks;

        private SingletonTaskManager()
        {
            // Concurrent because tasks register and unregister from their own pool threads.
            _runningTasks = new ConcurrentDictionary<Guid, ManagedTask>();
            AllowNewTasks = true;
        }

        public static SingletonTaskManager Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                lock (InstanceLock)
                {
                    if (_instance != null)
                    {
                        return _instance;
                    }

                    _instance = new SingletonTaskManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Read by ManagedTask.Run; while false every new Run throws a ClientLoggedOut exception.
        /// </summary>
        public bool AllowNewTasks { get; set; }

        /// <summary>
        /// Startet einen ProgressTask welcher ein Lamda Ausdruck als Thread ausführt. Wir pro Thread nur 1 Lamda Ausdruck Ausgeführt, danach ist der Task beendet. 
        /// Falls bei einem ProcessTask eine Exception auftritt ist entweder eine Exception mit allen Fehlern die aufgetreten sind im grossen catch block enthalten 
        /// (Falls der gesamte Task wegen einer Exception abgebrochen wurde und abgebrochen werden musste. ) Oder Exceptions welche nicht dazu führen, dass der Task abgebrochen wird, werden im KeyPair ErrorText und ErrorObject übergeben.
        /// </summary>
        /// <param name="psrAction">Psr Action welche angefragt wird.</param>
        /// <param name="psrActionType">Action Typ welche angefragt wird.</param>
        /// <param name="progressMaxValue">Maximalwert an Workloaditems im Progresstask</param>
        public Task RunProgressTask(string taskName, PsrAction psrAction, PsrActionType psrActionType, Action<ProgressTask> action, ProgressBehaviour progressBehaviour = null, int progressMaxValue = 0)
        {
            // The task registers with this manager itself once it begins, not here.
            var progressTask = new ProgressTask(taskName, psrAction, psrActionType, action, progressBehaviour, progressMaxValue);
            return progressTask.Run();
        }

        /// <summary>
        /// Startet einen ProgressTask welcher eine Liste an Objekten Iteriert. Der in diesem Objekt stehende Code wird nicht geprüft aus etwa auflistungskonformität. Das ganze Objekt wird für jede Iteration ausgeführt.
        /// Falls bei einem ProcessTask eine Exception auftritt ist entweder eine Exception mit allen Fehlern die aufgetreten sind im grossen catch block enthalten 
        /// (Falls der gesamte Task wegen einer Exception abgebrochen wurde und abgebrochen werden musste. ) Oder Exceptions welche nicht dazu führen, dass der Task abgebrochen wird, werden im KeyPair ErrorText und ErrorObject übergeben.
        /// </summary>
        /// <param name="psrAction">Psr Action welche angefragt wird.</param>
        /// <param name="psrActionType">Action Typ welche angefragt wird.</param>
        /// <param name="dataList">Ein Array, Liste oder Dictionary aus welchem die die Daten ausgelesen werden können.</param>
        public Task RunMultiProgressTask<T>(string taskName, PsrAction psrAction, PsrActionType psrActionType, IList<T> dataList, Action<T, ILoopHandle<T>> loopAction, ProgressMultiTaskBehaviour<T> progressMultiTaskBehaviour = null)
        {
            var multiProgressTask = new MultiProgressTask<T>(taskName, psrAction, psrActionType, dataList, loopAction, progressMultiTaskBehaviour);
            return multiProgressTask.Run();
        }


        /// <summary>
        /// Startet einen Task mit einem Dem Namen welcher dem Benutzer is Statusleiste angezeigt werden soll. Async Ausführung.
        /// </summary>
        public Task StartTask(ManagedTask task)
        {
            // Throws if the task was already started or new tasks are blocked.
            return task.Run();
        }


        /// <summary>
        /// Bricht einen Task ab.
        /// </summary>
        public void StopTask(Guid taskId)
        {
            var managedTask = GetTask(taskId);
            // Throws KeyNotFoundException if the task has already finished and unregistered.
            managedTask.CancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Listet alle Tasks auf die derzeit laufen.
        /// </summary>
        public IList<ManagedTask> GetAllRunningTasks()
        {
            return _runningTasks.Values.ToList();
        }

        public async Task StopAllTasks()
        {
            // Snapshot first, since tasks unregister themselves while this method runs.
            var taskList = _runningTasks.Values.ToList();

            if (TaskManagerDebugInfo.Consoleenabled)
            {
                foreach (var t in taskList)
                {
                    TaskManagerDebugInfo.Write("trying to cancel: " + t);
                }
            }

            foreach (var task in taskList)
            {
                // Only requests cancellation; each task must check its token to actually stop.
                task.Cancel();
            }

            var arrayTasks = taskList.Select(x => x.Task).ToArray();

            TaskManagerDebugInfo.Write("waiting for tasks to end..");
            // Waits for every snapshotted task to reach its finally block; a faulted task makes
            // this await throw.
            await Task.WhenAll(arrayTasks);
            TaskManagerDebugInfo.Write("all tasks have finished");
        }

        public ManagedTask GetTask(Guid taskId)
        {
            // Throws for ids that are not running, including tasks already finished.
            return _runningTasks[taskId];
        }

        public void OnTaskStarted(ManagedTask task)
        {
            // Throws if the same id is registered twice.
            _runningTasks.Add(task.TaskId, task);
            TaskManagerDebugInfo.Write("task started: " + task);
        }

        public void OnTaskFinishedSucessfully(Guid taskId)
        {
        }

        public void OnTaskFinishedFinally(Guid taskId)
        {
            // Throws if the id was never registered.
            var task = _runningTasks[taskId];
            TaskManagerDebugInfo.Write("task finished: " + task);
            _runningTasks.Remove(taskId);
        }

        public void OnTaskFinishedWithException(Guid taskId, Exception ex)
        {
        }

        public void OnTaskWasAborted(Guid taskId)
        {
        }

        public void OnTaskFinishedWithMultipleExceptions(Guid taskId, List<ErrorItem> errorList)
        {
        }
    }
}
