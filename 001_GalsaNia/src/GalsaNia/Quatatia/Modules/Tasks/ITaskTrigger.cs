using System;

namespace GalsaNia.Quatatia.Modules.Tasks
{
    /// <summary>
    /// Tells a task when to check its progress again.
    /// </summary>
    public interface ITaskTrigger
    {
        void Attach(Action check);
    }
}
