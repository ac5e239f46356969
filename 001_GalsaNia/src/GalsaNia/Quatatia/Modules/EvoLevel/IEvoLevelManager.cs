using GalsaNia.Core.Application;

namespace GalsaNia.Quatatia.Modules.EvoLevel
{
    public interface IEvoLevelManager : IInitializable
    {
        /// <summary>
        /// Null for an unknown level.
        /// </summary>
        VOEvoLevel GetEvoLevelData(int level);
    }
}
