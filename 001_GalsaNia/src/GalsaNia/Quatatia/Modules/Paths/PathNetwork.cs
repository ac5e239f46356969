using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Quatatia.Modules.Paths
{
    /// <summary>
    /// The walkable ground of a park: the map's cells without the statically blocked ones
    /// (streets and other fixed obstacles from the park data).
    /// </summary>
    public class PathNetwork
    {
        public enum PathGroups
        {
            UnassignedDudes,
            AssignedDudes,
            Animals
        }

        public const int Size = 512;

        private readonly HashSet<Cell> _blocked;
        private readonly IEntityManager _entityManager;

        public PathNetwork(IEnumerable<Cell> blockedCells, IEntityManager entityManager)
        {
            _blocked = new HashSet<Cell>(blockedCells);
            _entityManager = entityManager;
        }

        /// <summary>
        /// True for fixed obstacles and for cells off the map.
        /// </summary>
        public bool IsCellStaticallyBlocked(Cell cell)
        {
            return cell.X < 0 || cell.Y < 0 || cell.X >= Size || cell.Y >= Size || _blocked.Contains(cell);
        }

        /// <summary>
        /// The nearest cell, by steps to the four neighbours, that is neither statically blocked
        /// nor taken by an entity other than ground and walkers; null when there is none.
        /// </summary>
        public Cell GetNextFreeCell(Cell start, PathGroups group)
        {
            var visited = new HashSet<Cell> { start };
            var queue = new Queue<Cell>();
            queue.Enqueue(start);
            while (queue.Count > 0)
            {
                var cell = queue.Dequeue();
                if (!IsCellStaticallyBlocked(cell) && !_entityManager.GetNonGroundEntitiesAt(cell, true).Any())
                    return cell;
                foreach (var next in new[] { cell.Translated(1, 0), cell.Translated(-1, 0), cell.Translated(0, 1), cell.Translated(0, -1) })
                    if (!IsCellStaticallyBlocked(next) && visited.Add(next))
                        queue.Enqueue(next);
            }
            return null;
        }
    }
}
