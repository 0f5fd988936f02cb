using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace BridaTix.Services
{
    /// <summary>
    /// Runs an action once on the dispatcher after a delay. Timers stay referenced in the list
    /// until they fire.
    /// </summary>
    public static class DelayedExecutionService
    {
        //Muss angegeben werden um Timer die vom GC automatisch gelöscht werden können dem GC wieder zugänglich zu machen
        private static readonly IList<DispatcherTimer> Timers = new List<DispatcherTimer>();

        /// <summary>
        /// The delay is in seconds. The action runs on the dispatcher thread that called this
        /// method.
        /// </summary>
        public static void DelayedExecute(Action action, double delay = 3) //Seconds
        {
            DispatcherTimer dispatcherTimer = new DispatcherTimer();
            Timers.Add(dispatcherTimer);

            EventHandler eventHandler = null;

            eventHandler = (sender, e) =>
            {
                // Unsubscribes, stops the timer and drops it from the list before running the
                // action, so the action runs only once even if it throws.
                dispatcherTimer.Tick -= eventHandler;
                dispatcherTimer.Stop();
                Timers.Remove(dispatcherTimer);

                action();
            };

            dispatcherTimer.Tick += eventHandler;
            dispatcherTimer.Interval = TimeSpan.FromSeconds(delay);
            dispatcherTimer.Start();
        }
    }
}
