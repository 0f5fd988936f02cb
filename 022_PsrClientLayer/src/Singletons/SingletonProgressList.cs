/*
 * Keeps one shared progress total for the application, and that total is itself a ProgressBinding
 * that the UI can bind to. Callers register entries with AddProgress, can hang sub-progresses off
 * them, and end them with FinishProgress, which removes the entry on the UI thread and raises
 * ProgressFinished. A 500 ms timer is started by each addition and by each trace message. On every
 * tick it totals MaxValue and CurrentValue over all entries, sets the task count, and shows
 * whichever is newer: the latest entry's Info or the latest trace message. Destroy unhooks the
 * trace event and disposes the timer, and Recreate builds a fresh instance.
 */
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PrisaRio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using System.Windows.Media;
using System.Windows.Threading;
using AlleLio.Language;

namespace PsrClientLayer.Singletons
{
    public class SingletonProgressList : ProgressBinding
    {
        private static readonly object InstanceLock = new object();

        private static SingletonProgressList PrivInstance;

        /// <summary>
        /// Double-checked locking: the unlocked read skips the lock once the instance exists, and
        /// the second read inside the lock stops two racing threads from each building one.
        /// </summary>
        public static SingletonProgressList Instance
        {
            get
            {
                var instance = PrivInstance;

                if (instance == null)
                {
                    lock (InstanceLock)
                    {
                        instance = PrivInstance;

                        if (instance == null)
                        {
                            instance = new SingletonProgressList("0 Tasks");
                            PrivInstance = instance;
                        }
                    }
                    return instance;
                }
                return instance;
            }
        }

        /// <summary>
        /// Index 0 colours the total itself; IncrementGetNextUsedColor cycles through all eight for
        /// entries and sub-progresses.
        /// </summary>
        private static readonly SolidColorBrush[] ProgressColors =
        {
            new SolidColorBrush(Colors.Blue),
            new SolidColorBrush(Colors.CadetBlue),
            new SolidColorBrush(Colors.Green),
            new SolidColorBrush(Colors.MediumSlateBlue),
            new SolidColorBrush(Colors.Orange),
            new SolidColorBrush(Colors.Aquamarine),
            new SolidColorBrush(Colors.BlueViolet),
            new SolidColorBrush(Colors.Yellow)
        };

        /// <summary>
        /// Static, so it is shared across instances built by Recreate; adds and removes take it
        /// around the collection change and the flag recomputation.
        /// </summary>
        private static readonly object Listlock = new object();

        /// <summary>
        /// FinishProgress passes its hasError argument into the canceled parameter, so Canceled
        /// carries that value.
        /// </summary>
        public class ProgressEventArgs : EventArgs
        {
            public string OptionalMsgBoxMessage;
            public string OptionalMsgBoxMessageTitle;
            public Exception OptionalException;
            public List<Tuple<string, string, Guid>> OptionalErrorList;
            public string OptionalErrorListTitle;
            public bool OptionalErrorListShowDataNameOnSingleError;
            public bool ShowMessageBox;
            public bool Canceled;

            public PsrAction Action;
            public PsrActionType ActionType;
            public ProgressBinding Progress { get; }

            internal ProgressEventArgs(ProgressBinding progress, PsrAction action, PsrActionType actionType,
                bool canceled = false,
                bool showMessageBox = false, string msgBoxTitle = "", string msgBoxMessage = "",
                Exception exception = null,  List<Tuple<string,string, Guid>> errorList = null, string errorListTitle = "", bool errorListShowDataNameOnSingleError = true)
            {
                Progress = progress;
                Action = action;
                ActionType = actionType;
                ShowMessageBox = showMessageBox;
                OptionalMsgBoxMessage = msgBoxMessage;
                OptionalMsgBoxMessageTitle = msgBoxTitle;

                Canceled = canceled;
                OptionalException = exception;
                OptionalErrorList = errorList;
                OptionalErrorListTitle = errorListTitle;
                OptionalErrorListShowDataNameOnSingleError = errorListShowDataNameOnSingleError;
            }
        }

        public event EventHandler<ProgressEventArgs> ProgressFinished;

        /// <summary>
        /// Not started here; OnNewTraceMessage and AddProgress start it, and RecalculateSumTimer
        /// stops it once the list is empty. Elapsed runs on a thread-pool thread.
        /// </summary>
        private readonly Timer _refreshTimer = new Timer(500);
        /// <summary>
        /// Kept so a tick can choose between this message and the newest entry's Info by comparing
        /// times.
        /// </summary>
        private string _lastTraceMessage = string.Empty;
        private DateTime _lastTraceMessageTime = DateTime.MinValue;

        private readonly ObservableCollection<ProgressBinding> _list = new ObservableCollection<ProgressBinding>();

        /// <summary>
        /// The trace event is hooked only if PsrTrace.Instance exists at construction time;
        /// otherwise trace messages never reach Info.
        /// </summary>
        private SingletonProgressList(string taskName) : base(taskName, ProgressColors[0], false)
        {
            _refreshTimer.Elapsed += RecalculateSumTimer;
            _refreshTimer.AutoReset = true;

            if (PsrTrace.Instance != null)
            {
                PsrTrace.Instance.NewLogMessageRecieved += OnNewTraceMessage;
            }
        }

        /// <summary>
        /// The lock only covers returning the reference; enumeration and changes happen outside it
        /// unless the caller takes Listlock.
        /// </summary>
        public ObservableCollection<ProgressBinding> List
        {
            get
            {
                lock (Listlock)
                {
                    return _list;
                }
            }
        }

        private readonly object _nextUsedColorIndexLocker = new object();

        private int _nextUsedColorIndex = 0;

        /// <summary>
        /// Recomputed on every add and remove by scanning entries for the import or sync task
        /// names.
        /// </summary>
        private bool _isAnyActiveDirectoryImportOrSyncActive = false;

        public bool IsAnyActiveDirectoryImportOrSyncRunning() => _isAnyActiveDirectoryImportOrSyncActive;

        /// <summary>
        /// Runs on whichever thread raises the log event; starting the timer lets the trace text
        /// appear in Info even when no entry is active. Exceptions from Start are discarded.
        /// </summary>
        void OnNewTraceMessage(object sender, LogEventArgs logEventArgs)
        {
            _lastTraceMessage = logEventArgs.Message;
            _lastTraceMessageTime = DateTime.Now;
            try
            {
                _refreshTimer.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works on a ToList copy, so sums and the newest entry all come from one consistent list
        /// of entries.
        /// </summary>
        private void RecalculateSumTimer(object sender, ElapsedEventArgs e)
        {
            var progressList = List.ToList();

            MaxValue = progressList.Sum(d => d.MaxValue);

            CurrentValue = progressList.Sum(p => p.CurrentValue);

            TaskName = $"{progressList.Count.ToString()} Tasks";

            // Example: entries last updated at 10:00:01 and 10:00:03 with a trace at 10:00:02 give
            // the 10:00:03 entry's Info; a trace at 10:00:04 shows the trace text instead. An
            // empty list always shows the trace text.
            var newestProgress = progressList.OrderByDescending(p => p.LastUpdate).FirstOrDefault();

            if(newestProgress == null || newestProgress.LastUpdate < _lastTraceMessageTime)
            {
                Info = _lastTraceMessage;
            }
            else
            {
                Info = newestProgress.Info;
            }

            // The tick that sees the empty list has already set the totals to 0 and the name to "0
            // Tasks" before the timer stops.
            bool shouldStopTimer = false;
            lock (Listlock)
            {
                if (progressList.Count == 0)
                {
                    shouldStopTimer = true;
                }
            }
            if (shouldStopTimer)
            {
                _refreshTimer.Stop();
            }
        }

        /// <summary>
        /// Advances before reading, so with eight colours the calls return indexes 1 through 7,
        /// then 0, then 1 again.
        /// </summary>
        private SolidColorBrush IncrementGetNextUsedColor()
        {
            if (ProgressColors.Length == 0)
            {
                return null;
            }

            lock (_nextUsedColorIndexLocker)
            {
                if (ProgressColors.Length == 0)
                {
                    return null;
                }

                if (_nextUsedColorIndex >= ProgressColors.Length - 1)
                {
                    _nextUsedColorIndex = 0;
                }
                else
                {
                    _nextUsedColorIndex++;
                }

                return ProgressColors[_nextUsedColorIndex];
            }
        }

        /// <summary>
        /// Adds an progress to the progress list shared by all progresses
        /// </summary>
        /// <param name="taskName">This name will be displayed in the progress list</param>
        /// <param name="dontShowNotificationOnFinish">Check this flag for individual progress</param>
        /// <returns></returns>
        public ProgressBinding AddProgress(string taskName, bool dontShowNotificationOnFinish = false)
        {
            // Each entry uses two colours: one for itself and one stored for its future
            // sub-progress.
            var progress = new ProgressBinding(taskName, IncrementGetNextUsedColor(), dontShowNotificationOnFinish);

            progress.SubProgressColorBrush = IncrementGetNextUsedColor();

            // The bound ObservableCollection is changed asynchronously on the UI thread at
            // DataBind priority, so the returned entry may not be in List yet.
            Base.PsrBindableBase.BeginRunOnUiThread(() =>
            {
                lock (Listlock)
                {
                    List.Add(progress);
                    _isAnyActiveDirectoryImportOrSyncActive = List.Any(p => p.TaskName == ActiveDirectoryImportViewResource.ImportTaskName || p.TaskName == ActiveDirectoryImportViewResource.SyncTaskName);

                }
                try
                {
                    _refreshTimer.Start();
                }
                catch (Exception)
                {
                }
            }, DispatcherPriority.DataBind);

            return progress;
        }

        /// <summary>
        /// The sub-progress is not added to List; it is only linked to its parent. It takes the
        /// parent's TaskName, uses the parent's stored sub colour unless a brush is given, and gets
        /// a new colour for its own child. Any previous SubProgress of the parent is replaced.
        /// </summary>
        public ProgressBinding AddSubProgress(ProgressBinding parentProgress, SolidColorBrush subProgressColorBrush = null)
        {
            if (parentProgress == null)
            {
                throw new ArgumentNullException(nameof(parentProgress));
            }

            subProgressColorBrush = subProgressColorBrush ?? parentProgress.SubProgressColorBrush;
            var subProgress = new ProgressBinding(parentProgress.TaskName, subProgressColorBrush, false);

            subProgress.SubProgressColorBrush = IncrementGetNextUsedColor();
            
            parentProgress.SubProgress = subProgress;
            subProgress.ParentProgress = parentProgress;
            
            return subProgress;
        }

        /// <summary>
        /// Breaks the link in both directions; if there is no sub-progress, only the parent's field
        /// is set to null.
        /// </summary>
        public void RemoveSubProgress(ProgressBinding parentProgress)
        {
            if (parentProgress == null)
            {
                throw new ArgumentNullException(nameof(parentProgress));
            }

            if (parentProgress.SubProgress != null)
            {
                parentProgress.SubProgress.ParentProgress = null;
            }

            parentProgress.SubProgress = null;
        }

        /// <summary>
        /// The bar is filled to MaxValue at once on the caller's thread. Removal and the event
        /// follow later on the UI thread, and the event's sender is the entry rather than this
        /// list. The event is raised even if the entry was not in List.
        /// </summary>
        public void FinishProgress(ProgressBinding progressBinding,PsrAction finishedPsrAction, PsrActionType finishedPsrActionType, bool hasError = false,
            bool showMsgBox = false, string msgBoxTitle = "", string msgBoxMessage = "",
            Exception exception = null, List<Tuple<string, string, Guid>> dataErrorList = null, string dataErrorTitle = "",
            bool dataErrorShowDataNameOnOne = true)
        {
            var progress = progressBinding ?? throw new ArgumentNullException(nameof(progressBinding));

            progress.CurrentValue = progress.MaxValue;

            Base.PsrBindableBase.BeginRunOnUiThread(() =>
            {
                lock (Listlock)
                {
                    List.Remove(progress);
                    _isAnyActiveDirectoryImportOrSyncActive = List.Any(p => p.TaskName == ActiveDirectoryImportViewResource.ImportTaskName || p.TaskName == ActiveDirectoryImportViewResource.SyncTaskName);
                }

                ProgressFinished?.Invoke(progress, new ProgressEventArgs(progress,  finishedPsrAction, finishedPsrActionType, hasError,
                    showMsgBox, msgBoxTitle, msgBoxMessage,
                    exception, dataErrorList, dataErrorTitle, dataErrorShowDataNameOnOne));
            }, DispatcherPriority.DataBind);
        }

        /// <summary>
        /// Reading Instance after Destroy builds the new instance at once; ProgressFinished
        /// handlers on the old instance are not moved over.
        /// </summary>
        public static void Recreate()
        {
            Destroy();

            var instance = Instance;
        }

        /// <summary>
        /// PrivInstance is cleared first, under InstanceLock, so the next Instance call builds a
        /// new object while the old one is torn down.
        /// </summary>
        public static void Destroy()
        {
            lock (InstanceLock)
            {
                var instance = PrivInstance;
                PrivInstance = null;

                if (instance == null)
                {
                    return;
                }

                if (PsrTrace.Instance != null)
                {
                    PsrTrace.Instance.NewLogMessageRecieved -= instance.OnNewTraceMessage;
                }

                instance._refreshTimer.Elapsed -= instance.RecalculateSumTimer;
                instance._refreshTimer.Stop();
                instance._refreshTimer.Dispose();
            }
        }
    }
}
