/*
 * Publishes two process-wide gauges, queued log messages and connected clients, as counters in a
 * single-instance Windows performance counter category. Initialize creates the category when
 * missing and opens both counters once; the report methods then overwrite their raw values.
 * Uninitialize closes the counters and deletes the category; IsDisposing stays set afterwards, so
 * later report calls and a second Uninitialize return at once.
 */
using System.Diagnostics;

namespace PrisaRio
{
    public static class PsrValuePerformanceCounter
    {
        #region constants

        private const string CategoryName = "PSR Server - Counters";

        private const string CounterNameNumberOfQueuedLogMessages = "Number of log messages in Queue";
        private const string CounterNameNumberOfConnectedClients = "Number of connected clients";      
        
        #endregion constatnts

        #region variables

        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; while set, another Initialize keeps the
        /// counters already opened.
        /// </summary>
        private static bool IsInitialized;
        /// <summary>
        /// Set by Uninitialize and not cleared anywhere in this class.
        /// </summary>
        private static bool IsDisposing;

        private static PerformanceCounter NumberOfLogMessagesInQueue;
        private static PerformanceCounter NumberOfConnectedClients;

        #endregion variables

        #region methods
        public static void Initialize()
        {
            // Create new category with performance counters.
            if(!PerformanceCounterCategory.Exists(CategoryName))
            {
                var counterDataCollection = new CounterCreationDataCollection();

                var logCountCounter = new CounterCreationData
                {
                    CounterName = CounterNameNumberOfQueuedLogMessages,
                    CounterHelp = "Logmessages, which have not yet been written to the database",
                    CounterType = PerformanceCounterType.NumberOfItems32
                };
                counterDataCollection.Add(logCountCounter);

                var connectedClientsCounter = new CounterCreationData
                {
                    CounterName = CounterNameNumberOfConnectedClients,
                    CounterHelp = "Clients, which are connected to the server",
                    CounterType = PerformanceCounterType.NumberOfItems32
                };
                counterDataCollection.Add(connectedClientsCounter);

                // SingleInstance because each counter holds one value with no named instances,
                // unlike the per-function category.
                PerformanceCounterCategory.Create(CategoryName, "Passwordsafe and Repository - Operation performance", PerformanceCounterCategoryType.SingleInstance,
                    counterDataCollection);
            }

            // RawValue = 0 clears any value left in the category from an earlier run.
            if(!IsInitialized)
            {
                NumberOfLogMessagesInQueue = new PerformanceCounter(CategoryName, CounterNameNumberOfQueuedLogMessages, false);
                NumberOfLogMessagesInQueue.MachineName = ".";
                NumberOfLogMessagesInQueue.ReadOnly = false;
                NumberOfLogMessagesInQueue.RawValue = 0;

                NumberOfConnectedClients = new PerformanceCounter(CategoryName, CounterNameNumberOfConnectedClients, false);
                NumberOfConnectedClients.MachineName = ".";
                NumberOfConnectedClients.ReadOnly = false;
                NumberOfConnectedClients.RawValue = 0;
            }
            IsInitialized = true;
        }


        /// <summary>
        /// Overwrites rather than increments, so callers pass the current total: reporting 42 shows
        /// 42 whatever was reported before.
        /// </summary>
        public static void ReportLogCount(int count)
        {
            if(!IsInitialized || IsDisposing)
                return;
            NumberOfLogMessagesInQueue.RawValue = count;
        }

        public static void ReportConnectedClientsCount(int count)
        {
            if(!IsInitialized || IsDisposing)
                return;
            NumberOfConnectedClients.RawValue = count;
        }


        /// <summary>
        /// If the category no longer exists, the counter objects are neither closed nor nulled, yet
        /// IsInitialized is still cleared.
        /// </summary>
        public static void Uninitialize()
        {
            if(!IsInitialized || IsDisposing)
                return;

            IsDisposing = true;
            if(PerformanceCounterCategory.Exists(CategoryName))
            {
                NumberOfLogMessagesInQueue.Close();
                NumberOfLogMessagesInQueue.Dispose();
                NumberOfLogMessagesInQueue = null;

                NumberOfConnectedClients.Close();
                NumberOfConnectedClients.Dispose();
                NumberOfConnectedClients = null;

                PerformanceCounterCategory.Delete(CategoryName);
            }
            IsInitialized = false;
        }

        #endregion methods
    }
}
