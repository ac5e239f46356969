/*
 * Binds the remote service named "storytasks"; getStoryTasks calls the method of that name and
 * reads the answer as a list of VOStoryTask.
 */
using System.Collections.Generic;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;

namespace GalsaNia.Quatatia.Modules.StoryTasks
{
    /// <summary>
    /// Client for the "storytasks" remote service.
    /// </summary>
    public class StoryTaskService : BaseService
    {
        public UpJsonCall<List<VOStoryTask>> getStoryTasks;

        public StoryTaskService(IRemoteServices remoting) : base(remoting, "storytasks")
        {
            getStoryTasks = new UpJsonCall<List<VOStoryTask>>(this, "getStoryTasks");
        }
    }
}
