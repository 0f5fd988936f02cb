/*
 * Manages system tasks for one session by forwarding each call to SystemTaskOperations. Only
 * AddSystemTask does work of its own. When an interval is given, it copies the schedule into the
 * task before sending it, so the server receives the interval type, the next run time and the
 * interval configuration together with the task.
 */
using System;
using System.Collections.Generic;
using DraviTro;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
  internal class SystemTaskHandler : HandlerBase
  {
    public SystemTaskHandler(SessionId sessionId, Connection connection)
       : base(sessionId, connection)
    {
    }

    public string GetRightOptionNameForSystemTask(JalrotorSystemTaskType taskType)
    {
      return this.Connection.SystemTaskOperations.GetRightOptionNameForSystemTask(taskType);
    }

    public SystemTaskBase GetNewSystemTask(JalrotorSystemTaskType taskType)
    {
      return this.Connection.SystemTaskOperations.GetNewSystemTask(taskType);
    }

    public SystemTaskBase AddSystemTask(SystemTaskBase task, MtoIntervalBase interval = null)
    {
      // apply interval settings
      if (interval != null)
      {
        task.IntervalType = interval.IntervalType;

        DateTime nextDateTime = DateTime.MinValue;
        // nextDateTime starts at DateTime.MinValue and is passed by ref. NextRun is set only when
        // NextDateTime returns true; otherwise the task keeps whatever NextRun it already had.
        if (interval.NextDateTime(ref nextDateTime, true))
        {
          task.NextRun = nextDateTime;
        }

        task.IntervalData = interval.GetIntervalConfiguration();
      }

      // Without an interval, the task is sent exactly as the caller built it.
      return this.Connection.SystemTaskOperations.AddSystemTask(task);
    }

    public void UpdateSystemTask(SystemTaskBase task)
    {
      this.Connection.SystemTaskOperations.UpdateSystemTask(task);
    }

    public void DeleteSystemTasks(List<Guid> taskIds, int progressToken)
    {
      this.Connection.SystemTaskOperations.DeleteSystemTasks(taskIds, progressToken);
    }

    public void DeleteSystemTask(SystemTaskBase task)
    {
      this.Connection.SystemTaskOperations.DeleteSystemTask(task);
    }

    public IEnumerable<SystemTaskBase> GetSystemTaskList(ListFilter filter)
    {
      return this.Connection.SystemTaskOperations.GetSystemTaskList(filter);
    }

    public List<SystemTaskBase> GetSystemTasksOfDiscoveredContainers(List<Guid> discoveredContainerIds)
    {
      return this.Connection.SystemTaskOperations.GetSystemTasksOfDiscoveredContainers(discoveredContainerIds);
    }

    public SystemTaskBase GetSystemTask(Guid id)
    {
      return this.Connection.SystemTaskOperations.GetSystemTask(id);
    }

    public void QueueSystemTaskNow(Guid id)
    {
      this.Connection.SystemTaskOperations.QueueSystemTaskNow(id);
    }

  }
}
