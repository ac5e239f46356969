using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Extension;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Placement of a park entity on its current footprint: the subclass finds the invalid cells,
    /// this class names the reasons; when placement ends the entity is shown at its spot.
    /// </summary>
    public abstract class GenericEntityPlacableModule : IPlacableModule
    {
        protected readonly GameEntity _entity;
        protected readonly IInstanceManager _instanceManager;
        private List<Cell> _invalidCells = new List<Cell>();
        private List<NotPlacableReason> _reasons = new List<NotPlacableReason>();

        protected GenericEntityPlacableModule(GameEntity entity, IInstanceManager instanceManager)
        {
            _entity = entity;
            _instanceManager = instanceManager;
        }

        public IEnumerable<Cell> GetInvalidCells(out IEnumerable<NotPlacableReason> reasons)
        {
            RenewInvalidCellsAndReasons();
            reasons = _reasons;
            return _invalidCells;
        }

        public IEnumerable<Cell> GetOccupiedCells()
        {
            return _entity.Spatial.OccupiedCells;
        }

        public IEnumerable<Cell> GetValidCells(IEnumerable<Cell> invalidCells)
        {
            return _entity.Spatial.OccupiedCells.Except(invalidCells);
        }

        /// <summary>
        /// Null: the entity may go anywhere.
        /// </summary>
        public virtual IEnumerable<Cell> GetValidAreaCells()
        {
            return null;
        }

        public virtual void PlacementCanceled()
        {
            ((MeshRenderModule)_entity.Renderer).Refresh();
        }

        /// <summary>
        /// The entity is placed: it is a visible park object, so it blocks later placements.
        /// </summary>
        public virtual void PlacementCommit()
        {
            _entity.CurrentState = GameEntityState.Visible;
            ((MeshRenderModule)_entity.Renderer).Refresh();
        }

        protected abstract IEnumerable<Cell> FindInvalidCells();

        /// <summary>
        /// Each invalid cell counts for one reason, checked in this order: street or off the map,
        /// locked ground, another entity on it, else outside the allowed area. The reasons are
        /// ordered by their number of cells, most first.
        /// </summary>
        protected virtual void RenewInvalidCellsAndReasons()
        {
            var extensionManager = ServiceLocator.Instance.GetService<IExtensionManager>();
            var pathNetwork = _instanceManager.Own.PathNetwork;
            _invalidCells = FindInvalidCells().Distinct().ToList();
            _reasons = _invalidCells.Select(cell => pathNetwork.IsCellStaticallyBlocked(cell) ? NotPlacableReason.Street
                    : !extensionManager.IsPositionUnlocked(cell.X, cell.Y) ? NotPlacableReason.Locked
                    : _entity.EntityManager.GetNonGroundEntitiesAt(cell).Any(each => each != _entity) ? NotPlacableReason.Occupied
                    : NotPlacableReason.OutsideArea)
                .GroupBy(each => each).OrderByDescending(each => each.Count()).Select(each => each.Key).ToList();
        }
    }
}
