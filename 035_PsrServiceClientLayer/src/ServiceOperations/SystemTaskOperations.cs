/*
 * Groups the system task calls over one Connection: each method captures its arguments in a lambda
 * passed to PsrServiceOperation, which invokes the same-named member on its argument, and any
 * result is returned as it comes back.
 */
using System;
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    /// <summary>
    ///     Class for service layer access operations for system tasks
    /// </summary>
    public class SystemTaskOperations
    {
        /// <summary>
        /// Shared by every method and assigned only in the constructor; a null connection is not
        /// caught here and fails only when a method first uses it.
        /// </summary>
        private readonly Connection _connection;

        public SystemTaskOperations(Connection connection)
        {
            _connection = connection;
        }

        public string GetRightOptionNameForSystemTask(JalrotorSystemTaskType taskType)
        {
            return _connection.PsrServiceOperation(x => x.GetRightOptionNameForSystemTask(taskType));
        }

        public SystemTaskBase GetNewSystemTask(JalrotorSystemTaskType taskType)
        {
            return _connection.PsrServiceOperation(x => x.GetNewSystemTask(taskType));
        }

        public SystemTaskBase AddSystemTask(SystemTaskBase task)
        {
            return _connection.PsrServiceOperation(x => x.AddSystemTask(task));
        }

        public void UpdateSystemTask(SystemTaskBase task)
        {
            _connection.PsrServiceOperation(x => x.UpdateSystemTask(task));
        }

        /// <summary>
        /// progressToken is forwarded untouched; this layer neither creates nor tracks it.
        /// </summary>
        public void DeleteSystemTasks(List<Guid> taskIds, int progressToken)
        {
            _connection.PsrServiceOperation(x => x.DeleteSystemTasks(taskIds, progressToken));
        }

        public void DeleteSystemTask(SystemTaskBase task)
        {
            _connection.PsrServiceOperation(x => x.DeleteSystemTask(task));
        }

        /// <summary>
        /// Unlike RoleOperations.GetRoleList, the filter is forwarded as given, null included, with
        /// no default substituted.
        /// </summary>
        public IEnumerable<SystemTaskBase> GetSystemTaskList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetSystemTaskList(filter));
        }

        public List<SystemTaskBase> GetSystemTasksOfDiscoveredContainers(List<Guid> discoveredContainerIds)
        {
            return _connection.PsrServiceOperation(x => x.GetSystemTasksOfDiscoveredContainers(discoveredContainerIds));
        }

        public SystemTaskBase GetSystemTask(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.GetSystemTask(id));
        }

        /// <summary>
        /// Only the id is forwarded; this class neither loads the task first nor returns anything
        /// from the call.
        /// </summary>
        public void QueueSystemTaskNow(Guid id)
        {
            _connection.PsrServiceOperation(x => x.QueueSystemTaskNow(id));
        }
    }
}
