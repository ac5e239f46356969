/*
 * Derives rim, inner and spot cell sets and a centre cell from the owner's spatial local cells.
 * They are rebuilt lazily whenever the spatial StateRevision differs from the last one seen. Every
 * accessor validates first, so results follow moves, flips and deformations without explicit
 * invalidation. A removal-result type is also defined here, with a shared instance that allows
 * removal.
 */
namespace GalsaNia.Core.Game.Entities.Modules
{
	public class BorderModule : IGameEntityModule
	{
		private TileChunk _chunk;
		CellSet _rimCells;
		CellSet _innerCells;
		Cell _localCenterCell;
		CellSet _spotCells;
		public static int InstanceCount;
		public BorderModule()
		{
			System.Threading.Interlocked.Increment(ref InstanceCount);
		}

		public TileChunk GetChunk()
		{
			ValidateChunk ();
			// The caller gets a clone, so editing it cannot alter the cached chunk.
			return _chunk.clone();
		}

		public GameEntity Owner { get; set; }

		/// <summary>
		/// For a revision counting up from 0, -1 never matches, so the first access always builds.
		/// </summary>
		int _spatialRevision = -1;
		private void ValidateChunk()
		{
			if (_spatialRevision != Owner.Spatial.StateRevision)
				RecreateChunk();
		}

		private void RecreateChunk()
		{
			_chunk = TileChunk.buildFromSet (Owner.Spatial.LocalCells);
			_rimCells = _chunk.getRimCells();
			_innerCells = _chunk.getInnerCells();
			_spotCells = _chunk.getSpotCells(false);
			float centerX, centerY;
			_innerCells.CalcBarycenter(out centerX, out centerY);
			// The centre is the inner cell nearest the barycentre, so it is an actual inner cell
			// rather than a bare mean point.
			_localCenterCell = _innerCells.GetClosest(centerX, centerY, 0f);
			_spatialRevision = Owner.Spatial.StateRevision;
		}

		public CellSet InnerCells { get {
				ValidateChunk ();
				return _innerCells;
		} }

		public CellSet SpotCells { get {
				ValidateChunk ();
				return _spotCells;
		} }

		public CellSet RimCells { get {
				ValidateChunk();
				return _rimCells;
		} }

		~BorderModule()
		{
			System.Threading.Interlocked.Decrement(ref InstanceCount);
		}
	}

	public abstract class EntityRemovalCancelResult
	{
		private class EmptyResult : EntityRemovalCancelResult
		{
			public EmptyResult()
			{
			}
			public override bool CanEntityBeRemoved {
				get {
					return true;
				}
			}
			public override string ReasonDisplay {
				get {
				return null;
				}
			}
		}
		/// <summary>
		/// Shared instance that allows removal and gives no reason text.
		/// </summary>
		public static readonly EntityRemovalCancelResult Empty = new EmptyResult();
		public abstract bool CanEntityBeRemoved { get; }
		public abstract string ReasonDisplay { get; }
	}
}
