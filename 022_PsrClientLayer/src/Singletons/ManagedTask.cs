/*
 * Defines a record for one per-item error and an abstract base for work that runs once on the
 * thread pool under the watch of SingletonTaskManager. Run refuses a second start and refuses
 * while the manager's AllowNewTasks is false. Otherwise it calls TaskStarted, PerformAction and,
 * in a finally block, TaskFinishedFinally on a pool thread. Each Task… helper sets Status, calls
 * the matching virtual On… hook for subclasses, then reports to the manager. The manager registers
 * the task when it starts and drops it on the final report.
 */
using JalrotorExceptionLib;
using PsrClientLayer.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace PsrClientLayer.Singletons
{
    /// <summary>
    /// Carries one warning or error collected during processing, so a multi-error report can name
    /// the affected data row.
    /// </summary>
    public class ErrorItem
    {
        /// <summary>
        /// Objekt welches im Dataverarbeitungsprozees verarbeitet wird, damit diese Zeile im Programm geräkliert werden kann.
        /// </summary>
        public Guid DataId;

        /// <summary>
        /// Anzeige welche in der späteren Fehlertabelle angezeigt wird.
        /// </summary>
        public string DataName;

        /// <summary>
        /// Warnung oder Fehler welcher im Progresstask auftritt.
        /// </summary>
        public string ErrorText;

        public ErrorItem()
        {

        }

        /// <summary>
        /// The tuple order is text, display name, id; swapping Item1 and Item2 at a call site would
        /// silently swap the columns.
        /// </summary>
        public ErrorItem(Tuple<string, string, Guid> errorTuple)
        {
            ErrorText = errorTuple.Item1;
            DataName = errorTuple.Item2;
            DataId = errorTuple.Item3;
        }
    }

    /// <summary>
    /// Basisklasse für Tasks welche vom <see cref="SingletonTaskManager"/> verwaltet werden.
    /// </summary>
    [DebuggerStepThrough]
    public abstract class ManagedTask
    {
        internal PsrAction _action;

        internal PsrActionType _actionType;

        /// <summary>
        /// Set by Run; SingletonTaskManager.StopAllTasks awaits this after cancelling.
        /// </summary>
        internal Task Task;

        internal Action TaskAction;

        internal bool HasBeenStarted;

        /// <summary>
        /// Key under which the manager tracks this instance in its running-task dictionary.
        /// </summary>
        internal Guid TaskId;

        public string TaskName;

        public TaskStatus Status;

        /// <summary>
        /// Each subclass supplies the source; Cancel and both cancel checks read it.
        /// </summary>
        internal abstract CancellationTokenSource CancellationTokenSource { get; }

        /// <summary>
        /// A fresh Guid per instance keeps manager keys distinct, and the name defaults to that
        /// Guid's text until a subclass sets it.
        /// </summary>
        internal ManagedTask()
        {
            HasBeenStarted = false;
            TaskId = Guid.NewGuid();
            TaskName = TaskId.ToString();
        }

        internal ManagedTask(Action taskAction) : this()
        {
            TaskAction = taskAction;
        }

        private void CheckHasBeenStarted()
        {
            if (HasBeenStarted)
            {
                throw new Exception(ToString() + "has already been started");
            }
        }

        public void Cancel()
        {
            CancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Loop-based subclasses can override this to check at each iteration start; the base just
        /// reports whether cancellation was requested.
        /// </summary>
        public virtual bool CheckIfCancelOnLoopStart()
        {
            return CheckIfCancelRequested();
        }

        public virtual bool CheckIfCancelRequested()
        {
            return CancellationTokenSource.IsCancellationRequested;
        }

        internal virtual void OnTaskStarted() { }

        internal virtual void OnTaskFinishedSuccessfully() { }

        internal virtual void OnTaskFinishedFinally() { }

        internal virtual void OnTaskFinishedWithException(Exception ex) { }

        internal virtual void OnTaskWasAborted() { }

        internal virtual void OnTaskFinishedWithMultipleExceptions(List<ErrorItem> errorList) { }

        public Task Run()
        {
            CheckHasBeenStarted();
            if (!SingletonTaskManager.Instance.AllowNewTasks)
            {
                throw new JalrotorException("Client is currently logging out", JalrotorExceptionCode.ClientLoggedOut);
            }
            HasBeenStarted = true;
            // TaskStarted registers the task with the manager before any work runs, and the
            // finally block unregisters it even when a hook throws. Because PerformAction catches
            // exceptions from the action, the returned Task normally completes without fault.
            Task = Task.Run(() =>
            {
                try
                {
                    TaskStarted();
                    PerformAction();
                }
                finally
                {
                    TaskFinishedFinally();
                }
            });
            return Task;
        }

        /// <summary>
        /// An exception from the action or from the success hooks is caught here and reported as
        /// Faulted, not rethrown.
        /// </summary>
        internal virtual void PerformAction()
        {
            try
            {
                TaskAction();

                TaskFinishedSucessfully();
            }
            catch (Exception ex)
            {
                TaskFinsishedWithException(ex);
            }
        }

        /// <summary>
        /// Status is set first so hooks and the manager see Running; the manager then adds the task
        /// to its dictionary under TaskId.
        /// </summary>
        internal void TaskStarted()
        {
            Status = TaskStatus.Running;
            OnTaskStarted();
            SingletonTaskManager.Instance.OnTaskStarted(this);
        }

        internal void TaskFinsishedWithException(Exception ex)
        {
            Status = TaskStatus.Faulted;
            OnTaskFinishedWithException(ex);
            SingletonTaskManager.Instance.OnTaskFinishedWithException(TaskId, ex);
        }

        internal void TaskWasAborted()
        {
            Status = TaskStatus.Canceled;
            OnTaskWasAborted();
            SingletonTaskManager.Instance.OnTaskWasAborted(TaskId);
        }

        internal void TaskFinishedWithMultipleExceptions(List<ErrorItem> errorList)
        {
            Status = TaskStatus.Faulted;
            OnTaskFinishedWithMultipleExceptions(errorList);
            SingletonTaskManager.Instance.OnTaskFinishedWithMultipleExceptions(TaskId, errorList);
        }

        internal void TaskFinishedSucessfully()
        {
            Status = TaskStatus.RanToCompletion;
            OnTaskFinishedSuccessfully();
            SingletonTaskManager.Instance.OnTaskFinishedSucessfully(TaskId);
        }

        /// <summary>
        /// Runs last on every path; the manager logs the task and removes its TaskId entry.
        /// </summary>
        internal void TaskFinishedFinally()
        {
            OnTaskFinishedFinally();
            SingletonTaskManager.Instance.OnTaskFinishedFinally(TaskId);
        }


        public override string ToString()
        {
            return "ManagedTask with Id \"" + TaskId.ToString() + "\"";
        }
    }
}
