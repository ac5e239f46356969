using System.Linq;

namespace GalsaNia.Core.Game
{
	/// <summary>
	/// A footprint split into its rim (cells missing a neighbour, see CellSet.GetInnerRimCells)
	/// and its inner cells.
	/// </summary>
	public class TileChunk
	{
		CellSet _cells;

		public static TileChunk buildFromSet(CellSet cells)
		{
			return new TileChunk { _cells = cells.Clone() };
		}

		public TileChunk clone()
		{
			return buildFromSet(_cells);
		}

		public CellSet getRimCells()
		{
			return _cells.GetInnerRimCells();
		}

		public CellSet getInnerCells()
		{
			var rim = _cells.GetInnerRimCells();
			return CellSet.FromCells(_cells.Where(c => !rim.Contains(c)));
		}

		/// <summary>
		/// The inner cells that touch no rim cell; with includeRim the rim cells are added.
		/// </summary>
		public CellSet getSpotCells(bool includeRim)
		{
			var inner = getInnerCells();
			var innerRim = inner.GetInnerRimCells();
			var spots = CellSet.FromCells(inner.Where(c => !innerRim.Contains(c)));
			if (includeRim) spots.Merge(getRimCells());
			return spots;
		}
	}
}
