namespace GalsaNia.Core.Application
{
    public interface IInitializable
    {
        InitPriority Priority { get; }
        int PriorityNum { get; }
        bool IsInitialized { get; }

        /// <summary>
        /// Starts the initialisation once every dependency is initialised; false while it still
        /// waits for them.
        /// </summary>
        bool Initialize();

        void DeInitialize();
    }
}
