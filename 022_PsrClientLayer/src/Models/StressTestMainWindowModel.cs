/*
 * Runs a stress test as a set of client threads held in one list, with each access guarded by a
 * lock on that list. StartNewThread starts a thread and records it, and CloseThread stops,
 * disposes and removes one. Trace log messages go to the thread whose status has the matching
 * managed thread id. Dispose detaches from the trace event and closes the remaining threads in
 * parallel.
 */
using PsrClientLayer.ClientEmulation;
using PrisaRio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PsrClientLayer.Models;

public class StressTestMainWindowModel : IDisposable
{
    private readonly Random _rnd;

    private readonly ObservableCollection<StressTestThread> _runningThreads = new();

    public StressTestMainWindowModel(Random rnd)
    {
        _rnd = rnd;
        PsrTrace.Instance.NewLogMessageRecieved += InstanceOnNewLogMessageRecieved;
    }

    public int ThreadCount
    {
        get
        {
            lock (_runningThreads)
            {
                return _runningThreads.Count;
            }
        }
    }

    public StressTestOptions Options { get; } = new();

    private void InstanceOnNewLogMessageRecieved(object? sender, LogEventArgs e)
    {
        StressTestThread? thread;
        lock (_runningThreads)
        {
            // Only the first thread with a matching id gets the message; if none matches, the
            // message is not added to any status.
            thread = _runningThreads.FirstOrDefault(t => t.ClientStatus.ThreadId == e.ManagedThreadId);
        }

        thread?.ClientStatus.AddLogMessage(e);

        if (e.EscalationLevel >= EscalationLevels.WarningMessage)
        {
            PsrTrace.ReportMessage(null, e.Message, escalationLevel: e.EscalationLevel, category: e.Category);
        }
    }

    public void CloseRandomThread(Random rnd)
    {
        StressTestThread? thread;
        lock (_runningThreads)
        {
            // Sorting by a fresh random key for each item picks one thread at random; First throws
            // if no thread is running.
            thread = _runningThreads.OrderBy(d => rnd.Next()).First();
        }

        CloseThread(thread);
    }

    public void CloseThread(StressTestThread thread)
    {
        // The thread is stopped and disposed before the lock is taken, so the list is locked only
        // for the removal.
        thread.Stop();
        thread.Dispose();

        lock (_runningThreads)
        {
            _runningThreads.Remove(thread);
        }
    }

    public void Dispose()
    {
        PsrTrace.Instance.NewLogMessageRecieved -= InstanceOnNewLogMessageRecieved;
        // A copy of the list is iterated because CloseThread removes items from it.
        Parallel.ForEach(_runningThreads.ToList(), CloseThread);
    }

    public List<StressTestClientTaskItem> GetAllClientTaskItems()
    {
        lock (_runningThreads)
        {
            return _runningThreads.Select(t => t.ClientStatus).ToList();
        }
    }

    public void StartNewThread(StressTestOptions.ClientOption option)
    {
        var status = new StressTestClientTaskItem();
        var thread = new StressTestThread(_rnd, option, status);
        // Until the Add below, log messages from this thread find no matching entry.
        thread.Start();
        lock (_runningThreads)
        {
            _runningThreads.Add(thread);
        }
    }
}
