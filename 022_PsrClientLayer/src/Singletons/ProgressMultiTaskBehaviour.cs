using System;
using System.Collections.Generic;

namespace PsrClientLayer.Singletons
{
    /// <summary>
    /// Loop settings plus the task-level settings that MultiProgressTask turns into a
    /// ProgressBehaviour.
    /// </summary>
    public class ProgressMultiTaskBehaviour<T> : ProgressLoopBehaviour<T>
    {
        /// <summary>
        /// Gets or sets a value indicating whether error list should show the data name when the error list has only one error.
        /// </summary>
        /// <value>
        ///   <c>true</c> if error list show only one data name; otherwise, <c>false</c>.
        /// </value>
        public bool ErrorListShowDataNameOnSingleError { get; set; }

        /// <summary>
        /// Gets or sets if should throw an exception if CancellationToken.IsCancelRequested becomes true
        /// </summary>
        /// <value>
        ///   <c>true</c> if a cancel check throws when cancellation was requested; otherwise, <c>false</c>.
        /// </value>
        public bool ThrowsIfCancelCheckTrue = true;

        /// <summary>
        /// Gets or sets a title selector for the progressbars error message, which returns a bulk message if there are more than one error.
        /// </summary>
        public Func<List<ErrorItem>, string> DataErrorTitleSelector { get; set; }

        /// <summary>
        /// A format string whose {0} receives the progress text; null becomes "{0}".
        /// </summary>
        public string ProgressInfoFormatString;

        /// <summary>
        /// Gets or sets some information on finish for the ProgressTask.
        /// </summary>
        public Action<ProgressTask> FinishedAction { get; set; }

        /// <summary>
        /// Creates a new object on each call; later changes to these properties do not reach a task
        /// already built.
        /// </summary>
        internal ProgressBehaviour ProgressBehaviour()
        {
            return new ProgressBehaviour
            {
                ErrorListShowDataNameOnSingleError = ErrorListShowDataNameOnSingleError,
                DataErrorTitleSelector = DataErrorTitleSelector,
                FinishedAction = FinishedAction,
                ProgressInfoFormatString = ProgressInfoFormatString,
                ThrowsIfCancelCheckTrue = ThrowsIfCancelCheckTrue
            };
        }
    }
}
