using System;
using System.Diagnostics;

namespace PsrClientLayer.Singletons
{
    /// <summary>
    /// Per-loop settings; null selectors are filled by ProgressBehaviourFactory.Initialize
    /// according to the item type.
    /// </summary>
    [DebuggerStepThrough]
    public class ProgressLoopBehaviour<T>
    {
        /// <summary>
        /// Gives the id stored with each error entry for an item.
        /// </summary>
        public Func<T, Guid> DataIdSelector;

        /// <summary>
        /// Only used to retrieve the name for a data item for the Exceptions.
        /// </summary>
        public Func<T, string> DataNameSelector;

        /// <summary>
        /// Returns the error string which is send by using the data (left part) and an exception (right part).
        /// </summary>
        public Func<T, Exception, string> DataErrorSelector;

        /// <summary>
        /// Actively used if multitask is used, overrides progress info to the return value
        /// </summary>
        public Func<T, string> DataProgressInfoSelector;

        /// <summary>
        /// Gets or sets a value indicating whether to work the foreach loop parallel instead.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [work parallel] is active; otherwise, <c>false</c>.
        /// </value>
        public bool WorkParallel = false;

        /// <summary>
        /// Gets or sets a value indicating whether on each loop iteration the parent handle (which might be an own progress bar) gets updated.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [update parent progress] is active; otherwise, <c>false</c>.
        /// </value>
        public bool UpdateParentProgress = false;

        /// <summary>
        /// Gets or sets a value indicating whether to catch the exceptions and to continue.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [exceptions are collected and the loop continues]; otherwise, <c>false</c>.
        /// </value>
        public bool HandleLoopException = true;

        /// <summary>
        /// Gets or sets a value indicating whether the for each loop check cancel also on task loop start.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [cancel is checked on loop start]; otherwise, <c>false</c>.
        /// </value>
        public bool CanCancelOnLoopStart = true;
    }
}
