/*
 * Maps task type names to the handlers that build their tasks. Registering a type again replaces
 * its handler, and creating a task of an unregistered type throws KeyNotFoundException. The
 * factory sets each new task's TaskParams itself, overwriting any the handler set.
 */
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Tasks
{
    public class TaskFactory : ITaskFactory
    {
        private readonly Dictionary<string, TaskCreationHandler> _handlers = new Dictionary<string, TaskCreationHandler>();

        public void AddTaskCreationHandler(string taskType, TaskCreationHandler handler)
        {
            _handlers[taskType] = handler;
        }

        public ITask CreateTask(string taskType, Dictionary<string, string> taskParams, float startCount, bool active)
        {
            var task = _handlers[taskType](taskParams, startCount, active);
            task.TaskParams = taskParams;
            return task;
        }
    }
}
