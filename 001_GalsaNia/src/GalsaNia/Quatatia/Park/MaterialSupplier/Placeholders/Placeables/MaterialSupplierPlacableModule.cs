/*
 * Placement rules for a material supplier entity and the clearing of stale suppliers under it.
 * FindInvalidCells marks footprint cells that are locked, statically blocked or hold any other
 * blocking-type entity, plus cells shared with another supplier that still has quarries left.
 * After a commit, suppliers under the footprint that are hidden or depleted move to the nearest
 * free spot found by FindFreeCell, whose IsBlocked check treats any supplier as an obstacle.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Quatatia.Modules.Paths;

namespace GalsaNia.Quatatia.Park.MaterialSupplier.Placeholders.Placeables
{
	internal class MaterialSupplierPlacableModule : GenericEntityPlacableModule
	{
		/// <summary>
		/// Same five types as the construction module, but in the invalid-cell check these block
		/// whatever their visibility.
		/// </summary>
		private static readonly GameEntityType[] _blockingGameEntityTypes = new GameEntityType[5]
		{
			GameEntityTypeStone.CONSTRUCTIONS,
			GameEntityTypeStone.BUILDINGS,
			GameEntityTypeStone.ENCLOSURES,
			GameEntityTypeStone.DECORATIONS,
			GameEntityTypeStone.FIELD
		};

		public MaterialSupplierPlacableModule(GameEntity entity, IInstanceManager instanceManager)
			: base(entity, instanceManager)
		{
		}

		protected override IEnumerable<Cell> FindInvalidCells()
		{
			return GetInvalidCells();
		}

		/// <summary>
		/// pos lets the check use another top-left position; FindInvalidCells passes none, so both
		/// offsets are zero.
		/// </summary>
		private IEnumerable<Cell> GetInvalidCells(Cell pos = null)
		{
			if (pos == null)
			{
				pos = _entity.Spatial.Cell;
			}
			int xOffset = pos.X - _entity.Spatial.Cell.X;
			int yOffset = pos.Y - _entity.Spatial.Cell.Y;
			IExtensionManager extensionManager = ServiceLocator.Instance.GetService<IExtensionManager>();
			PathNetwork pathNetwork = _instanceManager.Own.PathNetwork;
			// The entity and lock tests use the cell shifted by the offset, while the static-block
			// test and the returned cells use the current footprint; Except drops the entity
			// itself from the hits.
			List<Cell> invalidCells = (from each in _entity.Spatial.OccupiedCells
				where _entity.EntityManager.GetNonGroundEntitiesAtOfTypes(each.Translated(xOffset, yOffset), _blockingGameEntityTypes).Except(Enumerable.Repeat(_entity, 1)).Any() || !extensionManager.IsPositionUnlocked(each.X + xOffset, each.Y + yOffset) || pathNetwork.IsCellStaticallyBlocked(each)
				select each).ToList();
			// Each other supplier with quarries left that intersects the footprint adds the cells
			// it shares, so a cell may appear twice in the result.
			List<GameEntity> overlappingSuppliers = _instanceManager.Current.EntityManager.GetEntitiesOfType(GameEntityTypeStone.MATERIAL_SUPPLIER).Where(e => e != _entity && e.GetModule<MaterialSupplierDataProvider>().QuarriesLeft > 0 && e.Spatial.OccupiedCells.Intersects(_entity.Spatial.OccupiedCells)).ToList();
			foreach (GameEntity supplierEntity in overlappingSuppliers)
			{
				invalidCells.AddRange(supplierEntity.Spatial.OccupiedCells.Where(c => _entity.Spatial.OccupiedCells.Contains(c)));
			}
			return invalidCells;
		}

		public override void PlacementCommit()
		{
			base.PlacementCommit();
			MoveBlockingSuppliers();
		}

		public void MoveBlockingSuppliers()
		{
			List<MaterialSupplierDataProvider> suppliersToMove = new List<MaterialSupplierDataProvider>();
			if (_entity.EntityManager != null)
			{
				IEnumerable<GameEntity> entitiesOfType = _entity.EntityManager.GetEntitiesOfType(GameEntityTypeStone.MATERIAL_SUPPLIER);
				// Only suppliers that are hidden or have exactly zero quarries are moved; the
				// entity itself is excluded.
				foreach (GameEntity supplierEntity in entitiesOfType.Where(e => e.GetModule<MaterialSupplierDataProvider>().IsHidden || e.GetModule<MaterialSupplierDataProvider>().QuarriesLeft == 0))
				{
					if (supplierEntity.Spatial.OccupiedCells.Intersects(_entity.Spatial.OccupiedCells) && supplierEntity != _entity)
					{
						suppliersToMove.Add(supplierEntity.GetModule<MaterialSupplierDataProvider>());
					}
				}
			}
			foreach (MaterialSupplierDataProvider supplier in suppliersToMove)
			{
				// Searches up to 30 steps from the supplier's current bounds; if nothing is free
				// the supplier stays put.
				Cell cell = FindFreeCell(supplier.Owner.Spatial.OccupiedCells.Bounds, 30, ServiceLocator.Instance.GetService<IExtensionManager>());
				if (cell != null)
				{
					supplier.Owner.Spatial.MoveTo(cell);
					supplier.CommitUpdate();
				}
			}
		}

		/// <summary>
		/// For each i below limit, tries shifts of +X, -X, +Y, -Y in that order; the first free
		/// top-left wins, and null comes back after limit rounds.
		/// </summary>
		private Cell FindFreeCell(Rectangle2D bounds, int limit, IExtensionManager extensionManager)
		{
			for (int i = 0; i < limit; i++)
			{
				if (!IsBlocked(bounds.Translated(i, 0), extensionManager))
				{
					return Cell.GetCell(bounds.X + i, bounds.Y);
				}
				if (!IsBlocked(bounds.Translated(-i, 0), extensionManager))
				{
					return Cell.GetCell(bounds.X - i, bounds.Y);
				}
				if (!IsBlocked(bounds.Translated(0, i), extensionManager))
				{
					return Cell.GetCell(bounds.X, bounds.Y + i);
				}
				if (!IsBlocked(bounds.Translated(0, -i), extensionManager))
				{
					return Cell.GetCell(bounds.X, bounds.Y - i);
				}
			}
			return null;
		}

		private bool IsBlocked(Rectangle2D bounds, IExtensionManager extensionManager)
		{
			PathNetwork pathNetwork = _instanceManager.Own.PathNetwork;
			for (int i = 0; i < bounds.Width; i++)
			{
				for (int j = 0; j < bounds.Height; j++)
				{
					Cell cell = Cell.GetCell(bounds.X + i, bounds.Y + j);
					// A cell is free only when it is not statically blocked, is unlocked, holds no
					// visible blocking-type entity and holds no supplier; the first failing cell
					// makes the whole bounds blocked.
					if (!pathNetwork.IsCellStaticallyBlocked(cell) && extensionManager.IsPositionUnlocked(cell.X, cell.Y) && !_entity.EntityManager.GetNonGroundEntitiesAtOfTypes(cell, _blockingGameEntityTypes).Where(entity => entity.CurrentState == GameEntityState.Visible).Any() && !_entity.EntityManager.GetNonGroundEntitiesAtOfTypes(cell, new GameEntityType[] { GameEntityTypeStone.MATERIAL_SUPPLIER }).Any())
					{
						continue;
					}
					return true;
				}
			}
			return false;
		}
	}
}
