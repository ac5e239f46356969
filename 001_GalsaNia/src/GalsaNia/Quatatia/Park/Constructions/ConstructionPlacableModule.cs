/*
 * Placement rules for a construction being positioned in the park, plus the handling of the
 * material suppliers, animals and pets its footprint covers. The constructor reads an allowed area
 * for the current evo level and hides every supplier that overlaps the footprint.
 * RefreshHiddenSuppliers runs after a cancel or a commit: it re-shows hidden suppliers whose cells
 * are free, then re-hides, relocates or swaps quarries for whatever overlaps now. FindInvalidCells
 * and IsBlocked share one set of blocking rules, and FindFreeCell drives IsBlocked outward along
 * the axes. A commit also moves loose animals and pets off the footprint, and disposal, explicit
 * or by finalizer and only once, re-shows hidden suppliers that no blocking-type entity covers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Animals.Park;
using GalsaNia.Quatatia.Modules.Employees;
using GalsaNia.Quatatia.Modules.EvoLevel;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Quatatia.Modules.Paths;
using GalsaNia.Quatatia.Park.MaterialSupplier;
using GalsaNia.Quatatia.Park.MaterialSupplier.Commands;

namespace GalsaNia.Quatatia.Park.Constructions
{
	internal class ConstructionPlacableModule : GenericEntityPlacableModule, IDisposable
	{
		/// <summary>
		/// Single-type filter used when querying a cell for material suppliers.
		/// </summary>
		private static readonly GameEntityType[] _supplierTypes =
		{
			GameEntityTypeStone.MATERIAL_SUPPLIER
		};

		/// <summary>
		/// Suppliers hidden because they overlap the footprint; rebuilt by RefreshHiddenSuppliers
		/// and read by Dispose to show them again.
		/// </summary>
		private readonly List<MaterialSupplierDataProvider> _suppliersToHide;

		/// <summary>
		/// Cells allowed at the current evo level; null means no area restriction, and every area
		/// test below is skipped in that case.
		/// </summary>
		private readonly CellSet _restrictedArea;

		[NonSerialized]
		private bool _disposed;

		/// <summary>
		/// Entity types whose visible presence on a cell blocks placement here; exposed through
		/// BlockingGameEntityTypes.
		/// </summary>
		private static readonly GameEntityType[] _blockingGameEntityTypes = new GameEntityType[5]
		{
			GameEntityTypeStone.CONSTRUCTIONS,
			GameEntityTypeStone.BUILDINGS,
			GameEntityTypeStone.ENCLOSURES,
			GameEntityTypeStone.DECORATIONS,
			GameEntityTypeStone.FIELD
		};

		public static GameEntityType[] BlockingGameEntityTypes => _blockingGameEntityTypes;

		public ConstructionPlacableModule(GameEntity entity, IInstanceManager instanceManager)
			: base(entity, instanceManager)
		{
			if (entity.HasModule<GameObjectDefinition>())
			{
				// ValidPlacementCells is keyed by evo level; with no entry for the current level,
				// or no definition module, _restrictedArea stays null.
				int level = ServiceLocator.Instance.GetService<IEvoLevelProvider>().EvoLevel.Level;
				if (entity.GetModule<GameObjectDefinition>().ValidPlacementCells.ContainsKey(level))
				{
					_restrictedArea = entity.GetModule<GameObjectDefinition>().ValidPlacementCells[level];
				}
			}
			_suppliersToHide = new List<MaterialSupplierDataProvider>();
			// Suppliers are read from the Current instance, and any whose cells intersect the
			// starting footprint are hidden at once.
			IEnumerable<GameEntity> entitiesOfType = _instanceManager.Current.EntityManager.GetEntitiesOfType(GameEntityTypeStone.MATERIAL_SUPPLIER);
			foreach (GameEntity supplierEntity in entitiesOfType)
			{
				if (supplierEntity.Spatial.OccupiedCells.Intersects(_entity.Spatial.OccupiedCells))
				{
					_suppliersToHide.Add(supplierEntity.GetModule<MaterialSupplierDataProvider>());
				}
			}
			foreach (MaterialSupplierDataProvider supplier in _suppliersToHide)
			{
				supplier.Hide();
			}
		}

		/// <summary>
		/// Re-evaluates suppliers against the footprint after placement ends. Example: an
		/// overlapping supplier of template A with no other visible, unlocked, non-overlapping A
		/// that has quarries left gives a count of 0, so it is moved up to 30 steps away and not
		/// hidden. If such an A exists, the overlapping one may run a quarry swap with a depleted A
		/// and is then hidden.
		/// </summary>
		private void RefreshHiddenSuppliers()
		{
			IExtensionManager extensionManager = ServiceLocator.Instance.GetService<IExtensionManager>();
			foreach (MaterialSupplierDataProvider supplier in _suppliersToHide)
			{
				bool canShow = true;
				// A previously hidden supplier is shown again only if no non-ground entity other
				// than itself and this construction stands on any of its cells.
				foreach (Cell occupiedCell in supplier.Owner.Spatial.OccupiedCells)
				{
					IEnumerable<GameEntity> nonGroundEntitiesAt = _entity.EntityManager.GetNonGroundEntitiesAt(occupiedCell, true);
					if (nonGroundEntitiesAt.Any(e => e != supplier.Owner && e != _entity))
					{
						canShow = false;
						break;
					}
				}
				if (canShow)
				{
					supplier.Show();
				}
			}
			// The list is rebuilt from the current overlap; with no entity manager it stays empty,
			// so nothing is hidden again.
			_suppliersToHide.Clear();
			if (_entity.EntityManager != null)
			{
				IEnumerable<GameEntity> entitiesOfType = _entity.EntityManager.GetEntitiesOfType(GameEntityTypeStone.MATERIAL_SUPPLIER);
				foreach (GameEntity supplierEntity in entitiesOfType)
				{
					if (supplierEntity.Spatial.OccupiedCells.Intersects(_entity.Spatial.OccupiedCells))
					{
						_suppliersToHide.Add(supplierEntity.GetModule<MaterialSupplierDataProvider>());
					}
				}
			}
			foreach (MaterialSupplierDataProvider supplier in _suppliersToHide)
			{
				// Counts other suppliers of the same template that are visible, have quarries
				// left, touch an unlocked cell and are not themselves in the overlap list.
				int availableCount = _instanceManager.Current.EntityManager.GetEntitiesOfType(GameEntityTypeStone.MATERIAL_SUPPLIER).Count(e => e.GetModule<MaterialSupplierDataProvider>().Template.id == supplier.Template.id && !e.GetModule<MaterialSupplierDataProvider>().IsHidden && e.GetModule<MaterialSupplierDataProvider>().QuarriesLeft > 0 && e.Spatial.OccupiedCells.Any(cell => extensionManager.IsPositionUnlocked(cell.X, cell.Y)) && !_suppliersToHide.Contains(e.GetModule<MaterialSupplierDataProvider>()));
				if (availableCount <= 0)
				{
					// ignoreUnusedSuppliers is false, so the relocated supplier cannot land on any
					// supplier; if no spot is found within 30 steps it stays where it is, and
					// continue skips hiding in both cases.
					Cell freeCell = FindFreeCell(supplier.Owner.Spatial.OccupiedCells.Bounds, 30, extensionManager, false);
					if (freeCell != null)
					{
						supplier.Owner.Spatial.MoveTo(freeCell);
						supplier.CommitUpdate();
					}
					continue;
				}
				if (supplier.QuarriesLeft > 0)
				{
					// Only a supplier that still has quarries looks for a visible, unlocked,
					// depleted supplier of the same template outside the overlap, and runs the
					// swap command with it before being hidden.
					GameEntity depletedSupplier = _instanceManager.Own.EntityManager.GetEntitiesOfType(GameEntityTypeStone.MATERIAL_SUPPLIER).FirstOrDefault(e => e.GetModule<MaterialSupplierDataProvider>().Template.id == supplier.Template.id && e.GetModule<MaterialSupplierDataProvider>().QuarriesLeft <= 0 && !e.GetModule<MaterialSupplierDataProvider>().IsHidden && e.Spatial.OccupiedCells.Any(cell => extensionManager.IsPositionUnlocked(cell.X, cell.Y)) && !_suppliersToHide.Contains(e.GetModule<MaterialSupplierDataProvider>()));
					if (depletedSupplier != null)
					{
						new SwapMaterialSupplierQuarriesCommand(supplier, depletedSupplier.GetModule<MaterialSupplierDataProvider>()).Execute();
					}
				}
				supplier.Hide();
			}
		}

		public override void PlacementCanceled()
		{
			base.PlacementCanceled();
			RefreshHiddenSuppliers();
		}

		public override void PlacementCommit()
		{
			base.PlacementCommit();
			RefreshHiddenSuppliers();
			List<GameEntity> animalsToMove = new List<GameEntity>();
			// Only animals outside enclosures whose top-left cell lies in the footprint are
			// collected; all are gathered first and moved afterwards.
			foreach (GameEntity animal in _entity.EntityManager.GetEntitiesOfType(GameEntityTypeStone.ANIMALS))
			{
				if (!animal.GetModule<AnimalDataProvider>().Data.InEnclosure && _entity.Spatial.OccupiedCells.Contains(animal.Spatial.OccupiedCells.GetTopLeftCell()))
				{
					animalsToMove.Add(animal);
				}
			}
			if (animalsToMove.Count > 0)
			{
				PathNetwork pathNetwork = _instanceManager.Own.PathNetwork;
				foreach (GameEntity animal in animalsToMove)
				{
					// GetNextFreeCell searches the Own path network from the animal's top-left
					// cell; on null the animal is left in place.
					Cell nextFreeCell = pathNetwork.GetNextFreeCell(animal.Spatial.OccupiedCells.GetTopLeftCell(), PathNetwork.PathGroups.UnassignedDudes);
					if (nextFreeCell != null)
					{
						animal.Spatial.MoveTo(nextFreeCell);
						(animal.Renderer as MeshRenderModule).Refresh();
					}
				}
			}
			List<GameEntity> petsToMove = new List<GameEntity>();
			// Pets follow the same rule as animals but without the enclosure test.
			foreach (GameEntity pet in _entity.EntityManager.GetEntitiesOfType(GameEntityTypeStone.Pets))
			{
				if (_entity.Spatial.OccupiedCells.Contains(pet.Spatial.OccupiedCells.GetTopLeftCell()))
				{
					petsToMove.Add(pet);
				}
			}
			if (petsToMove.Count <= 0)
			{
				return;
			}
			PathNetwork ownPathNetwork = _instanceManager.Own.PathNetwork;
			foreach (GameEntity pet in petsToMove)
			{
				Cell nextFreeCell = ownPathNetwork.GetNextFreeCell(pet.Spatial.OccupiedCells.GetTopLeftCell(), PathNetwork.PathGroups.UnassignedDudes);
				if (nextFreeCell != null)
				{
					pet.Spatial.MoveTo(nextFreeCell);
					(pet.Renderer as MeshRenderModule).Refresh();
				}
			}
		}

		/// <summary>
		/// Returns the allowed area minus the cells the entity already occupies, or null when there
		/// is no restriction.
		/// </summary>
		public override IEnumerable<Cell> GetValidAreaCells()
		{
			if (_restrictedArea != null)
			{
				return Enumerable.Except(_restrictedArea, _entity.Spatial.OccupiedCells);
			}
			return _restrictedArea;
		}

		protected override void RenewInvalidCellsAndReasons()
		{
			base.RenewInvalidCellsAndReasons();
		}

		/// <summary>
		/// Flags a footprint cell if it lies outside the allowed area, is locked, is statically
		/// blocked, holds a visible blocking-type entity, or holds a supplier with a completion
		/// time set or walking employees.
		/// </summary>
		protected override IEnumerable<Cell> FindInvalidCells()
		{
			Cell topLeftCell = _entity.Spatial.Cell;
			// Both offsets come from the same cell and are therefore zero, so each cell is checked
			// where it stands.
			int xOffset = topLeftCell.X - _entity.Spatial.Cell.X;
			int yOffset = topLeftCell.Y - _entity.Spatial.Cell.Y;
			IExtensionManager extensionManager = ServiceLocator.Instance.GetService<IExtensionManager>();
			PathNetwork pathNetwork = _instanceManager.Own.PathNetwork;
			return _entity.Spatial.OccupiedCells.Where(cell => _restrictedArea != null && !_restrictedArea.Contains(cell) || !extensionManager.IsPositionUnlocked(cell.X + xOffset, cell.Y + yOffset) || pathNetwork.IsCellStaticallyBlocked(cell) || _entity.EntityManager.GetNonGroundEntitiesAtOfTypes(cell, BlockingGameEntityTypes).Any(entity => entity.CurrentState == GameEntityState.Visible) || _entity.EntityManager.GetNonGroundEntitiesAtOfTypes(cell, _supplierTypes).Any(e => e.GetModule<MaterialSupplierDataProvider>().CompletionTime != null || e.GetModule<WorkingPlaceAssignmentModule>().HasWalkingEmployees));
		}

		/// <summary>
		/// For i from 0 to limit - 1, tries the bounds shifted by i along +X, -X, +Y, then -Y, and
		/// returns the top-left cell of the first unblocked shift. Example: bounds at (10, 5) with
		/// i = 3 test (13, 5), (7, 5), (10, 8), (10, 2). Diagonal shifts are never tried, and null
		/// comes back after limit rounds.
		/// </summary>
		private Cell FindFreeCell(Rectangle2D bounds, int limit, IExtensionManager extensionManager, bool ignoreUnusedSuppliers = true)
		{
			for (int i = 0; i < limit; i++)
			{
				if (!IsBlocked(bounds.Translated(i, 0), extensionManager, ignoreUnusedSuppliers))
				{
					return Cell.GetCell(bounds.X + i, bounds.Y);
				}
				if (!IsBlocked(bounds.Translated(-i, 0), extensionManager, ignoreUnusedSuppliers))
				{
					return Cell.GetCell(bounds.X - i, bounds.Y);
				}
				if (!IsBlocked(bounds.Translated(0, i), extensionManager, ignoreUnusedSuppliers))
				{
					return Cell.GetCell(bounds.X, bounds.Y + i);
				}
				if (!IsBlocked(bounds.Translated(0, -i), extensionManager, ignoreUnusedSuppliers))
				{
					return Cell.GetCell(bounds.X, bounds.Y - i);
				}
			}
			return null;
		}

		/// <summary>
		/// True when a cell in bounds is outside the restricted area, statically blocked, locked,
		/// under a visible blocking entity or under a supplier being worked. With ignoreUnusedSuppliers false, any supplier
		/// also blocks.
		/// </summary>
		private bool IsBlocked(Rectangle2D bounds, IExtensionManager extensionManager, bool ignoreUnusedSuppliers = true)
		{
			PathNetwork pathNetwork = _instanceManager.Own.PathNetwork;
			for (int i = 0; i < bounds.Width; i++)
			{
				for (int j = 0; j < bounds.Height; j++)
				{
					Cell cell = Cell.GetCell(bounds.X + i, bounds.Y + j);
					// The area test comes first, so a cell outside it blocks even when free
					// otherwise; only when every cell passes all tests does the loop finish with
					// false.
					if (_restrictedArea != null && !_restrictedArea.Contains(cell))
					{
						return true;
					}
					if (!pathNetwork.IsCellStaticallyBlocked(cell) && extensionManager.IsPositionUnlocked(cell.X, cell.Y))
					{
						if (!_entity.EntityManager.GetNonGroundEntitiesAtOfTypes(cell, BlockingGameEntityTypes).Where(entity => entity.CurrentState == GameEntityState.Visible).Any() && !_entity.EntityManager.GetNonGroundEntitiesAtOfTypes(cell, _supplierTypes).Any(e => e.GetModule<MaterialSupplierDataProvider>().CompletionTime != null || e.GetModule<WorkingPlaceAssignmentModule>().HasWalkingEmployees) && (ignoreUnusedSuppliers || !_entity.EntityManager.GetNonGroundEntitiesAtOfTypes(cell, _supplierTypes).Any()))
						{
							continue;
						}
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Finalizer and Dispose both route to Dispose(bool).
		/// </summary>
		~ConstructionPlacableModule()
		{
			Dispose(explicitCall: false);
		}

		public void Dispose()
		{
			Dispose(explicitCall: true);
			// Suppressing finalization means the finalizer does not run after an explicit Dispose.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool explicitCall)
		{
			// _disposed makes the re-show happen at most once.
			if (_disposed)
			{
				return;
			}
			foreach (MaterialSupplierDataProvider supplier in _suppliersToHide)
			{
				// Unlike RefreshHiddenSuppliers, only blocking-type entities are checked here,
				// whatever their visibility, and suppliers with no owner are skipped.
				if (supplier.Owner != null && !supplier.Owner.Spatial.OccupiedCells.Any(cell => supplier.Owner.EntityManager.GetNonGroundEntitiesAtOfTypes(cell, BlockingGameEntityTypes).Count() > 0))
				{
					supplier.Show();
				}
			}
			_disposed = true;
		}
	}
}
