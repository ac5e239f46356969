/*
 * Gives read access to the story tasks loaded from the server.
 */
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.StoryTasks
{
    public interface IStoryTaskManager
    {
        IEnumerable<VOStoryTask> GetStoryTasks();
    }
}
