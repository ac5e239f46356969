using System;
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Tasks
{
    /// <summary>
    /// A task that is done when its progress count reaches the target; its triggers say when to
    /// read the progress again.
    /// </summary>
    public class CountingTask : ITask
    {
        private readonly ITaskProgress _progress;

        public CountingTask(float target, float start, bool active, ITaskProgress progress)
        {
            Target = target;
            Count = start;
            Active = active;
            _progress = progress;
        }

        public float Target { get; private set; }
        public float Count { get; private set; }
        public bool Active { get; private set; }

        public bool IsDone
        {
            get { return Count >= Target; }
        }

        public IDictionary<string, string> TaskParams { get; set; }
        public TaskIconProvider IconProvider { get; set; }
        public Action<ITask> Action { get; set; }

        public void AddTrigger(ITaskTrigger trigger)
        {
            trigger.Attach(() => Count = _progress.Count);
        }
    }
}
