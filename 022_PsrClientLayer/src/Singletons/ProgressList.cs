using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLib;

namespace PsrClientLayer.Singletons
{
    /// <summary>
    /// The items of one ProgressTask.Foreach: enumerating it moves a sub progress bar under the
    /// parent's bar (or the parent's bar itself with useParentProgress), and it is the loop handle
    /// that records item errors on the owning task.
    /// </summary>
    [DebuggerStepThrough]
    public class ProgressList<T> : ILoopHandle<T>, IEnumerable<T>
    {
        private readonly IList<T> _items;
        private readonly ProgressTask _task;
        private readonly ProgressBinding _parentProgressBinding;
        private readonly bool _useParentProgress;

        public ProgressList(IList<T> items, ProgressLoopBehaviour<T> progressLoopBehaviour, ProgressTask task,
            ProgressBinding parentProgressBinding, bool useParentProgress)
        {
            _items = items ?? throw new ArgumentNullException(nameof(items));
            _task = task ?? throw new ArgumentNullException(nameof(task));
            _parentProgressBinding = parentProgressBinding;
            _useParentProgress = useParentProgress || parentProgressBinding == null;
            ProgressLoopBehaviour = ProgressBehaviourFactory.Initialize(progressLoopBehaviour);
        }

        public ProgressLoopBehaviour<T> ProgressLoopBehaviour { get; }
        public IProgressHandle ParentProgressHandle { get; set; }
        public IProgressHandle ChildProgressHandle { get; set; }
        public ProgressBinding ProgressBinding { get; private set; }

        public IEnumerator<T> GetEnumerator()
        {
            ProgressBinding = _useParentProgress
                ? _parentProgressBinding
                : SingletonProgressList.Instance?.AddSubProgress(_parentProgressBinding) ?? _parentProgressBinding;
            try
            {
                for (var i = 0; i < _items.Count; i++)
                {
                    var item = _items[i];
                    if (ProgressBinding != null && !ProgressLoopBehaviour.UpdateParentProgress)
                    {
                        ProgressBinding.MaxValue = _items.Count;
                        ProgressBinding.CurrentValue = i;
                        ProgressBinding.Info = ProgressLoopBehaviour.DataProgressInfoSelector(item);
                    }

                    yield return item;
                }
            }
            finally
            {
                if (!_useParentProgress && ProgressBinding != _parentProgressBinding)
                {
                    SingletonProgressList.Instance?.RemoveSubProgress(_parentProgressBinding);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// The error entries (text, data name, data id) for an item; an AggregateException gives
        /// one entry per inner exception.
        /// </summary>
        public IList<Tuple<string, string, Guid>> GetErrors(T item, Exception ex)
        {
            string dataName = ProgressLoopBehaviour.DataNameSelector(item);
            Guid dataId = ProgressLoopBehaviour.DataIdSelector(item);
            IEnumerable<Exception> exceptions = ex is AggregateException aggregateException ? aggregateException.InnerExceptions : new[] { ex };
            return exceptions.Select(e => new Tuple<string, string, Guid>(ProgressLoopBehaviour.DataErrorSelector(item, e), dataName, dataId)).ToList();
        }

        public void ErrorHappened(T item, string errorText)
        {
            _task.AddError(errorText, ProgressLoopBehaviour.DataNameSelector(item), ProgressLoopBehaviour.DataIdSelector(item));
        }

        public void ExceptionHappened(T item, Exception ex)
        {
            _task.AddErrors(GetErrors(item, ex));
        }

        public void ExceptionHappenedForDifferentObject(object item, Guid id, string dataName, Exception ex) => _task.ExceptionHappenedForDifferentObject(item, id, dataName, ex);

        public void ExceptionHappenedForDifferentObject<TOther>(TOther item, Exception ex) where TOther : INamedObject, IObjectWithId => _task.ExceptionHappenedForDifferentObject(item, ex);

        public void SetProgressInfo(string progressInfo, bool progressStep = true)
        {
            if (ProgressBinding == null) return;
            ProgressBinding.Info = progressInfo;
            if (progressStep) ProgressBinding.CurrentValue++;
        }

        public void Foreach<TItem>(IEnumerable<TItem> items, Action<TItem, ILoopHandle<TItem>> loopAction, ProgressLoopBehaviour<TItem> progressLoopBehaviour = null,
            bool useParentProgress = false, bool writeError = true)
        {
            _task.InternalForeach(this, items, loopAction, progressLoopBehaviour, ProgressBinding, useParentProgress, writeError);
        }

        public void DoServerProgressAction(PsrAction psrAction, PsrActionType psrActionType, SessionId sessionId, Action<int> serverAction, bool useCurrentBinding = false,
            Action<ProgressTaskEventArgs> onProgressFinished = null, Action<ProgressExceptionEventArgs> onProgressException = null,
            Func<string, ProgressTaskEventArgs, string> progressInfoSelector = null)
        {
            _task.DoServerProgressAction(psrAction, psrActionType, sessionId, serverAction, useCurrentBinding, onProgressFinished, onProgressException, progressInfoSelector);
        }

        public void Try(Action Try, Action<Exception> Catch = null, Action Finally = null) => _task.Try(Try, Catch, Finally);
    }
}
