/*
 * Input mode for placing a construction. The constructor has the construction manager create a
 * free construction at cell (0,0), and the StartPosition setter moves it to a requested cell. If
 * the footprint there is blocked, the setter shifts it to a nearby free spot before moving it,
 * then publishes a focus message. Committing publishes a built message and calls OnSubmit;
 * cancelling calls OnDecline, removes the entity and notifies the placable module. A footprint is
 * blocked if any cell is statically blocked by the path network, lies in a locked extension area,
 * or holds a completed entity of a blocking type.
 */
using System;
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Input;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Input;
using GalsaNia.Quatatia.Modules.Construction;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Quatatia.Modules.Paths;
using GalsaNia.Quatatia.Park.Messages;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Constructions;

namespace Alvario.Stonies.UI
{
	public class ConstructionPlacementInputMode : MoveEntityInputMode, IStartPositionInputMode
	{
		private readonly IExtensionManager _extensionManager;
		private readonly IConstructionManager _constructionManager;
		private readonly PathNetwork _pathNetwork;

		private bool _startInstantly;

		public ConstructionPlacementInputMode (IConstructionManager constructionManager, string templateId, bool drag, bool startInstantly = false) :
			base(constructionManager.CreateConstructionForFree(templateId, Cell.GetCell(0, 0)), drag, startInstantly)
		{
			_constructionManager = constructionManager;
			_pathNetwork = ServiceLocator.Instance.GetService<IInstanceManager>().Own.PathNetwork;
			_extensionManager = ServiceLocator.Instance.GetService<IExtensionManager>();
			_startInstantly = startInstantly;
		}

		
		public Cell StartPosition {
			set {
				var position = value;
				// Translating the occupied bounds by the target X and Y gives the footprint at the
				// requested position.
				var occupiedBounds = _entity.Spatial.OccupiedCells.Bounds.Translated (position.X, position.Y, 0);
				if (_IsBlocked (occupiedBounds)) {
					var freeCell = _FindFreeCell (occupiedBounds);
					// If no free cell is found within the search limit, the entity still moves to
					// the requested, blocked position.
					if (freeCell != null) {
						position = freeCell;
					}
				}
				_entity.Spatial.MoveTo (position);
				_bus.Publish (new FocusMessage (_entity.Spatial.CenterCell, this));
			}
		}

		public Action<GameEntity> OnSubmit;
		public Action OnDecline;

		protected override void CommitInternal ()
		{
			// The base commit runs before the built message and OnSubmit, so listeners see the
			// committed entity.
			base.CommitInternal ();
			var entityProvider = _entity.GetModule<ParkObjectDataProvider>();
			_bus.Publish(new GameEntityBuiltMessage(this, _entity));
			if (OnSubmit != null) {
				OnSubmit (_entity);
			}
		}

		protected override void CancelInternal ()
		{
			// OnDecline runs before the entity is removed, so handlers can still read it.
			if (OnDecline != null) {
				OnDecline ();
			}
			EntityManager.RemoveEntity (_entity);
			_placableModule.PlacementCanceled ();
		}

		/// <summary>
		/// Searches outward one cell per step, straight along X and Y only, in the order +X, -X,
		/// +Y, -Y for each distance i. Distance 0 retests the unshifted bounds. Example: with
		/// bounds at (5,3), if (6,3) is blocked but (4,3) is free, step i=1 returns cell (4,3).
		/// Returns null after limit steps.
		/// </summary>
		private Cell _FindFreeCell (Rectangle2D bounds, int limit = 20)
		{
			for (var i = 0; i < limit; ++i) {
				//check SE direction
				if (!_IsBlocked (bounds.Translated(i, 0, 0))) {
					return Cell.GetCell (bounds.X + i, bounds.Y);
				}
				//check NW direction
				if (!_IsBlocked (bounds.Translated(-i, 0, 0))) {
					return Cell.GetCell (bounds.X - i, bounds.Y);
				}
				//check SW direction
				if (!_IsBlocked (bounds.Translated(0, i, 0))) {
					return Cell.GetCell (bounds.X, bounds.Y + i);
				}
				//check NE direction
				if (!_IsBlocked (bounds.Translated(0, -i, 0))) {
					return Cell.GetCell (bounds.X, bounds.Y - i);
				}
			}
			//no free space found
			return null;
		}

		/// <summary>
		/// Stops at the first offending cell.
		/// </summary>
		private bool _IsBlocked (Rectangle2D bounds) {
			for (var i = 0; i < bounds.Width; ++i) {
				for (var j = 0; j < bounds.Height; ++j) {
					var cell = Cell.GetCell (bounds.X + i, bounds.Y + j);
					//dont build on streets
					if (_pathNetwork.IsCellStaticallyBlocked (cell)) {
						return true;
					}
					//dont build on locked extension areas
					if (!_extensionManager.IsPositionUnlocked (cell.X, cell.Y)) {
						return true;
					}
					//dont build on things like decoration
					if (_entity.EntityManager.GetNonGroundEntitiesAtOfTypes (cell, ConstructionPlacableModule.BlockingGameEntityTypes).Any (entity => entity.CurrentState == GameEntityState.COMPLETED)) {
						return true;
					}
				}
			}
			return false;
		}

	}
}
