using System;
using System.Collections.Generic;

namespace PsrClientLayer.Singletons
{
    /// <summary>
    /// Task-level settings; null members are filled by ProgressBehaviourFactory.Initialize.
    /// </summary>
    public class ProgressBehaviour
    {
        /// <summary>
        /// Not read anywhere in these files.
        /// </summary>
        public Dictionary<string, int> Weights;
        public string ProgressInfoFormatString;
        public bool ErrorListShowDataNameOnSingleError = true;
        public bool ThrowsIfCancelCheckTrue = true;
        public bool ShowNotificationOnFinish = true;
        public Func<List<ErrorItem>, string> DataErrorTitleSelector;

        /// <summary>
        /// Gets or sets some information on finish for the ProgressTask.
        /// </summary>
        public Action<ProgressTask> FinishedAction;
    }
}
