using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLib;
using QuaveVia.AdditionalObjects;
using System;
using System.Collections.Concurrent;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Used for <see cref="ProgressbarHelper"/>.
    /// </summary>
    public class ProgressTokenData
    {
        #region Properties

        /// <summary>
        /// Token identity
        /// </summary>
        internal int TokenId;
        /// <summary>
        /// Task name.
        /// </summary>
        internal string TaskName;
        /// <summary>
        /// Contains the progress with handling information, sub progress.
        /// </summary>
        internal ProgressBinding Progress;
        /// <summary>
        /// On progress finished.
        /// </summary>
        internal Action<ProgressTaskEventArgs> OnProgressFinished;
        /// <summary>
        /// On progress exception.
        /// </summary>
        internal Action<ProgressExceptionEventArgs> OnProgressException;
        /// <summary>
        /// Progress info selector.
        /// </summary>
        internal Func<string, ProgressTaskEventArgs, string> ProgressInfoSelector;
        /// <summary>
        /// Whether or not the progress should get finished after the progress is done.
        /// </summary>
        internal bool FinishProgress;
        /// <summary>
        /// Identifies the action being performed (e.g. upload, download, delete).
        /// </summary>
        internal PsrAction Action;
        /// <summary>
        /// Identifies the type of resource being manipulated (e.g. application, protocol item, signature group). See <see cref="PsrActionType"/> for list of types.
        /// </summary>
        internal PsrActionType ActionType;
        /// <summary>
        /// Progress task errors.
        /// </summary>
        internal ConcurrentStack<ProgressTokenErrorArgs> Errors;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// A null info selector is replaced with one that returns the text unchanged, so callers
        /// may invoke it without checking.
        /// </summary>
        public ProgressTokenData(int tokenId, PsrAction psrAction, PsrActionType psrActionType, string taskName, ProgressBinding progress, Action<ProgressTaskEventArgs> onProgressFinished, Action<ProgressExceptionEventArgs> onProgressException, Func<string, ProgressTaskEventArgs, string> progressInfoSelector, bool finishProgress)
        {
            if (progressInfoSelector == null)
                progressInfoSelector = (info, args) => info;

            this.Action = psrAction;
            this.ActionType = psrActionType;
            this.TokenId = tokenId;
            this.TaskName = taskName;
            this.Progress = progress;
            this.OnProgressFinished = onProgressFinished;
            this.OnProgressException = onProgressException;
            this.ProgressInfoSelector = progressInfoSelector;
            this.FinishProgress = finishProgress;
            // Errors always starts as an empty stack, which OnProgressException fills and
            // OnProgressFinished reads.
            Errors = new ConcurrentStack<ProgressTokenErrorArgs>();
        }

        #endregion Constructors

    }
}
