using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Tasks
{
    public interface ITask
    {
        /// <summary>
        /// The task's parameters from the server ("amount", "object_id", ...).
        /// </summary>
        IDictionary<string, string> TaskParams { get; set; }
    }
}
