using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Quatatia.Modules.Construction
{
    public interface IConstructionManager
    {
        /// <summary>
        /// A construction of the template at the cell of the own park, at no cost and not placed
        /// yet.
        /// </summary>
        GameEntity CreateConstructionForFree(string templateId, Cell cell);
    }
}
