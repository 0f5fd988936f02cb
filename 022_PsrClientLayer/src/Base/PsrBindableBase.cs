using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using JalrotorExceptionLib;
using Newtonsoft.Json;
using PsrClientLayer.Annotations;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrServiceClientLayer.Service;

namespace PsrClientLayer.Base
{
    /// <summary>
    /// Base for the Mvvm pattern which implements <see cref="INotifyPropertyChanged"/>
    /// </summary>
    public abstract class PsrBindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only in the constructor from the id given there. Assigning SessionId later does not
        /// change it.
        /// </summary>
        private HandlerSession _session;
        /// <summary>
        /// Gets the session id.
        /// </summary>
        /// <value>
        /// The session id.
        /// </value>
        public SessionId SessionId { get; set; }

        /// <summary>
        /// Gets the session.
        /// </summary>
        /// <value>
        /// The session.
        /// </value>
        /// <exception cref="JalrotorSessionIsNullException"></exception>
        internal HandlerSession Session
        {
            // Throws rather than returning null, so a missing session shows up at first use.
            get
            {
                if (_session == null)
                    throw new JalrotorSessionIsNullException();

                return _session;
            }
            private set => _session = value;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        [JsonIgnore]
        [IgnoreDataMember]
        public Connection Connection => HandlerManager.GetConnection(SessionId);

        /// <summary>
        /// Main ctor
        /// </summary>
        protected PsrBindableBase() : this(CurrentSession.OnSessionIdRequest?.Invoke())
        {
        }

        /// <summary>
        /// Ctor for property dependend inits
        /// </summary>
        /// <param name="sessionId"></param>
        protected PsrBindableBase(SessionId sessionId)
        {
            SessionId = sessionId;

            // The parameterless constructor gets its id from CurrentSession.OnSessionIdRequest. If
            // that handler is unset or returns null, construction fails here.
            if (SessionId == null) throw new InvalidOperationException();
            // The session is resolved once per instance. The Session getter throws later if this
            // lookup gave null.
            Session = HandlerManager.GetSession(SessionId);
        }
        /// <inheritdoc />
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Checks if a property already matches a desired value.  Sets the property and
        /// notifies listeners only when necessary.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="storage">Reference to a property with both getter and setter.</param>
        /// <param name="value">Desired value for the property.</param>
        /// <param name="propertyName">Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers that
        /// support CallerMemberName.</param>
        /// <returns>True if the value was changed, false if the existing value matched the
        /// desired value.</returns>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses object.Equals, so a reference type without an override compares by reference.
            // An equal-looking new instance still raises PropertyChanged.
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property used to notify listeners.  This
        /// value is optional and can be provided automatically when invoked from compilers
        /// that support <see cref="CallerMemberNameAttribute"/>.</param>
        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raised on the calling thread; nothing here moves it to the UI thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T storage, T value, System.Linq.Expressions.Expression<Func<T>> property) => SetProperty(ref storage, value, ((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);

        protected void OnPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> property) => OnPropertyChanged(((System.Linq.Expressions.MemberExpression)property.Body).Member.Name);

        /// <summary>
        /// Gives access to the <see cref="SingletonTaskManager"/> instance
        /// </summary>
        public SingletonTaskManager TaskManager => SingletonTaskManager.Instance;

        /// <summary>
        /// A progress bar gets generated when the task takes a while.
        /// </summary>
        /// <param name="taskName">The name of the task.</param>
        /// <param name="psrAction"></param>
        /// <param name="psrActionType"></param>
        /// <param name="action">The action.</param>
        /// <param name="progressBehaviour">Specific behaviours for the generation of the <see cref="ProgressTask"/> can be specified</param>
        /// <param name="progressMaxValue"></param>
        /// <returns>A task with the specified <see cref="ProgressTask"/></returns>
        public Task RunProgressTask(string taskName, PsrAction psrAction, PsrActionType psrActionType, Action<ProgressTask> action, ProgressBehaviour progressBehaviour = null, int progressMaxValue = 0)
            => TaskManager.RunProgressTask(taskName, psrAction, psrActionType, action, progressBehaviour,progressMaxValue);

        /// <summary>
        /// Calls a loopAction for every element of the dataList and updates the progress after every execution
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="taskName"></param>
        /// <param name="psrAction"></param>
        /// <param name="psrActionType"></param>
        /// <param name="dataList"></param>
        /// <param name="loopAction"></param>
        /// <param name="progressMultiTaskBehaviour"></param>
        /// <returns></returns>
        public Task RunMultiProgressTask<T>(string taskName, PsrAction psrAction, PsrActionType psrActionType, System.Collections.Generic.IList<T> dataList,
            Action<T, ILoopHandle<T>> loopAction, ProgressMultiTaskBehaviour<T> progressMultiTaskBehaviour = null)
            => TaskManager.RunMultiProgressTask(taskName, psrAction, psrActionType, dataList, loopAction, progressMultiTaskBehaviour);

      

        /// <summary>
        /// Hook the host sets to dispatch work to the UI. runAsync is false from RunOnUiThread and
        /// true from BeginRunOnUiThread.
        /// </summary>
        public delegate void UiActionCommand(Action action, bool runAsync, System.Windows.Threading.DispatcherPriority dispatcherPriority);
      
        public static UiActionCommand OnRunOnUiThread;
        public static void RunOnUiThread(Action action)
        {
            // Without a registered hook the action runs synchronously on the calling thread.
            if (OnRunOnUiThread == null)
            {
                action?.Invoke();
                return;
            }

            // Always synchronous at Normal priority.
            OnRunOnUiThread(action, false, System.Windows.Threading.DispatcherPriority.Normal);
        }

        public static void BeginRunOnUiThread(Action action, System.Windows.Threading.DispatcherPriority dispatcherPriority = System.Windows.Threading.DispatcherPriority.Normal)
        {
            // Without a hook the priority is ignored and the action runs at once on the caller's
            // thread.
            if (OnRunOnUiThread == null)
            {
                action?.Invoke();
                return;
            }

            OnRunOnUiThread(action, true, dispatcherPriority);
        }

        /// <summary>
        /// The scheduler of the caller's synchronization context (the UI thread when called from it),
        /// or the default scheduler when the caller has none, as on a thread raising a server event.
        /// </summary>
        protected static TaskScheduler CurrentContextOrDefaultScheduler() =>
            System.Threading.SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Default;
    }
}
