using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Tasks
{
    /// <summary>
    /// Builds the task of one task type from its parameters.
    /// </summary>
    public delegate ITask TaskCreationHandler(Dictionary<string, string> taskParams, float startCount, bool active);
}
