using JalrotorExceptionLib;
using AlleRo;
using Newtonsoft.Json;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrClientLib;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using QuaveVia.AdditionalObjects;
using QuaveVia.PsrService;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Helps handling the registration for token progresses.
    /// </summary>
    public static class ProgressbarHelper
    {
        #region Members

        /// <summary>
        /// Dictionary (token identity to <see cref="ProgressTokenData"/>).
        /// </summary>
        private static Dictionary<int, ProgressTokenData> Dict;

        /// <summary>
        /// Is initialized.
        /// 
        /// This is needed in order to fix the issues that static methods
        /// are sometimes called before the static constructor has finished
        /// its work.
        /// </summary>
        private static bool IsInitialized = false;

        #endregion Members

        #region Constructors

        static ProgressbarHelper()
        {
            // The static constructor runs Initialize, which leaves Dict set to an empty
            // dictionary.
            Initialize();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Initializes the class (to avoid issues with double static constructors).
        /// </summary>
        private static void Initialize()
        {
            // A second call returns early, so a dictionary that already holds tokens is never
            // replaced.
            if (IsInitialized)
                return;

            IsInitialized = true;

            Dict = new Dictionary<int, ProgressTokenData>();
        }

        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Registers for progress events to display the progressbar,
        /// if did not already happen.
        /// 
        /// Call this method before calling any <see cref="IPsrMainService"/> method.
        /// 
        /// </summary>
        /// <param name="sessionId">session identity</param>
        public static void RegisterSessionIdIfNeeded(SessionId sessionId)
        {
            // Removing before adding keeps exactly one subscription per handler, so repeated calls
            // never make each event fire twice.
            var clientConnection = (ClientConnectionBase)HandlerManager.GetSession(sessionId).Connection;
            clientConnection.ProgressEvent -= OnProgress;
            clientConnection.ProgressExceptionEvent -= OnProgressException;
            clientConnection.ProgressFinishedEvent -= OnProgressFinished;

            clientConnection.ProgressEvent += OnProgress;
            clientConnection.ProgressExceptionEvent += OnProgressException;
            clientConnection.ProgressFinishedEvent += OnProgressFinished;
        }

        /// <summary>
        /// Will reactivate the progressbar of running progress tasks of the running client sessioin.
        /// </summary>
        /// <param name="sessionId">session id</param>
        public static async void ReactivateRunningServerProgressTasksAsync(SessionId sessionId)
        {
            // The method is async void, so any exception has to be caught and traced here; none
            // reaches the caller.
            try
            {
                await AsyncHelper.ExecuteFuncAsync(() =>
                {
                    var session = HandlerManager.GetSession(sessionId);

                    // A missing session means there is nothing to reactivate, and the method
                    // returns quietly.
                    if (session == null)
                        return;
                    var progressTokenNames = session.CallbackHandler.GetCurrentUserProgressTokens();
                    if (progressTokenNames == null || progressTokenNames.Count == 0)
                        return;

                    foreach (var progressToken in progressTokenNames)
                    {
                        // Tokens the server already reports as finished are unregistered instead
                        // of being shown again.
                        if (progressToken.IsFinished)
                        {
                            session.CallbackHandler.UnregisterProgressToken(progressToken.TokenIdentity);
                            continue;
                        }

                        // The server gives back plain numbers, which are cast to the client enums;
                        // no callbacks are attached to reactivated bars.
                        ShowProgressbarForTokenId(progressToken.TokenIdentity, progressToken.TokenName, (PsrAction) progressToken.Action, (PsrActionType) progressToken.ActionType);
                    }
                });
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "ReactivateRunningServerProgressTasksAsync", ex, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
            }
        }

        /// <summary>
        /// Runs a progress task list action, which will iterate through the list for you.
        /// </summary>
        /// <typeparam name="T">item type</typeparam>
        /// <typeparam name="TDataName">data name</typeparam>
        /// <typeparam name="TDataId">data identity</typeparam>
        /// <param name="taskName">task name</param>
        /// <param name="psrAction">psr action</param>
        /// <param name="psrActionType">psr action type</param>
        /// <param name="dataList">item list</param>
        /// <param name="dataNameSelector">item name selector</param>
        /// <param name="dataIdSelector">item identity selector</param>
        /// <param name="action">the action for iterating over each item</param>
        /// <returns>a list of errors</returns>
        public static List<Tuple<string, TDataName, TDataId>> RunProgressTaskListAction<T, TDataName, TDataId>(string taskName, PsrAction psrAction, PsrActionType psrActionType, IList<T> dataList, Func<T, TDataName> dataNameSelector, Func<T, TDataId> dataIdSelector, Action<T> action)
        {
            if (taskName == null)
                throw new ArgumentNullException("taskName");
            if (dataList == null)
                throw new ArgumentNullException("dataList");
            if (action == null)
                throw new ArgumentNullException("action");
            if (dataNameSelector == null)
                throw new ArgumentNullException("dataNameSelector");
            if (dataIdSelector == null)
                throw new ArgumentNullException("dataIdSelector");

            // An AddProgress that returns null surfaces here as NullReferenceException, not as an
            // argument error.
            var progressListInstance = SingletonProgressList.Instance;
            if (progressListInstance == null)
                throw new NullReferenceException("progressListInstance");

            var progress = progressListInstance.AddProgress(taskName, false);
            if (progress == null)
                throw new NullReferenceException("progress");

            // MaxValue is the item count, and CurrentValue rises by one per item, so 5 items reach
            // 5/5 even when some fail.
            progress.Info = taskName;
            progress.MaxValue = dataList.Count;

            var errors = new List<Tuple<string, TDataName, TDataId>>();

            // The loop runs over a copy, so if the action changes dataList the iteration keeps
            // going.
            foreach (var data in dataList.ToList())
            {
                var dataName = dataNameSelector(data);
                var dataId = dataIdSelector(data);

                try
                {
                    progress.Info = taskName + ": " + dataName;

                    action(data);
                }
                catch (Exception ex)
                {
                    PsrTrace.ReportMessage(null, string.Format("RunProgressTaskListAction -> Could not run action for '{0}': {1}", dataName, ex), EscalationLevels.ErrorMessage, PsrTraceCategories.Data);

                    // A lost connection ends the whole run: the bar is finished and the exception
                    // is rethrown, and errors gathered so far are lost.
                    if (IsExceptionConnectionDownException(ex))
                    {
                        progressListInstance.FinishProgress(progress, psrAction, psrActionType, true, false);

                        throw;
                    }
                    else if (ex is AggregateException)
                    {
                        // Each inner exception becomes its own error entry with the same item name
                        // and id.
                        errors.AddRange(((AggregateException) ex).InnerExceptions.Select((innerException) =>
                        {
                            return new Tuple<string, TDataName, TDataId>(ExceptionHelper.GetExceptionText(innerException), dataName, dataId);
                        }));
                    }
                    else
                    {
                        errors.Add(new Tuple<string, TDataName, TDataId>(ExceptionHelper.GetExceptionText(ex), dataName, dataId));
                    }
                }
                finally
                {
                    // Runs on success and failure alike, so the bar moves forward for every item.
                    progress.CurrentValue++;
                }
            }

            // Finished only on the normal path; the rethrow path finishes the bar itself above.
            SingletonProgressList.Instance.FinishProgress(progress, psrAction, psrActionType, false, false);

            return errors;
        }

        /// <summary>
        /// Create token id and show progressbar.
        /// </summary>
        /// <param name="tokenName">token name</param>
        /// <param name="taskName">task name</param>
        /// <param name="psrAction">psr action</param>
        /// <param name="psrActionType">psr actiontype</param>
        /// <param name="sessionId">session identity</param>
        /// <param name="onProgressFinished">on progress finished</param>
        /// <param name="progressInfoSelector">progress info selector</param>
        /// <returns>token identity</returns>
        public static int RegisterTokenNameAndShowProgressbar(string tokenName, string taskName, PsrAction psrAction, PsrActionType psrActionType, SessionId sessionId, Action<ProgressTaskEventArgs> onProgressFinished = null, Action<ProgressExceptionEventArgs> onProgressException = null, Func<string, ProgressTaskEventArgs, string> progressInfoSelector = null, ProgressBinding progressBinding = null, bool finishProgress = true)
        {
            // The server assigns the token id, and this id keys Dict in the show step below.
            var tokenId = HandlerManager.GetSession(sessionId).CallbackHandler.RegisterProgressToken(tokenName, (int)psrAction, (int)psrActionType, taskName);

            ShowProgressbarForTokenId(tokenId, taskName, psrAction, psrActionType, onProgressFinished, onProgressException, progressInfoSelector, progressBinding, finishProgress);

            return tokenId;
        }

        /// <summary>
        /// Shows the progressbar for the specified token id.
        /// </summary>
        /// <param name="tokenId">token identity</param>
        /// <param name="taskName">task name</param>
        /// <param name="psrAction">psr action</param>
        /// <param name="psrActionType">psr actiontype</param>
        /// <param name="onProgressFinished">on progress finished</param>
        /// <param name="progressInfoSelector">progress info selector</param>
        public static void ShowProgressbarForTokenId(int tokenId, string taskName, PsrAction psrAction, PsrActionType psrActionType, Action<ProgressTaskEventArgs> onProgressFinished = null, Action<ProgressExceptionEventArgs> onProgressException = null, Func<string, ProgressTaskEventArgs, string> progressInfoSelector = null, ProgressBinding progressBinding = null, bool finishProgress = true)
        {
            ProgressTokenData progressTokenData;
            lock (Dict)
                Dict.TryGetValue(tokenId, out progressTokenData);

            // If the token is already registered, its existing bar is closed and no new one is
            // added; the call ends the old display.
            if (progressTokenData != null)
            {
                // A top-level bar is finished, while a sub progress is removed through its parent.
                if (progressTokenData.Progress.ParentProgress == null)
                {
                    SingletonProgressList.Instance.FinishProgress(progressTokenData.Progress, psrAction, psrActionType, false, false);
                }
                else
                {
                    SingletonProgressList.Instance.RemoveSubProgress(progressTokenData.Progress.ParentProgress);
                }

                return;
            }

            // A caller-given binding is reused; otherwise a new top-level bar is created.
            ProgressBinding progress = progressBinding ?? SingletonProgressList.Instance.AddProgress(taskName, false);

            progressTokenData = new ProgressTokenData(tokenId, psrAction, psrActionType, taskName, progress, onProgressFinished, onProgressException, progressInfoSelector, finishProgress);

            // Dict.Add throws on a duplicate id; because of the earlier lookup this only happens
            // when two threads register the same token at once.
            lock (Dict)
                Dict.Add(tokenId, progressTokenData);
        }

        /// <summary>
        /// Remove progress tasks.
        /// </summary>
        public static void FinishAllProgresses()
        {
            List<ProgressTokenData> progressDatas = new List<ProgressTokenData>();

            // Entries are moved out under the lock, and the bars are finished outside it, so
            // FinishProgress never runs while Dict is locked.
            lock (Dict)
            {
                foreach (int id in Dict.Keys.ToList())
                {
                    ProgressTokenData progressData = Dict[id];
                    progressDatas.Add(progressData);
                    Dict.Remove(id);
                }
            }

            foreach (ProgressTokenData progressData in progressDatas)
            {
                SingletonProgressList.Instance.FinishProgress(progressData.Progress, progressData.Action, progressData.ActionType, false, false);
            }
        }

        /// <summary>
        /// Gets from the exception if it is a <see cref="JalrotorExceptionRemoteConnectionInMigrationMode"/>,
        /// JalrotorExceptionConnectionBlockedByDatabaseFirewall, JalrotorExceptionDatabaseNotActivated, JalrotorExceptionSessionTimeout,
        /// TimeoutException or ExceptionCode ConnectionToServerDown.
        /// </summary>
        /// <param name="e">exception</param>
        /// <returns>Returns true if it is an exception for server connection problems, otherwise false</returns>
        public static bool IsExceptionConnectionDownException(Exception e)
        {
            // Types are compared exactly, so subclasses of these exceptions do not count as
            // connection-down.
            List<Type> containedExceptions = new List<Type>()
            {
                typeof(JalrotorExceptionRemoteConnectionInMigrationMode),
                typeof(JalrotorExceptionConnectionBlockedByDatabaseFirewall),
                typeof(JalrotorExceptionDatabaseNotActivated),
                typeof(JalrotorExceptionSessionTimeout),
                typeof(TimeoutException),
            };

            Type exceptionType = e.GetType();
            if (containedExceptions.Contains(exceptionType))
                return true;

            // Any JalrotorException carrying ConnectionToServerDown is also treated as connection-down,
            // whatever its type.
            if (e is JalrotorException jalrotorException && jalrotorException.ExceptionCode == JalrotorExceptionCode.ConnectionToServerDown)
                return true;

            return false;
        }

        #endregion Public Methods

        #region Event Handling

        /// <summary>
        /// The progress task has finished, so remove progressbar.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private static void OnProgressFinished(object sender, ProgressTaskEventArgs e)
        {
            int tokenId = e.TokenArgs.TokenIdentity;

            ProgressTokenData progressData;
            lock (Dict)
                Dict.TryGetValue(tokenId, out progressData);

            // Events for tokens this client did not register, or has already removed, are ignored.
            if (progressData == null)
                return;

            ProgressBinding progress = progressData.Progress;

            // When FinishProgress is false, the bar stays visible and only the callback and
            // clean-up run.
            if (progressData.FinishProgress)
            {
                if (progress.ParentProgress == null)
                {
                    SingletonProgressList.Instance.FinishProgress(progress, progressData.Action, progressData.ActionType, false, false);
                }
                else
                {
                    SingletonProgressList.Instance.RemoveSubProgress(progress.ParentProgress);
                }
            }
            Action<ProgressTaskEventArgs> onProgressFinished = progressData.OnProgressFinished;

            // Errors are kept on a stack, so reversing gives them back in the order they arrived.
            e.Errors = progressData.Errors.Reverse().ToList();

            onProgressFinished?.Invoke(e);

            // The token is removed only after the callback, so events that arrive during the
            // callback still find it.
            lock (Dict)
                Dict.Remove(tokenId);
        }

        /// <summary>
        /// An exception occured while executing a task. Add it to the <see cref="ProgressTokenData"/>.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private static void OnProgressException(object sender, ProgressExceptionEventArgs e)
        {
            int tokenId = e.TokenErrorArgs.TokenIdentity;
            ProgressTokenData progressData;
            lock (Dict)
                Dict.TryGetValue(tokenId, out progressData);

            if (progressData == null)
            {
                return;
            }

            // ConcurrentStack lets errors be pushed from event threads without taking the Dict
            // lock.
            progressData.Errors.Push(e.TokenErrorArgs);

            progressData.OnProgressException?.Invoke(e);
        }

        /// <summary>
        /// Handle progress event.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event arguments</param>
        private static void OnProgress(object sender, ProgressTaskEventArgs e)
        {
            int tokenId = e.TokenArgs.TokenIdentity;
            ProgressTokenData progressData;
            lock (Dict)
                Dict.TryGetValue(tokenId, out progressData);

            if (progressData == null)
                return;

            ProgressBinding progress = progressData.Progress;

            var progressArgs = e.TokenArgs;

            // The resource name is the progress code; the field value, when present, fills the
            // format placeholder.
            string info = progressArgs.ProgressFieldValue != null ?
                String.Format(LanguageHelper.GetStringResourceByName(progressArgs.ProgressCode.ToString(), typeof(ProgressResource)), progressArgs.ProgressFieldValue) :
                LanguageHelper.GetStringResourceByName(progressArgs.ProgressCode.ToString(), typeof(ProgressResource));

            progress.CurrentValue = progressArgs.Position;
            progress.MaxValue = progressArgs.Max;
            // ProgressInfoSelector is never null, because the constructor puts in a pass-through
            // when none is given.
            progress.Info = progressData.ProgressInfoSelector(info, e);
        }

        #endregion Event Handling

    }
}
