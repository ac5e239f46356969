namespace GalsaNia.Quatatia.Modules.Tasks
{
    /// <summary>
    /// The current count of a task.
    /// </summary>
    public interface ITaskProgress
    {
        float Count { get; }
    }
}
