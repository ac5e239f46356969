/*
 * Takes one cell set through building, bounds, translation, flipping, rotation, rim and border
 * queries, closest-cell lookup, merging, and both serialisation formats. Each step builds on the
 * mutated set from the step before, so the expected values depend on that order.
 */
using System.IO;
using System.Linq;
using GalsaNia.Core.Game;
using Xunit;

namespace GalsaNia.Tests.Core
{
	public class CellSetTests
	{
		static Cell C(int x, int y, int z = 0) => Cell.GetCell(x, y, z);

		[Fact]
		public void CellSet_BuildTransformQueryMergeAndSerialize()
		{
			var set = new CellSet(1, 2, 3, 2, 0, 1);
			// Width 3 by height 2 at (1, 2) gives 6 cells.
			Assert.Equal(6, set.Count);
			var b = set.Bounds;
			// X2 = 1 + 3 and Y2 = 2 + 2, so both ends are exclusive.
			Assert.Equal((1, 2, 3, 2, 4, 4), (b.X, b.Y, b.Width, b.Height, b.X2, b.Y2));
			Assert.True(set.Contains(C(3, 3)));
			Assert.False(set.Contains(C(4, 3)));

			var moved = set.Translated(10, 0);
			// Translated returns a moved copy and leaves the original unchanged; Translate moves
			// the set itself, here back to x 0 to 2 and y 0 to 1.
			Assert.True(moved.Contains(C(11, 2)) && !moved.Contains(C(1, 2)));
			Assert.True(set.Contains(C(1, 2)));
			set.Translate(-1, -2);
			Assert.Equal(C(0, 0), set.GetTopLeftCell());
			Assert.Equal(C(2, 1), set.GetBottomRightCell());

			var flipped = set.Flipped();
			Assert.Equal(2, flipped.Bounds.Width);
			// Flipping swaps the axes, so 3 × 2 becomes 2 × 3.
			Assert.Equal(3, flipped.Bounds.Height);
			var rotated = new CellSet(0, 0, 2, 1, 0, 1).RotatedAround(0, 0, System.Math.PI / 2);
			// The cells act as unit squares: rotating the square from x 0 to 2, y 0 to 1 by π/2
			// about the origin gives x -1 to 0, y 0 to 2, which is cells (-1, 0) and (-1, 1).
			Assert.True(rotated.Contains(C(-1, 0)) && rotated.Contains(C(-1, 1)));

			var rim = new CellSet(0, 0, 3, 3, 0, 1).GetInnerRimCells();
			// A 3 × 3 set has a rim of 9 − 1 = 8 cells, leaving out the centre.
			Assert.Equal(8, rim.Count);
			Assert.False(rim.Contains(C(1, 1)));
			var single = new CellSet(5, 5, 1, 1, 0, 1);
			Assert.Equal(6, single.GetBorderingCells().Count);
			// GetBorderCells gives the four diagonal corners of the single cell, sorted here so
			// the order does not matter.
			Assert.Equal(new[] { C(4, 4), C(4, 6), C(6, 4), C(6, 6) }, single.GetBorderCells().OrderBy(c => c.X).ThenBy(c => c.Y));
			// The set now covers x 0 to 2, so (2, 1) is its nearest cell to (7, 1).
			Assert.Equal(C(2, 1), set.GetClosest(C(7, 1)));

			var other = new CellSet(3, 0, 2, 1, 0, 1);
			Assert.False(set.Intersects(other));
			// The other set starts at x = 3, right beside the set's last column, so they touch
			// without overlapping.
			Assert.True(set.HasContactOrIntersects(other));
			set.Merge(other);
			// 6 + 2 cells, with no overlap.
			Assert.Equal(8, set.Count);
			Assert.True(set.Intersects(other) && set.Contains(other));

			var compact = new CellSet();
			compact.DeserializeCompact(RoundTrip(w => set.SerializeCompact(w)));
			// The round trips are checked by containment both ways, since both formats must give
			// back the same cells.
			Assert.True(compact.Contains(set) && set.Contains(compact));
#pragma warning disable 618
			var plain = new CellSet();
			plain.Deserialize(RoundTrip(w => set.Serialize(w)));
#pragma warning restore 618
			Assert.True(plain.Contains(set) && set.Contains(plain));
		}

		/// <summary>
		/// Writes into a memory stream, then rewinds it so the reader starts at the first byte.
		/// </summary>
		static BinaryReader RoundTrip(System.Action<BinaryWriter> write)
		{
			var stream = new MemoryStream();
			write(new BinaryWriter(stream));
			stream.Position = 0;
			return new BinaryReader(stream);
		}
	}
}
