using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Tasks
{
    public interface ITaskFactory
    {
        void AddTaskCreationHandler(string taskType, TaskCreationHandler handler);

        /// <summary>
        /// The task built by the handler of its type.
        /// </summary>
        ITask CreateTask(string taskType, Dictionary<string, string> taskParams, float startCount, bool active);
    }
}
