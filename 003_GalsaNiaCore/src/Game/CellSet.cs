/*
 * Holds a set of integer grid cells with a lazily computed bounding box, and offers in-place and
 * copying transforms, neighbourhood queries, overlap tests and two binary formats. Every mutating
 * method sets _bounds to null, so the next Bounds read rescans the cells. Contains and the
 * set-to-set tests check those bounds before touching the hash set. Translate, Flip and
 * RotateAround move the cells through the static _copyHelper list, which every instance shares,
 * and empty it afterwards. The compact format stores the rectangles found by the greedy
 * decomposition in GetLargestRectangles rather than single cells.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GalsaNia.Core.Game {
	public class CellSet : IEnumerable<Cell> {
		/// <summary>
		/// Cached result of CalculateBounds; null means stale and is rebuilt on the next Bounds
		/// read.
		/// </summary>
		private Rectangle2D _bounds;
		private HashSet<Cell> _cells = new HashSet<Cell>();

		/// <summary>
		/// Width, height and depth default to 0 here, so the loops in Add run zero times and both
		/// new CellSet() and new CellSet(0, 0) start empty. Note the argument order: x, y, width,
		/// height, then z, depth.
		/// </summary>
		public CellSet(int x = 0, int y = 0, int width = 0, int height = 0, int z = 0, int depth = 0) {
			Add(x, y, width, height, z, depth);
		}

		public Rectangle2D Bounds {
			get {
				if (_bounds == null) CalculateBounds();
				return _bounds;
			}
		}

		/// <summary>
		/// Width and height count both end cells. For example, cells (2,3,0) and (4,3,0) give X 2,
		/// Y 3, width 3 and height 1. An empty set yields an all-zero rectangle.
		/// </summary>
		private void CalculateBounds() {
			if (_cells.Count == 0) {
				_bounds = new Rectangle2D(0, 0, 0, 0, 0, 0);
				return;
			}

			int minX = int.MaxValue;
			int maxX = int.MinValue;
			int minY = int.MaxValue;
			int maxY = int.MinValue;
			int minZ = int.MaxValue;
			int maxZ = int.MinValue;

			foreach (var cell in _cells) {
				if (cell.X < minX) minX = cell.X;
				if (cell.X > maxX) maxX = cell.X;
				if (cell.Y < minY) minY = cell.Y;
				if (cell.Y > maxY) maxY = cell.Y;
				if (cell.Z < minZ) minZ = cell.Z;
				if (cell.Z > maxZ) maxZ = cell.Z;
			}

			_bounds = new Rectangle2D(minX, minY, maxX - minX + 1, maxY - minY + 1, minZ, maxZ - minZ);
		}

		public Cell GetTopLeftCell() {
			if (_cells.Count == 0) {
				return Cell.GetCell(0, 0, 0);
			}

			// A cell replaces the candidate only when it is at or below it on all three axes. When
			// no cell is lowest on every axis, the result depends on enumeration order.
			var topLeft = Cell.GetCell(32766, 32766, 32766);
			foreach (var cell in _cells) {
				if (cell.X <= topLeft.X && cell.Y <= topLeft.Y && cell.Z <= topLeft.Z) {
					topLeft = cell;
				}
			}

			return topLeft;
		}

		public Cell GetBottomRightCell() {
			if (_cells.Count == 0) {
				return Cell.GetCell(0, 0, 0);
			}

			// The search starts from the first enumerated cell with Z forced to 0, and Z is not
			// compared afterwards.
			var first = _cells.ToList()[0];

			var bottomRight = Cell.GetCell(first.X, first.Y, 0);
			foreach (var cell in _cells) {
				if (cell.X >= bottomRight.X && cell.Y >= bottomRight.Y) {
					bottomRight = cell;
				}
			}

			return bottomRight;
		}

		public int Count => _cells.Count;


		public void Clear() {
			_cells.Clear();
			// Resetting the cache matters because Bounds would otherwise keep reporting the old
			// extent.
			_bounds = null;
		}

		public CellSet Clone() {
			// The cached bounds travel with the copy, so a fresh clone needs no rescan.
			return new CellSet {
				_cells = new HashSet<Cell>(_cells),
				_bounds = _bounds
			};
		}

		public void Add(Cell cell) => Add(cell.X, cell.Y, 1, 1, cell.Z, 1);

		/// <summary>
		/// Adds every cell in the half-open box starting at (x, y, z). For example, Add(1, 2, 2)
		/// adds (1,2,0) and (2,2,0). A size of zero or less adds nothing, and duplicates are
		/// absorbed by the hash set.
		/// </summary>
		public void Add(int x, int y, int width = 1, int height = 1, int z = 0, int depth = 1) {
			for (int xx = x; xx < x + width; xx++) {
				for (int yy = y; yy < y + height; yy++) {
					for (int zz = z; zz < z + depth; zz++) {
						var cell = Cell.GetCell(xx, yy, zz);
						_cells.Add(cell);
					}
				}
			}

			_bounds = null;
		}

		public void Remove(Cell cell) => Remove(cell.X, cell.Y, 1, 1, cell.Z, 1);

		public void Remove(int x, int y, int width = 1, int height = 1, int z = 0, int depth = 1) {
			for (int xx = x; xx < x + width; xx++) {
				for (int yy = y; yy < y + height; yy++) {
					for (int zz = z; zz < z + depth; zz++) {
						var cell = Cell.GetCell(xx, yy, zz);
						// Cells of the range that are not present are skipped.
						if (_cells.Contains(cell))
							_cells.Remove(cell);
					}
				}
			}

			_bounds = null;
		}

		/// <summary>
		/// Scratch list shared by every CellSet; the transform methods fill it and always clear it
		/// before returning.
		/// </summary>
		private static List<Cell> _copyHelper = new List<Cell>();

		public void Translate(int tx, int ty, int tz = 0) {
			// The cells are copied out first because a HashSet cannot be modified while it is
			// enumerated. Clearing before re-adding also stops translated cells from colliding
			// with cells that have not moved yet.
			foreach (var each in _cells) {
				_copyHelper.Add(each);
			}

			_cells.Clear();

			foreach (var each in _copyHelper) {
				_cells.Add(each.Translated(tx, ty, tz));
			}

			_copyHelper.Clear();
			_bounds = null;
		}

		/// <summary>
		/// Works on a clone, so this set is left unchanged.
		/// </summary>
		public CellSet Translated(int tx, int ty, int tz = 0) {
			var ret = Clone();
			ret.Translate(tx, ty, tz);
			return ret;
		}

		public void TranslatedCopyTo(int tx, int ty, CellSet target, int tz = 0) {
			// The target is cleared first, so its previous contents are lost.
			target.Clear();
			foreach (var each in _cells)
				target.Add(each.Translated(tx, ty, tz));
		}

		/// <summary>
		/// Rebuilds the set from each cell's Flipped() image. If two cells map to the same image,
		/// the hash set keeps only one and Count drops.
		/// </summary>
		public void Flip() {
			foreach (var each in _cells) {
				_copyHelper.Add(each);
			}

			_cells.Clear();

			foreach (var each in _copyHelper) {
				_cells.Add(each.Flipped());
			}

			_copyHelper.Clear();
			_bounds = null;
		}

		public CellSet Flipped() {
			var ret = Clone();
			ret.Flip();
			return ret;
		}

		public void FlippedCopyTo(CellSet target) {
			target.Clear();
			foreach (var each in _cells)
				target.Add(each.Flipped());
		}

		/// <summary>
		/// Like Flip, cells whose rotated images coincide collapse into one.
		/// </summary>
		public void RotateAround(float centerX, float centerY, double rad) {
			foreach (var each in _cells) {
				_copyHelper.Add(each);
			}

			_cells.Clear();

			foreach (var each in _copyHelper) {
				_cells.Add(each.RotatedAround(centerX, centerY, rad));
			}

			_copyHelper.Clear();
			_bounds = null;
		}

		public CellSet RotatedAround(float centerX, float centerY, double rad) {
			var ret = Clone();
			ret.RotateAround(centerX, centerY, rad);
			return ret;
		}

		public void RotatedAroundCopyTo(float centerX, float centerY, double rad, CellSet target) {
			target.Clear();
			foreach (var each in _cells)
				target.Add(each.RotatedAround(centerX, centerY, rad));
		}



		/// <summary>
		/// The bounds test rejects far cells cheaply, but the first call after any mutation rescans
		/// every cell to rebuild the bounds.
		/// </summary>
		public bool Contains(Cell vec) => Bounds.Contains(vec) && _cells.Contains(vec);

		/// <summary>
		/// Averages the cell centres, offset by 0.5 from the integer corner. For example, cells
		/// (0,0) and (2,0) give x = (0.5 + 2.5) / 2 = 1.5 and y = 0.5. With Count 0 both outputs
		/// are 0f/0, which is NaN.
		/// </summary>
		public void CalcBarycenter(out float x, out float y) {
			x = 0;
			y = 0;
			foreach (var cell in _cells) {
				x += cell.X + 0.5f;
				y += cell.Y + 0.5f;
			}

			x /= Count;
			y /= Count;
		}

		/// <summary>
		/// Only the four diagonal neighbours (dx and dy both ±1) are visited, all at z 0. Each one
		/// outside this set is collected once.
		/// </summary>
		public CellSet GetBorderCells() {
			var ret = new CellSet(0, 0);
			foreach (var cell in _cells) {
				for (int dx = -1; dx <= 1; dx++) {
					if (dx == 0) continue;
					for (int dy = -1; dy <= 1; dy++) {
						if (dy == 0) continue;
						var adjacent = Cell.GetCell(cell.X - dx, cell.Y + dy, 0);
						if (!ret.Contains(adjacent) && !Contains(adjacent)) {
							ret.Add(adjacent);
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Collects the six face neighbours on X, Y and Z that are not members, each once.
		/// </summary>
		public CellSet GetBorderingCells() {
			var ret = new CellSet(0, 0);
			foreach (var cell in _cells) {
				var adjacent = Cell.GetCell(cell.X - 1, cell.Y, cell.Z);
				if (!ret.Contains(adjacent) && !Contains(adjacent)) {
					ret.Add(adjacent);
				}

				adjacent = Cell.GetCell(cell.X + 1, cell.Y, cell.Z);
				if (!ret.Contains(adjacent) && !Contains(adjacent)) {
					ret.Add(adjacent);
				}

				adjacent = Cell.GetCell(cell.X, cell.Y + 1, cell.Z);
				if (!ret.Contains(adjacent) && !Contains(adjacent)) {
					ret.Add(adjacent);
				}

				adjacent = Cell.GetCell(cell.X, cell.Y - 1, cell.Z);
				if (!ret.Contains(adjacent) && !Contains(adjacent)) {
					ret.Add(adjacent);
				}

				adjacent = Cell.GetCell(cell.X, cell.Y, cell.Z - 1);
				if (!ret.Contains(adjacent) && !Contains(adjacent)) {
					ret.Add(adjacent);
				}

				adjacent = Cell.GetCell(cell.X, cell.Y, cell.Z + 1);
				if (!ret.Contains(adjacent) && !Contains(adjacent)) {
					ret.Add(adjacent);
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns member cells that have at least one of their eight planar neighbours, taken at z
		/// 0, outside this set.
		/// </summary>
		public CellSet GetInnerRimCells() {
			var ret = new CellSet(0, 0);
			int[] dxs = {
				-1, 0, 1,
				-1, 1,
				-1, 0, 1
			};

			int[] dys = {
				-1, -1, -1,
				0, 0,
				1, 1, 1
			};

			foreach (var cell in _cells) {
				for (int i = 0; i < dxs.Length; i++) {
					var neighbor = Cell.GetCell(cell.X + dxs[i], cell.Y + dys[i], 0);
					if (!ret.Contains(cell) && !Contains(neighbor)) {
						ret.Add(cell);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns a unit step pointing away from the first member neighbour found, checked in the
		/// order X-1, X+1, Y+1, Y-1. For example, a member at X-1 gives (1,0,0). Returns null when
		/// no neighbour is a member.
		/// </summary>
		public Cell GetNextCellInBorderDirection(Cell borderCell) {
			Cell dir = null;
			var left = Cell.GetCell(borderCell.X - 1, borderCell.Y, 0);
			var right = Cell.GetCell(borderCell.X + 1, borderCell.Y, 0);
			var up = Cell.GetCell(borderCell.X, borderCell.Y + 1, 0);
			var down = Cell.GetCell(borderCell.X, borderCell.Y - 1, 0);
			if (_cells.Contains(left)) {
				dir = Cell.GetCell(1, 0, 0);
			} else if (_cells.Contains(right)) {
				dir = Cell.GetCell(-1, 0, 0);
			} else if (_cells.Contains(up)) {
				dir = Cell.GetCell(0, -1, 0);
			} else if (_cells.Contains(down)) {
				dir = Cell.GetCell(0, 1, 0);
			}

			return dir;
		}

		/// <summary>
		/// An exact match returns at once. Otherwise the smallest Distance wins, ties keep the
		/// earlier enumerated cell, and an empty set gives null.
		/// </summary>
		public Cell GetClosest(Cell vec) {
			Cell closest = null;
			foreach (var cell in _cells) {
				if (cell == vec) {
					return cell;
				}

				if (closest == null) closest = cell;
				else if (closest.Distance(vec) > cell.Distance(vec)) closest = cell;
			}

			return closest;
		}

		public Cell GetClosest(float x, float y, float z = 0) {
			Cell closest = null;
			foreach (var cell in _cells) {
				if (cell.X == x && cell.Y == y && cell.Z == z) {
					return cell;
				}

				if (closest == null) closest = cell;
				else if (closest.Distance(x, y, z) > cell.Distance(x, y, z)) closest = cell;
			}

			return closest;
		}


		public void Merge(CellSet other) {
			// Cells already present are filtered out. The bounds are reset once, after all cells
			// are added.
			foreach (var cell in other._cells.Where(each => !Contains(each))) _cells.Add(cell);
			_bounds = null;
		}

		/// <summary>
		/// The cheap bounds overlap test runs before scanning the other set's cells.
		/// </summary>
		public bool Intersects(CellSet other) => Bounds.Intersects(other.Bounds) && other.Any(Contains);

		public bool Contains(CellSet other) => Bounds.Contains(other.Bounds) && other.All(Contains);

		/// <summary>
		/// True when some cell of the other set lies inside this set or shares a face with one of
		/// its cells.
		/// </summary>
		public bool HasContactOrIntersects(CellSet other) {
			if (!Bounds.HasContactOrIntersects(other.Bounds)) return false;
			return other.Any(HasContactOrContains);
		}

		public bool HasContactOrContains(Cell cell) =>
		 Contains(cell) ||
		 (Bounds.HasContactOrContains(cell) && (Contains(Cell.GetCell(cell.X + 1, cell.Y, cell.Z)) ||
																						Contains(Cell.GetCell(cell.X - 1, cell.Y, cell.Z)) ||
																						Contains(Cell.GetCell(cell.X, cell.Y + 1, cell.Z)) ||
																						Contains(Cell.GetCell(cell.X, cell.Y - 1, cell.Z)) ||
																						Contains(Cell.GetCell(cell.X, cell.Y, cell.Z + 1)) ||
																						Contains(Cell.GetCell(cell.X, cell.Y, cell.Z - 1))));

		/// <summary>
		/// Serializes the <see cref="CellSet"/> using one <see cref="short"/> per coordinate (6 byte per
		/// cell) -> UNCOMPRESSED FORMAT!
		/// </summary>
		/// <param name="target">The <see cref="BinaryWriter"/> to write to.</param>
		[Obsolete("Use SerializeCompact except for compatibility")]
		public void Serialize(BinaryWriter target) {
			// Layout: a uint count, then X, Y and Z narrowed to 16-bit shorts for each cell.
			target.Write((uint)_cells.Count);
			foreach (var cell in _cells) {
				target.Write((short)cell.X);
				target.Write((short)cell.Y);
				target.Write((short)cell.Z);
			}
		}

		/// <summary>
		/// Deserialize a <see cref="CellSet"/> from a <see cref="BinaryReader"/>. Format must be
		/// UNCOMPRESSED.
		/// </summary>
		/// <param name="source">The source with the serialized data.</param>
		/// <seealso cref="Serialize"/>
		[Obsolete("Use DeserializeCompact except for compatibility")]
		public void Deserialize(BinaryReader source) {
			// Cells go straight into _cells without resetting the cache, which is fine because
			// Clear already nulled it. C# evaluates arguments left to right, so the three shorts
			// are read as X, Y, Z.
			Clear();
			var count = source.ReadUInt32();
			for (int i = 0; i < count; i++) {
				_cells.Add(Cell.GetCell(source.ReadInt16(), source.ReadInt16(), source.ReadInt16()));
			}
		}

		/// <summary>
		/// Serializes the <see cref="CellSet"/> using <see cref="Rectangle2D"/>s to compress the data.
		/// 6 Bytes per <see cref="Rectangle2D"/> instead of 6 Bytes per <see cref="Cell"/>.
		/// </summary>
		/// <remarks>
		/// The cells will be compressed into distinct <see cref="Rectangle2D"/>s. The serialized data
		/// will follow this pattern:
		/// <code>[Count of Rectangles](byte)</code>
		/// <code>[[X of Rectangle][Y of Rectangle][Z of Rectangle][Width of Rectangle][Height of Rectangle][Depth of Rectangle]]</code>
		/// Coordinates are signed bytes, sizes are unsigned bytes.
		/// </remarks>
		/// <param name="target">The <see cref="BinaryWriter"/> to write to.</param>
		public void SerializeCompact(BinaryWriter target) {

			// The format holds at most 255 rectangles, coordinates of -128 to 127 and sizes up to
			// 255; the casts narrow anything larger.
			var rects = GetLargestRectangles().ToArray();
			target.Write((byte)rects.Count());
			foreach (var rect in rects) {
				target.Write((sbyte)rect.X);
				target.Write((sbyte)rect.Y);
				target.Write((sbyte)rect.Z);
				target.Write((byte)rect.Width);
				target.Write((byte)rect.Height);
				target.Write((byte)rect.Depth);
			}

		}

		/// <summary>
		/// Deserializes a <see cref="CellSet"/> from a <see cref="BinaryReader"/>. The format must be
		/// COMPACT.
		/// </summary>
		/// <param name="source">The source with the serialized data.</param>
		/// <seealso cref="SerializeCompact"/>
		public void DeserializeCompact(BinaryReader source) {
			Clear();
			var count = source.ReadByte();
			for (byte rect = 0; rect < count; rect++) {
				var x = source.ReadSByte();
				var y = source.ReadSByte();
				var z = source.ReadSByte();

				var width = source.ReadByte();
				var height = source.ReadByte();
				var depth = source.ReadByte();

				// Expands each rectangle back into cells. For example, X 1, Y 2, Z 0 with sizes 2,
				// 1, 1 gives (1,2,0) and (2,2,0).
				for (int dx = 0; dx < width; dx++) {
					for (int dy = 0; dy < height; dy++) {
						for (int dz = 0; dz < depth; dz++) {
							var cell = Cell.GetCell(x + dx, y + dy, z + dz);
							if (!Contains(cell)) Add(cell);
						}
					}
				}
			}
		}

		/// <summary>
		/// The array is sized and offset by the X/Y bounds, and every occupied cell gets the same
		/// value. Z is ignored, so cells differing only in Z share one slot.
		/// </summary>
		public Array2D<T> ToArray<T>(T data) {
			var bounds = Bounds;
			var ret = new Array2D<T>(bounds.Width, bounds.Height, bounds.X, bounds.Y);
			foreach (var cell in _cells)
				ret.set(cell.X, cell.Y, data);

			return ret;
		}

		/// <summary>
		/// This enumerates the live hash set, so mutating the CellSet during enumeration makes the
		/// enumerator throw.
		/// </summary>
		public IEnumerator<Cell> GetEnumerator() {
			return _cells.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public IEnumerable<Rectangle2D> GetLargestRectangles() => GetLargestRectangles(_cells);

		/// <summary>
		/// Works on a copy, so _cells is untouched. Each pass grows a rectangle from the first
		/// remaining cell, removes its cells and yields its bounding box, so the yielded rectangles
		/// never overlap. Results are produced lazily as the caller enumerates.
		/// </summary>
		private IEnumerable<Rectangle2D> GetLargestRectangles(HashSet<Cell> cells) {
			var set = new HashSet<Cell>(cells);
			while (set.Any()) {
				HashSet<Cell> curRect = GetNextRectangle(set.First(), set);

				foreach (var cell in curRect) set.Remove(cell);

				int minX = int.MaxValue, maxX = int.MinValue, minY = int.MaxValue, maxY = int.MinValue, minZ = int.MaxValue, maxZ = int.MinValue;
				foreach (var cell in curRect) {
					minX = Math.Min(minX, cell.X);
					maxX = Math.Max(maxX, cell.X);
					minY = Math.Min(minY, cell.Y);
					maxY = Math.Max(maxY, cell.Y);
					minZ = Math.Min(minZ, cell.Z);
					maxZ = Math.Max(maxZ, cell.Z);
				}

				var rect = new Rectangle2D(minX, minY, maxX - minX + 1, maxY - minY + 1, minZ, maxZ - minZ + 1);

				yield return rect;
			}
		}

		private HashSet<Cell> GetNextRectangle(Cell startCell, HashSet<Cell> cells) {
			var rect = new HashSet<Cell>() { startCell };

			// Keeps growing until no direction accepts a full new row or column.
			while (TryEnlargeRectangle(cells, rect)) { }

			return rect;
		}

		/// <summary>
		/// Directions are tried in the order -X, +X, -Y, +Y. Z is never grown, so every rectangle
		/// is one cell deep.
		/// </summary>
		private bool TryEnlargeRectangle(HashSet<Cell> cells, HashSet<Cell> result) {
			if (TryEnlargeRectangleTo(cells, result, -1, 0)) return true;
			if (TryEnlargeRectangleTo(cells, result, 1, 0)) return true;
			if (TryEnlargeRectangleTo(cells, result, 0, -1)) return true;
			return TryEnlargeRectangleTo(cells, result, 0, 1);
		}

		private bool TryEnlargeRectangleTo(HashSet<Cell> cells, HashSet<Cell> result, int dx, int dy, int dz = 0) {
			// A unit step on one axis passes. For example, (1,0,0) gives false ^ true ^ true =
			// false. An all-zero step gives true ^ true ^ true and throws.
			if (Math.Abs(dx) != 1 ^ Math.Abs(dy) != 1 ^ Math.Abs(dz) != 1) throw new ArgumentException();
			if (!result.Any()) throw new ArgumentException();

			var outer = new HashSet<Cell>();
			// Collects the leading face: the cells whose neighbour in the step direction is not
			// yet in the rectangle.
			foreach (var cell in result)
				if (!result.Contains(Cell.GetCell(cell.X + dx, cell.Y + dy, cell.Z + dz))) outer.Add(cell);

			// The rectangle grows only when every cell of the new face is still unclaimed, which
			// keeps its shape rectangular. For example, {(0,0)} grows to {(0,0),(1,0)} along +X if
			// (1,0) remains.
			if (outer.All(each => cells.Contains(Cell.GetCell(each.X + dx, each.Y + dy, each.Z + dz)))) {
				foreach (var cell in outer) {
					var newCell = Cell.GetCell(cell.X + dx, cell.Y + dy, cell.Z + dz);
					result.Add(newCell);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Duplicate cells in the input are absorbed by the hash set.
		/// </summary>
		public static CellSet FromCells(IEnumerable<Cell> cells)  {
			var ret = new CellSet();
			foreach (var cell in cells) ret.Add(cell);
			return ret;
		}
	}
}
