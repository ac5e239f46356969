/*
 * Holds the story tasks of all epochs. Initialization asks the story task service once; on success
 * the received list replaces the held one and the manager counts as initialized, while an error is
 * only logged. GetStoryTasks hands out the held list itself.
 */
using System.Collections.Generic;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Utils;

namespace GalsaNia.Quatatia.Modules.StoryTasks
{
    /// <summary>
    /// Loads the story tasks, one per epoch, from the server.
    /// </summary>
    public class StoryTaskManager : InitializableService, IStoryTaskManager
    {
        private readonly StoryTaskService _service;
        /// <summary>
        /// Starts empty, so GetStoryTasks gives no tasks rather than null before the answer
        /// arrives.
        /// </summary>
        private List<VOStoryTask> _storyTasks = new List<VOStoryTask>();

        public StoryTaskManager(IMessageBus bus, StoryTaskService service) : base(bus)
        {
            _service = service;
        }

        protected override void InitializeSelf()
        {
            _service.getStoryTasks.Call(OnStoryTasks, error => Logger.Log("[StoryTasks]Error during getStoryTasks: " + error.message, LogLevel.Error));
        }

        protected override void DeInitializeSelf()
        {
        }

        private void OnStoryTasks(List<VOStoryTask> storyTasks)
        {
            _storyTasks = storyTasks;
            IsInitializedSelf = true;
        }

        public IEnumerable<VOStoryTask> GetStoryTasks()
        {
            return _storyTasks;
        }
    }
}
