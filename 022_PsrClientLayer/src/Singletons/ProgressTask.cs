/*
 * A managed task that drives a progress binding, gathers per-item errors under a lock, and reports
 * its outcome to the shared SingletonProgressList on the UI dispatcher. The progress properties
 * keep their own fields and mirror them to the binding once it exists. OnTaskStarted creates the
 * binding, and PerformAction runs TaskAction and picks one outcome: success, multiple errors,
 * aborted, or exception. Cancellation is signalled by throwing one shared TaskCanceledException
 * instance, recognized by reference. Nested loops go through InternalForeach, which wraps the
 * items in a ProgressList linked as the child handle. DoServerProgressAction registers a server
 * token and polls until a finish callback fires.
 */
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace PsrClientLayer.Singletons
{
    /// <summary>
    /// The DebuggerStepThrough attribute makes the debugger step over this class's code.
    /// </summary>
    [DebuggerStepThrough]
    public class ProgressTask : ManagedTask, IProgressHandle
    {
        /// <summary>
        /// Matched by reference, not by type. A TaskCanceledException thrown by other code is not
        /// this instance, so RethrowException does not match it and PerformAction reports it as a
        /// failure, not an abort.
        /// </summary>
        private static readonly Exception AbortException = new TaskCanceledException();

        /// <summary>
        /// True when no maximum is known. The public constructor sets it when progressMaxValue is
        /// 0.
        /// </summary>
        internal bool IsIndeterminate = false;

        private int _progressMaxValue;

        private int _progressCurrentValue;
        private string _progressInfo;
        /// <summary>
        /// Every read and write of this list locks the list itself, because parallel loop threads
        /// add to it.
        /// </summary>
        internal readonly List<ErrorItem> ErrorList;
        public ProgressBinding ProgressBinding { get; set; }
        public IProgressHandle ParentProgressHandle { get; set; }
        public IProgressHandle ChildProgressHandle { get; set; }

        internal ProgressBehaviour ProgressBehaviour;

        /// <summary>
        /// The field stays authoritative. Before OnTaskStarted there is no binding, so only the
        /// field changes, and OnTaskStarted or RefreshProgress push the values later.
        /// </summary>
        internal int ProgressMaxValue
        {
            get => _progressMaxValue;
            set
            {
                _progressMaxValue = value;

                if (ProgressBinding == null)
                    return;

                ProgressBinding.MaxValue = value;
            }
        }

        internal int ProgressCurrentValue
        {
            get => _progressCurrentValue;
            set
            {
                _progressCurrentValue = value;

                if (ProgressBinding == null)
                    return;

                ProgressBinding.CurrentValue = value;
            }
        }

        internal string ProgressInfo
        {
            get => _progressInfo;
            set
            {
                _progressInfo = value;

                if (ProgressBinding == null)
                    return;

                ProgressBinding.Info = value;
            }
        }

        /// <summary>
        /// Gets the cancellation token source.
        /// </summary>
        /// <value>
        /// The cancellation token source.
        /// </value>
        internal override CancellationTokenSource CancellationTokenSource => ProgressBinding?.CancellationTokenSource;

        #region Constructors

        /// <summary>
        /// ProgressBehaviour is left null here, so a derived constructor must set it, because
        /// CheckIfCancelRequested and SetProgressInfo read it without a null check.
        /// </summary>
        internal ProgressTask(string taskName, PsrAction psrAction, PsrActionType psrActionType, bool dontShowNotificationOnFinish = false)
        {
            _action = psrAction;
            _actionType = psrActionType;

            ProgressCurrentValue = 0;

            TaskName = taskName ?? throw new ArgumentNullException(nameof(taskName));
            ErrorList = new List<ErrorItem>();
        }

        public ProgressTask(string taskName, PsrAction psrAction, PsrActionType psrActionType,
            Action<ProgressTask> action, ProgressBehaviour progressBehaviour = null,
            int progressMaxValue = 0) : this(taskName, psrAction, psrActionType)
        {
            ProgressMaxValue = progressMaxValue;
            // For example, a max of 0 gives an indeterminate bar and a max of 10 gives a
            // determinate one.
            IsIndeterminate = ProgressMaxValue == 0;
            ProgressBehaviour = ProgressBehaviourFactory.Initialize(progressBehaviour, taskName);

            // The user action receives this task, so it can report progress, errors and loops
            // through it.
            TaskAction = () =>
            {
                action(this);
            };
        }

        #endregion Constructors

        #region Try Catch Finally

        /// <summary>
        /// Executes the Try action and executes the Catch action in case that an exception occurs
        /// and executes the Finally action after the Catch action if it is not null.
        /// <para>
        /// If a <see cref="TaskCanceledException"/> occures, the exception is rethrown since
        /// it is used to stop the task.
        /// </para>
        /// <para>
        /// As well, a <see cref="ConnectionDownException"/> is rethrown because we don't
        /// want to also do another Catch action and to finish this Try Catch block.
        /// </para>
        /// </summary>
        /// <param name="Try">The try action.</param>
        /// <param name="Catch">The catch action, if not null</param>
        /// <param name="Finally">The finally action, if not null</param>
        /// <exception cref="TaskCanceledException">only if thrown inside the Try action</exception>
        /// <exception cref="ConnectionDownException">only if thrown inside the Try action</exception>
        public void Try(Action Try, Action<Exception> Catch = null, Action Finally = null)
        {
            // Catch runs only for exceptions that are not rethrown. Finally runs in every case,
            // including a rethrow.
            try
            {
                Try();
            }
            catch (Exception ex)
            {
                if (RethrowException(ex))
                    throw;

                Catch?.Invoke(ex);
            }
            finally
            {
                Finally?.Invoke();
            }
        }

        /// <summary>
        /// Returns true if the exception should be rethrown because this Exception
        /// does stop an outer Try Catch block from here (DO NOT CATCH IT AND CONTINUE).
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public bool RethrowException(Exception ex)
        {
            // True for connection-down exceptions and for the exact shared abort instance.
            return ProgressbarHelper.IsExceptionConnectionDownException(ex) ||
                ex == AbortException;
        }

        #endregion Try Catch Finally

        public override bool CheckIfCancelRequested()
        {
            // When the base reports cancellation and throwing is enabled, the abort instance
            // unwinds all loops and PerformAction turns it into an aborted outcome. So true is
            // only returned when throwing is disabled.
            var value = base.CheckIfCancelRequested();

            if (value && ProgressBehaviour.ThrowsIfCancelCheckTrue)
                throw AbortException;

            return value;
        }

        public void SetProgressInfo(string progressInfo, bool progressStep = true)
        {
            // Uses the behaviour's format string, which defaults to "{0}".
            ProgressInfo = string.Format(ProgressBehaviour.ProgressInfoFormatString, progressInfo);

            if (progressStep)
                ProgressStep();
        }

        internal void ProgressStep()
        {
            // The setter already mirrors the value to the binding. The extra write below only
            // happens for determinate tasks.
            ProgressCurrentValue++;

            if (ProgressBinding != null && !IsIndeterminate)
            {
                ProgressBinding.CurrentValue = ProgressCurrentValue;
            }
            TaskManagerDebugInfo.Write($"Progress: {ProgressCurrentValue}/{ProgressMaxValue}");
        }

         
                public bool HasErrors()
        {
            // Locking on the list matches AddError and AddErrors, so readers never see a list
            // being changed.
            lock (ErrorList)
            {
                return ErrorList.Any();
            }
        }


                public List<ErrorItem> GetErrors()
        {
            lock (ErrorList)
            {
                // Returns a copy, so the caller can enumerate it without holding the lock.
                return ErrorList.ToList();
            }
        }


                public int GetErrorCount()
        {
            lock (ErrorList)
            {
                return ErrorList.Count;
            }
        }


                public void AddError(string errorText, string dataName, Guid dataId)
        {
            lock (ErrorList)
            {
                ErrorList.Add(new ErrorItem
                {
                    DataId = dataId,
                    DataName = dataName,
                    ErrorText = errorText,
                });
            }
        }

        internal void AddErrors(IEnumerable<Tuple<string, string, Guid>> errors)
        {
            // The Select is lazy, so the ErrorItems are built while AddErrors holds the lock. The
            // tuple order is text, name, id.
            IEnumerable<ErrorItem> errorItems = errors.Select(x => new ErrorItem(x));
            AddErrors(errorItems);
        }

        internal void AddErrors(IEnumerable<ErrorItem> errors)
        {
            lock (ErrorList)
            {
                ErrorList.AddRange(errors);
            }
        }

        internal void RefreshProgress()
        {
            if (ProgressBinding == null)
                return;

            // Assigning the field back through the property pushes the text again. Together with
            // the lines below this resyncs the whole binding.
            ProgressInfo = _progressInfo;
            ProgressBinding.CurrentValue = ProgressCurrentValue;
            ProgressBinding.MaxValue = ProgressMaxValue;
            ProgressBinding.IsIndeterminate = IsIndeterminate;
        }

                public void Foreach<TItem>(
            IEnumerable<TItem> items, 
            Action<TItem, ILoopHandle<TItem>> loopAction, 
            ProgressLoopBehaviour<TItem> progressLoopBehaviour = null, 
            bool useParentProgress = false, bool writeError = true)
        {
            // This task is the calling handle, and the parent binding defaults to this task's own
            // binding.
            InternalForeach<TItem>(this, items, loopAction, progressLoopBehaviour, null, useParentProgress, writeError);
        }


                internal void InternalForeach<TItem>(
            IProgressHandle callingHandle,
            IEnumerable<TItem> items, 
            Action<TItem, ILoopHandle<TItem>> loopAction, 
            ProgressLoopBehaviour<TItem> progressLoopBehaviour = null, 
            ProgressBinding parentProgressBinding = null,
            bool useParentProgress = false, bool writeError = true)
        {
            if (parentProgressBinding == null) parentProgressBinding = ProgressBinding;

            // An IList is used as is, and any other sequence is copied once, so the count and the
            // iteration see the same items.
            IList<TItem> itemList = items as IList<TItem> ?? items.ToList();
            int itemCount = itemList.Count;

            // The new list and this handle are linked both ways. From then on the behaviour is
            // read from the list.
            ProgressList<TItem> progressList = LoopOver(itemList, progressLoopBehaviour, parentProgressBinding, useParentProgress);
            callingHandle.ChildProgressHandle = progressList;
            progressList.ParentProgressHandle = callingHandle;
            progressLoopBehaviour = progressList.ProgressLoopBehaviour;

            if (progressList == null)
                throw new Exception("ProgressList is null");

            if (progressLoopBehaviour == null)
                throw new Exception("ProgressBehaviour is null");

            //changes parent progress
            if (progressLoopBehaviour.UpdateParentProgress && itemCount > 0)
            {
                // This scales the parent so each item counts as a fraction of one step. For
                // example, Max 5 and Current 2 with 4 items become 20 and 8, four increments make
                // Current 12, and dividing by 4 in finally gives 5 and 3: exactly one step
                // further.
                callingHandle.ProgressBinding.MaxValue = callingHandle.ProgressBinding.MaxValue * itemCount;
                callingHandle.ProgressBinding.CurrentValue = callingHandle.ProgressBinding.CurrentValue * itemCount;
            }

            try
            {
                foreach (TItem item in progressList)
                {
                    //should be top to also update parent
                    if (progressLoopBehaviour.UpdateParentProgress)
                    {
                        // The parent moves before the cancel check and the action, so even a
                        // skipped or failing item counts.
                        callingHandle.ProgressBinding.CurrentValue++;
                    }

                    // Leaving here still runs the finally block below, which undoes the parent
                    // scaling.
                    if (progressLoopBehaviour.CanCancelOnLoopStart && CheckIfCancelRequested())
                        return;

                    try
                    {
                        loopAction(item, progressList);
                    }
                    catch (Exception ex)
                    {
                        //ignore exceptions only if not ui element stuff breaks badly
                        if (RethrowException(ex))
                            throw;

                        if (!progressLoopBehaviour.HandleLoopException)
                            throw;

                        // Turns the failure into error tuples for this item, built by the progress
                        // list.
                        IList<Tuple<string, string, Guid>> errors = progressList.GetErrors(item, ex);

                        // With writeError false, a handled exception is swallowed and not
                        // recorded.
                        if (writeError)
                            AddErrors(errors);
                    }
                }
            }
            finally
            {
                if (progressLoopBehaviour.UpdateParentProgress && itemCount > 0)
                {
                    // Integer division truncates when the parent value is not a multiple of
                    // itemCount.
                    callingHandle.ProgressBinding.MaxValue = callingHandle.ProgressBinding.MaxValue / itemCount;
                    callingHandle.ProgressBinding.CurrentValue = callingHandle.ProgressBinding.CurrentValue / itemCount;
                }
            }
        }

                public void DoServerProgressAction(PsrAction psrAction, PsrActionType psrActionType, Handler.SessionId sessionId, Action<int> serverAction, bool useCurrentBinding = false, Action<PsrClientLib.ProgressTaskEventArgs> onProgressFinished = null, Action<PsrClientLib.ProgressExceptionEventArgs> onProgressException = null, Func<string, PsrClientLib.ProgressTaskEventArgs, string> progressInfoSelector = null)
        {
            // Unless useCurrentBinding is set, the server progress gets its own sub-progress under
            // this task's binding.
            ProgressBinding progressBinding = useCurrentBinding
                ? ProgressBinding
                : SingletonProgressList.Instance.AddSubProgress(ProgressBinding, null);

            int tokenNr;
            // The token name is, for example, "Export-" followed by the task id.
            string tokenName = TaskName + "-" + TaskId.ToString();

            ManualResetEvent finishedEvent = new ManualResetEvent(false);

            tokenNr = ProgressbarHelper.RegisterTokenNameAndShowProgressbar(
                                tokenName, TaskName,
                                psrAction, psrActionType, sessionId,
                                args =>
                                {
                                    // Signalled first, so the wait loop below ends even if the
                                    // callback returns early on cancellation.
                                    finishedEvent.Set();

                                    if (CheckIfCancelRequested())
                                        return;

                                    onProgressFinished?.Invoke(args);
                                },
                                onProgressException,
                                progressInfoSelector,
                                progressBinding: progressBinding,
                                finishProgress: !useCurrentBinding);

            // The server work starts with the token number that its progress reports are
            // registered under.
            serverAction(tokenNr);

            // Checks for cancellation once per second. It returns or throws on cancellation, and
            // otherwise waits until the finish callback has fired.
            do
            {
                if (CheckIfCancelRequested())
                    return;

            } while (!finishedEvent.WaitOne(1000));
        }

                /// <summary>
                /// Records an error for an object of another type through the default selectors.
                /// The constraint guarantees both interface casts succeed.
                /// </summary>
                public void ExceptionHappenedForDifferentObject<TOther>(TOther item, Exception ex) where TOther : INamedObject, IObjectWithId
        {
            string dataName = ProgressBehaviourFactory.DefaultSelectors.DefaultINamedObjectNameSelector(item);
            Guid dataId = ProgressBehaviourFactory.DefaultSelectors.DefaultIObjectWithIdSelector(item);
            string errorText = ProgressBehaviourFactory.DefaultSelectors.DefaultErrorSelector(item, ex);

            AddError(errorText, dataName, dataId);
        }

                /// <summary>
                /// The caller supplies the id and name, and only the error text comes from the
                /// exception.
                /// </summary>
                public void ExceptionHappenedForDifferentObject(object item, Guid dataId, string dataName, Exception ex)
        {
            string errorText = ProgressBehaviourFactory.DefaultSelectors.DefaultErrorSelector(item, ex);

            AddError(errorText, dataName, dataId);
        }

        /// <summary>
        /// Defines a ForeachAction of items using a ProgressList. 
        /// Note: but use ProgressHandle because it can handle also if the TMA is Null
        /// </summary>
        /// <typeparam name="TItem">The type of the item.</typeparam>
        /// <param name="itemList">The item list.</param>
        /// <param name="args">The ForEachAction args.</param>
        internal ProgressList<TItem> LoopOver<TItem>(
            IList<TItem> itemList, ProgressLoopBehaviour<TItem> args = null,
            ProgressBinding parentProgressBinding = null, bool useParentProgress = false)
        {
            // The list is passed through uncopied. The IEnumerable overload below copies its input
            // first.
            if (parentProgressBinding == null) parentProgressBinding = ProgressBinding;

            return new ProgressList<TItem>(itemList, args, this, parentProgressBinding, useParentProgress);
        }

        internal ProgressList<TItem> LoopOver<TItem>(IEnumerable<TItem> itemList, ProgressLoopBehaviour<TItem> args = null,
            ProgressBinding parentProgressBinding = null, bool useParentProgress = false)
        {
            if (parentProgressBinding == null) parentProgressBinding = ProgressBinding;

            return new ProgressList<TItem>(
                                itemList.ToList(), 
                                args, 
                                this, 
                                parentProgressBinding, 
                                useParentProgress);
        }

        #region Managed Task Actions

        internal override void PerformAction()
        {
            try
            {
                // Runs the work, then chooses the outcome from the collected errors.
                TaskAction();

                if (!HasErrors())
                {
                    TaskFinishedSucessfully();
                }
                else
                {
                    List<ErrorItem> errorList;
                    // Copied under the lock, because other threads may still add errors.
                    lock (ErrorList)
                    {
                        errorList = ErrorList.ToList();
                    }

                    TaskFinishedWithMultipleExceptions(errorList);
                }
            }
            catch (Exception ex)
            {
                // Only the shared abort instance counts as an abort. Every other exception,
                // including connection-down, goes to TaskFinsishedWithException.
                if (ex == AbortException)
                    TaskWasAborted();
                else
                    TaskFinsishedWithException(ex);
            }
        }

        internal override void OnTaskStarted()
        {
            // Asks for no notification when ShowNotificationOnFinish is false. If there is no
            // SingletonProgressList instance, no binding is created.
            ProgressBinding = SingletonProgressList.Instance?
                .AddProgress(TaskName, ProgressBehaviour?.ShowNotificationOnFinish == false);

            if (ProgressBinding == null)
                return;

            // Invoke waits for the UI thread to apply the values. The binding is checked again
            // inside because this runs later, on that thread.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (ProgressBinding == null)
                    return;

                ProgressBinding.IsIndeterminate = IsIndeterminate;
                // Max and current are only pushed for determinate tasks.
                if (!IsIndeterminate)
                {
                    ProgressBinding.MaxValue = ProgressMaxValue;
                    ProgressBinding.CurrentValue = ProgressCurrentValue;
                }
            }));
        }

        internal override void OnTaskFinishedFinally()
        {
            // Called with this task, so FinishedAction can read its errors or state. The default
            // does nothing.
            ProgressBehaviour?.FinishedAction?.Invoke(this);
        }

        internal override void OnTaskFinishedSuccessfully()
        {
            // BeginInvoke queues the finish on the UI thread without waiting for it.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                SingletonProgressList.Instance?.FinishProgress(progressBinding: ProgressBinding, finishedPsrAction: _action, finishedPsrActionType: _actionType, dataErrorShowDataNameOnOne: true);
            }));
        }

        internal override void OnTaskFinishedWithException(Exception ex)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                SingletonProgressList.Instance?.FinishProgress(progressBinding: ProgressBinding, finishedPsrAction: _action, finishedPsrActionType: _actionType, hasError: true, exception: ex, dataErrorShowDataNameOnOne: true);
            }));
        }

        internal override void OnTaskWasAborted()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                SingletonProgressList.Instance?.FinishProgress(progressBinding: ProgressBinding, finishedPsrAction: _action, finishedPsrActionType: _actionType, hasError: true, dataErrorShowDataNameOnOne: true);
            }));
        }

        internal override void OnTaskFinishedWithMultipleExceptions(List<ErrorItem> errorList)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                List<Tuple<string, string, Guid>> logErrorList;

                // The logged list is rebuilt from ErrorList under the lock, while the errorList
                // argument only feeds the title selector.
                lock (ErrorList)
                {
                    logErrorList = ErrorList.Select(x => new Tuple<string, string, Guid>(x.ErrorText, x.DataName, x.DataId)).ToList();
                }

                SingletonProgressList.Instance?.FinishProgress(
                    progressBinding: ProgressBinding,
                    finishedPsrAction: _action,
                    finishedPsrActionType: _actionType,
                    hasError: ProgressBinding.CancellationTokenSource.IsCancellationRequested,
                    dataErrorList: logErrorList,
                    dataErrorTitle: ProgressBehaviour.DataErrorTitleSelector(errorList),
                    dataErrorShowDataNameOnOne: ProgressBehaviour.ErrorListShowDataNameOnSingleError);
            }));
        }

        #endregion Managed Task Actions

        public override string ToString()
        {
            // Gives text such as: ProgressTask with Id "…" and TaskName "Import".
            return "ProgressTask with Id \"" + TaskId + "\" and TaskName \"" + TaskName + "\"";
        }
    }
}
