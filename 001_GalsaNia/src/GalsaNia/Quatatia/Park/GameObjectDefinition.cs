using System.Collections.Generic;
using GalsaNia.Core.Game;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// What a park object's template defines for its entity: per evo level, the cells it may be
    /// placed on.
    /// </summary>
    public class GameObjectDefinition
    {
        public GameObjectDefinition(IDictionary<int, CellSet> validPlacementCells)
        {
            ValidPlacementCells = validPlacementCells;
        }

        public IDictionary<int, CellSet> ValidPlacementCells { get; private set; }
    }
}
