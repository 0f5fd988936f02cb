/*
 * Runs a caller-supplied action once per item of a list as a progress task, one item at a time or
 * in parallel, and records failures per item instead of stopping. The constructor fills the loop
 * behaviour and the base ProgressBehaviour through ProgressBehaviourFactory, then picks DoWork or
 * DoWorkParallel as TaskAction, which the base PerformAction runs. Each item passes through
 * DoLoopAction, which sets the progress text, calls the action with this task as its loop handle,
 * and sends caught exceptions to ExceptionHappened. The action can also report its own errors
 * through ErrorHappened or ExceptionHappened, and both add to the base class's locked error list.
 */
using PsrClientLayer.Enums;
using PrisaRio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Singletons
{
    public class MultiProgressTask<T> : ProgressTask, ILoopHandle<T>
    {
        private readonly IList<T> _dataList;
        private readonly Action<T, ILoopHandle<T>> _loopAction;

        internal readonly ProgressLoopBehaviour<T> ProgressLoopBehaviour;
        
        public MultiProgressTask(string taskName, PsrAction psrAction, PsrActionType psrActionType, IList<T> dataList,
            Action<T, ILoopHandle<T>> loopAction, ProgressMultiTaskBehaviour<T> progressMultiBehaviour = null) : 
            base(taskName, psrAction, psrActionType)
        {
            if (dataList == null) throw new ArgumentNullException(nameof(dataList));
            if (loopAction == null) throw new ArgumentNullException(nameof(loopAction));

            // A null progressMultiBehaviour yields a fresh default loop behaviour. Otherwise the
            // same object is filled in place, since ProgressMultiTaskBehaviour derives from
            // ProgressLoopBehaviour.
            ProgressLoopBehaviour = ProgressBehaviourFactory.Initialize(progressMultiBehaviour);
            // With no multi behaviour the factory gets null and builds a default
            // ProgressBehaviour. Otherwise the multi-task settings are first copied into a new
            // ProgressBehaviour.
            ProgressBehaviour = ProgressBehaviourFactory.Initialize(progressMultiBehaviour?.ProgressBehaviour(), taskName);

            //Set vars
            _loopAction = loopAction;
            _dataList = dataList;

            //What to perform
            TaskAction = ProgressLoopBehaviour.WorkParallel ? 
                (Action)DoWorkParallel : 
                DoWork;
        }

        /// <summary>
        /// Returns false without checking when CanCancelOnLoopStart is off. Otherwise the inherited
        /// check throws the shared abort exception if ThrowsIfCancelCheckTrue is set, so it only
        /// returns true when throwing is disabled.
        /// </summary>
        public override bool CheckIfCancelOnLoopStart()
        {
            return ProgressLoopBehaviour.CanCancelOnLoopStart && 
                CheckIfCancelRequested();
        }

        /// <summary>
        /// Records an error without throwing, so the loop goes on. The name and id come from the
        /// behaviour's selectors.
        /// </summary>
        public void ErrorHappened(T item, string errorText)
        {
            string dataName = ProgressLoopBehaviour.DataNameSelector(item);
            Guid dataId = ProgressLoopBehaviour.DataIdSelector(item);

            AddError(errorText, dataName, dataId);
        }

        /// <summary>
        /// Report an exception for an item in the for each loop.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="ex">The ex.</param>
        public void ExceptionHappened(T item, Exception ex)
        {
            string dataName = ProgressLoopBehaviour.DataNameSelector(item);
            Guid dataId = ProgressLoopBehaviour.DataIdSelector(item);

            PsrTrace.ReportMessage(null, $"RunProgressTaskListAction -> Could not run action for '{dataName}': {ex}", EscalationLevels.ErrorMessage, PsrTraceCategories.Data);

            // For a connection-down exception the task is marked finished successfully, and the
            // exception is then thrown on instead of being recorded as an item error.
            if (PsrClientLayer.Utils.ProgressbarHelper.IsExceptionConnectionDownException(ex))
            {
                TaskFinishedSucessfully();
                throw ex;
            }

            // Adds one error entry per inner exception, all with the same item name and id. For
            // example, three inner exceptions give three entries.
            if (ex is AggregateException aggregateException)
            {
                IEnumerable<Tuple<string, string, Guid>> errors = aggregateException.InnerExceptions.Select(innerException =>
                    new Tuple<string, string, Guid>(ProgressLoopBehaviour.DataErrorSelector(item, innerException), dataName, dataId));

                AddErrors(errors);
            }
            else
            {
                string errorText = ProgressLoopBehaviour.DataErrorSelector(item, ex);

                AddError(errorText, dataName, dataId);
            }
        }

        #region Do Action Stuff

        private void DoLoopAction(T data)
        {
            string dataName = ProgressLoopBehaviour.DataNameSelector(data);

            try
            {
                // Shows, for example, "Import: Item1" for task "Import" and item name "Item1". The
                // text is pushed to the binding when one exists.
                ProgressInfo = TaskName + ": " + dataName;
                _loopAction(data, this);
            }
            catch (Exception ex)
            {
                //ignore exceptions only if not ui element stuff breaks badly
                if (RethrowException(ex))
                    throw;

                // With HandleLoopException off, any exception ends the whole task.
                if (!ProgressLoopBehaviour.HandleLoopException)
                    throw;

                ExceptionHappened(data, ex);
            }
            finally
            {
                // Runs even when the action fails or rethrows, so the counter moves once for each
                // item attempted.
                ProgressCurrentValue++;
            }
        }

        private void DoWork()
        {
            // Loops over a copy, so changes to _dataList during the loop do not disturb the
            // enumeration.
            List<T> dataList = _dataList.ToList();
            ProgressMaxValue = _dataList.Count;
            ProgressCurrentValue = 0;

            foreach (T x in dataList)
            {
                // If cancellation returns true here, the remaining items are skipped, and
                // PerformAction then reports the outcome from whatever errors were collected.
                if (CheckIfCancelOnLoopStart())
                    return;

                DoLoopAction(x);
            }
        }

        private void DoWorkParallel()
        {
            // Runs up to 8 items at once, so DoLoopAction and the error methods are called from
            // several threads. This path checks for cancellation only inside the loop action
            // itself.
            Parallel.ForEach(
                _dataList.ToList(), 
                new ParallelOptions { MaxDegreeOfParallelism = 8 }, 
                DoLoopAction);
        }

        #endregion Do Action Stuff
    }
}
