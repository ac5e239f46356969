/*
 * Tests the rules of cells, rectangles and cell sets: equality by coordinates, half-open rectangle
 * edges, contact rules, copy-on-translate, deserialising over an existing set, and full coverage
 * by the compact rectangle form.
 */
using System.Collections.Generic;
using System.IO;
using GalsaNia.Core.Game;
using Xunit;

namespace GalsaNia.Tests.Core
{
	public class CellRulesTests
	{
		[Fact]
		public void CellsAreEqualByCoordinatesAndEmptyEqualsNone()
		{
			var set = new HashSet<Cell> { Cell.GetCell(1, 2) };
			// GetCell(1, 2) uses z = 0, and it is found in the hash set as GetCell(1, 2, 0), so
			// equality and hashing follow the coordinates.
			Assert.Contains(Cell.GetCell(1, 2, 0), set);
			Assert.True(Cell.GetCell(1, 2) == Cell.GetCell(1, 2));
			Assert.True(Cell.GetCell(1, 2) != Cell.GetCell(1, 2, 1));
			// The == operator accepts null on either side without throwing.
			Assert.False(Cell.GetCell(0, 0) == null);
			Assert.True((Cell)null == null);
			Assert.NotEqual(Cell.Empty, Cell.GetCell(0, 0, 0));
		}

		[Fact]
		public void RectangleEdgesAreHalfOpenAndIgnoreDepth()
		{
			// The rectangle covers x 0 to 1 and y 0 to 1; the fifth argument is 5 here and 0 for
			// the other rectangles, and none of the 2D checks depend on it.
			var r = new Rectangle2D(0, 0, 2, 2, 5, 0);
			Assert.True(r.Contains(Cell.GetCell(1, 1)));
			// Width 2 from x 0 makes x = 2 the first column outside, so the right edge is
			// exclusive.
			Assert.False(r.Contains(Cell.GetCell(2, 1)));
			Assert.False(r.Intersects(new Rectangle2D(2, 0, 1, 1, 0, 0)));
			// Sharing the edge at x = 2 counts as contact without overlap, while a gap at x = 3
			// counts as neither.
			Assert.True(r.HasContactOrIntersects(new Rectangle2D(2, 0, 1, 1, 0, 0)));
			Assert.False(r.HasContactOrIntersects(new Rectangle2D(3, 0, 1, 1, 0, 0)));
			// For a rectangle, a diagonal neighbour counts as contact: (-1, 2) touches corner (0,
			// 1), while (-2, 0) is two columns away.
			Assert.True(r.HasContactOrContains(Cell.GetCell(-1, 2)));
			Assert.False(r.HasContactOrContains(Cell.GetCell(-2, 0)));
			Assert.True(r.Contains(new Rectangle2D(0, 1, 2, 1, 0, 0)));
		}

		[Fact]
		public void TranslatingBoundsCopiesAndDoesNotCorruptTheSet()
		{
			var set = new CellSet(0, 0, 2, 2, 0, 1);
			// Translated returns a new rectangle, and the set's own bounds and membership stay as
			// they were.
			var moved = set.Bounds.Translated(5, 5);
			Assert.Equal(5, moved.X);
			Assert.Equal(0, set.Bounds.X);
			Assert.True(set.Contains(Cell.GetCell(1, 1)));
		}

		[Fact]
		public void DeserializeDropsStaleBoundsAndContactNeedsAFaceNeighbour()
		{
			var set = new CellSet(0, 0, 1, 1, 0, 1);
			Assert.Equal(1, set.Bounds.Width);
			var stream = new MemoryStream();
#pragma warning disable 618
			new CellSet(10, 10, 2, 1, 0, 1).Serialize(new BinaryWriter(stream));
			stream.Position = 0;
			set.Deserialize(new BinaryReader(stream));
#pragma warning restore 618
			// (11, 10) lies outside the old 1-wide bounds, so this only passes if Deserialize
			// replaces them.
			Assert.True(set.Contains(Cell.GetCell(11, 10)));

			// For a cell set, contact needs a shared face: (12, 11) is only diagonal to (11, 10),
			// while (12, 10) is beside it.
			Assert.False(set.HasContactOrContains(Cell.GetCell(12, 11)));
			Assert.True(set.HasContactOrContains(Cell.GetCell(12, 10)));
		}

		[Fact]
		public void CompactFormatCoversEveryCellWithDisjointRectangles()
		{
			var set = new CellSet(0, 0, 3, 1, 0, 1);
			set.Add(0, 1, 1, 2);
			int covered = 0;
			foreach (var rect in set.GetLargestRectangles())
				covered += rect.Width * rect.Height * rect.Depth;
			// The rectangles' cell counts must add up exactly to the set's Count.
			Assert.Equal(set.Count, covered);
		}
	}
}
