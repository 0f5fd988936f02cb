/*
 * Times function calls and publishes the results as Windows performance counters, one instance per
 * function name in a shared multi-instance category. Initialize must run first; until then
 * GetPerformanceCounter returns null and the measure methods do nothing. Callers pair
 * MeasureFunctionStart, which returns an id and records a start tick, with MeasureFunctionEnd(id),
 * which turns the elapsed ticks into count, rate and average-time updates. Uninitialize disposes
 * every cached counter object and deletes the category.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace PrisaRio
{
    public class PsrFunctionPerformanceCounter : IDisposable
    {
        #region constants

        private const string CategoryName = "PSR Server - Functions";

        private const string CounterNameExecutionCount = "# times executed";
        private const string CounterNameExecutionsPerSec = "# executions / sec";
        private const string CounterNameExecutionTime = "average time per execution";

        #endregion constatnts

        #region variables

        /// <summary>
        /// Set by Initialize and cleared by Uninitialize; gates counter creation and all
        /// measurements.
        /// </summary>
        private static bool IsInitialized;
        private bool _isDisposing;
        private readonly PerformanceCounter _totalOperations;
        private readonly PerformanceCounter _operationsPerSecond;
        private readonly PerformanceCounter _averageDuration;
        /// <summary>
        /// Denominator of _averageDuration: the shown average is the tick sum divided by this
        /// count, converted to time via the counter frequency.
        /// </summary>
        private readonly PerformanceCounter _averageDurationBase;

        #endregion variables

        /// <summary>
        /// Start ticks of calls still running, keyed by the id from MeasureFunctionStart; every
        /// access is locked.
        /// </summary>
        readonly Dictionary<int, long> _functionExecutionStartTime = new Dictionary<int, long>();

        /// <summary>
        /// Last issued id, incremented atomically and shared by all instances, so ids are unique
        /// across functions until the int wraps.
        /// </summary>
        private static int MaxId;

        /// <summary>
        /// One instance per function name, guarded by locking the dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, PsrFunctionPerformanceCounter> FunctionCounters =
            new Dictionary<string, PsrFunctionPerformanceCounter>();


        [DllImport("Kernel32.dll")]
        private static extern void QueryPerformanceCounter(ref long ticks);

        /// <summary>
        /// Kernel32 is missing off Windows (Mono); Stopwatch reads the same counter there.
        /// </summary>
        private static void QueryPerformanceCounterOrStopwatch(ref long ticks)
        {
            try
            {
                // Only the two library-load failures fall back to the Stopwatch timestamp; any
                // other exception propagates.
                QueryPerformanceCounter(ref ticks);
            }
            catch(Exception ex) when(ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                ticks = Stopwatch.GetTimestamp();
            }
        }


        /// <summary>
        /// Constructor of <see cref="PsrFunctionPerformanceCounter"/>.
        /// </summary>
        /// <param name="functionName"></param>
        private PsrFunctionPerformanceCounter(string functionName)
        {
            // Only GetPerformanceCounter calls this constructor, and it has already checked
            // IsInitialized.
            if(!IsInitialized)
                return;

            // Each counter opens writable on the local machine (.) as an instance named after the
            // function, and RawValue = 0 resets any value left in that instance.
            _totalOperations = new PerformanceCounter(CategoryName, CounterNameExecutionCount, functionName, false);
            _totalOperations.MachineName = ".";
            _totalOperations.ReadOnly = false;
            _totalOperations.RawValue = 0;

            _operationsPerSecond = new PerformanceCounter(CategoryName, CounterNameExecutionsPerSec, functionName, false);
            _operationsPerSecond.MachineName = ".";
            _operationsPerSecond.ReadOnly = false;
            _operationsPerSecond.RawValue = 0;

            _averageDuration = new PerformanceCounter(CategoryName, CounterNameExecutionTime, functionName, false);
            _averageDuration.MachineName = ".";
            _averageDuration.ReadOnly = false;
            _averageDuration.RawValue = 0;

            _averageDurationBase = new PerformanceCounter(CategoryName, "average time per execution base", functionName, false);
            _averageDurationBase.MachineName = ".";
            _averageDurationBase.ReadOnly = false;
            _averageDurationBase.RawValue = 0;
        }


        /// <summary>
        /// The _isDisposing flag makes repeated calls no-ops and stops later measurements on this
        /// object; the object stays in FunctionCounters until Uninitialize clears it.
        /// </summary>
        public void Dispose()
        {
            if(_isDisposing)
                return;

            _isDisposing = true;
            _totalOperations.Close();
            _totalOperations.Dispose();
            _operationsPerSecond.Close();
            _operationsPerSecond.Dispose();
            _averageDuration.Close();
            _averageDuration.Dispose();
            _averageDurationBase.Close();
            _averageDurationBase.Dispose();

            lock(_functionExecutionStartTime)
            {
                _functionExecutionStartTime.Clear();
            }
        }


        /// <summary>
        /// Supplies a <see cref="PsrFunctionPerformanceCounter"/> object by the function name.
        /// </summary>
        /// <param name="functionName"></param>
        /// <returns></returns>
        public static PsrFunctionPerformanceCounter GetPerformanceCounter(string functionName)
        {
            if(!IsInitialized)
                return null;

            lock(FunctionCounters)
            {
                // Repeated calls with one name return the same cached object; the lock stops two
                // threads from creating two instances for it.
                if(!FunctionCounters.ContainsKey(functionName))
                    FunctionCounters.Add(functionName, new PsrFunctionPerformanceCounter(functionName));

                return FunctionCounters[functionName];
            }
        }


        #region methods


        /// <summary>
        /// An existing category is reused as is, without checking its counters; only a missing one
        /// is created.
        /// </summary>
        public static void Initialize()
        {
            // Create new category with performance counters.
            if(!PerformanceCounterCategory.Exists(CategoryName))
            {
                var counterDataCollection = new CounterCreationDataCollection();

                var totalOperationsCounter = new CounterCreationData
                {
                    CounterName = CounterNameExecutionCount,
                    CounterHelp = "Total number of operations executed",
                    CounterType = PerformanceCounterType.NumberOfItems32
                };
                counterDataCollection.Add(totalOperationsCounter);

                var operationsPerSecondCounter = new CounterCreationData
                {
                    CounterName = CounterNameExecutionsPerSec,
                    CounterHelp = "Number of operations executed per second",
                    CounterType = PerformanceCounterType.RateOfCountsPerSecond32
                };
                counterDataCollection.Add(operationsPerSecondCounter);

                var averageDurationCounter = new CounterCreationData
                {
                    CounterName = CounterNameExecutionTime,
                    CounterHelp = "Average duration per operation execution",
                    CounterType = PerformanceCounterType.AverageTimer32
                };
                counterDataCollection.Add(averageDurationCounter);

                // Windows pairs an AverageBase counter with the counter directly before it in the
                // collection, so this must follow the AverageTimer32 entry.
                var averageDurationBaseCounter = new CounterCreationData
                {
                    CounterName = "average time per execution base",
                    CounterHelp = "Average duration per operation execution base",
                    CounterType = PerformanceCounterType.AverageBase
                };
                counterDataCollection.Add(averageDurationBaseCounter);


                PerformanceCounterCategory.Create(CategoryName, "Passwordsafe and Repository - Operation performance", PerformanceCounterCategoryType.MultiInstance,
                    counterDataCollection);
            }

            IsInitialized = true;
        }

        /// <summary>
        /// An unknown or already-ended id throws InvalidOperationException. Example: start 1000 and
        /// end 5000 add 4000 ticks to the average timer and 1 each to its base, the execution count
        /// and the rate.
        /// </summary>
        public void MeasureFunctionEnd(int startId)
        {
            if(!IsInitialized || _isDisposing)
                return;

            long endTime = 0;
            QueryPerformanceCounterOrStopwatch(ref endTime);


            long startTime;
            lock(_functionExecutionStartTime)
            {
                // Reading and removing under one lock means each id can be ended only once.
                if(!_functionExecutionStartTime.ContainsKey(startId))
                    throw new InvalidOperationException("Given startId is not valid");

                startTime = _functionExecutionStartTime[startId];
                _functionExecutionStartTime.Remove(startId);
            }

            var ticks = endTime - startTime;

            _totalOperations.Increment();
            _operationsPerSecond.Increment();
            _averageDuration.IncrementBy(ticks);
            _averageDurationBase.Increment();
        }


        /// <summary>
        /// Returns 0 and records nothing when disabled or disposed; otherwise a fresh id whose
        /// start tick waits for MeasureFunctionEnd.
        /// </summary>
        public int MeasureFunctionStart()
        {
            if(!IsInitialized || _isDisposing)
                return 0;

            var id = Interlocked.Increment(ref MaxId);

            long startTime = 0;
            QueryPerformanceCounterOrStopwatch(ref startTime);

            lock(_functionExecutionStartTime)
            {
                _functionExecutionStartTime.Add(id, startTime);
            }

            return id;
        }


        /// <summary>
        /// Cached counters are disposed and forgotten even when not initialized, but the category,
        /// with every function's instance, is deleted only while IsInitialized is set.
        /// </summary>
        public static void Uninitialize()
        {
            lock (FunctionCounters)
            {
                foreach (var counter in FunctionCounters.Values)
                    counter.Dispose();
                FunctionCounters.Clear();
            }

            if(!IsInitialized)
                return;

            if(PerformanceCounterCategory.Exists(CategoryName))
                PerformanceCounterCategory.Delete(CategoryName);

            IsInitialized = false;
        }

        #endregion methods
    }
}
