/*
 * Wraps a discovered-account-source task filter object for binding. Its display text is the name
 * of the referenced system task, taken from a caller-supplied task or from the session's singleton
 * task list.
 */
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterObjectDiscoveredAccountSourceTaskBinding :
        ListFilterObjectBinding<ListFilterObjectDiscoveredAccountSourceTask>
    {
        public static implicit operator ListFilterObjectDiscoveredAccountSourceTaskBinding(
            ListFilterObjectDiscoveredAccountSourceTask filterObject)
        {
            return new ListFilterObjectDiscoveredAccountSourceTaskBinding(filterObject);
        }

        /// <summary>
        /// systemTask is optional. A caller that already holds the matching task can pass it so the
        /// singleton lookup is skipped.
        /// </summary>
        public ListFilterObjectDiscoveredAccountSourceTaskBinding(
            ListFilterObjectDiscoveredAccountSourceTask filterObject, SystemTaskBase systemTask = null) : base(
            filterObject)
        {

            // With no task id there is nothing to resolve, so the display text is set to null
            // rather than to an empty string.
            if (filterObject.TaskId == null)
            {
                DisplayText = null;
                return;
            }

            // The supplied task is used only when its Id equals TaskId. A task with any other Id
            // is ignored, and the list lookup runs as usual.
            if (systemTask != null && systemTask.Id == filterObject.TaskId)
            {
                DisplayText = systemTask.DataName();
                return;
            }

            // SessionId comes from the base binding and selects that session's task list.
            // TaskId.Value is safe to read here because the null case has already returned.
            SingletonSystemTaskList singletonSystemTaskList = SingletonSystemTaskList.GetInstance(SessionId);
            JalrotorSystemTask systemTaskObject = singletonSystemTaskList.GetSystemTaskById(filterObject.TaskId.Value);
            // If the id is not in the list, the lookup result is null and DisplayText ends up
            // null.
            DisplayText = systemTaskObject?.DataName();
        }
    }
}
