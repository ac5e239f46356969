using System;

namespace GalsaNia.Core.Game
{
	/// <summary>
	/// Immutable grid coordinate with value equality; Empty is the cell a new spatial module
	/// starts on and equals no cell that GetCell returns.
	/// </summary>
	public class Cell
	{
		public static readonly Cell Empty = new Cell(0, 0, 0, true);

		readonly bool _empty;

		Cell(int x, int y, int z, bool empty = false)
		{
			X = x;
			Y = y;
			Z = z;
			_empty = empty;
		}

		public int X { get; }
		public int Y { get; }
		public int Z { get; }

		public static Cell GetCell(int x, int y, int z = 0)
		{
			return new Cell(x, y, z);
		}

		public Cell Translated(int dx, int dy, int dz = 0)
		{
			return new Cell(X + dx, Y + dy, Z + dz);
		}

		/// <summary>
		/// Mirrors on the diagonal (X and Y swap), so a footprint anchored at 0, 0 stays in the
		/// positive quadrant.
		/// </summary>
		public Cell Flipped()
		{
			return new Cell(Y, X, Z);
		}

		/// <summary>
		/// Rotates the cell centre around (centerX, centerY) and returns the cell that holds it.
		/// </summary>
		public Cell RotatedAround(float centerX, float centerY, double rad)
		{
			double dx = X + 0.5 - centerX, dy = Y + 0.5 - centerY;
			double cos = Math.Cos(rad), sin = Math.Sin(rad);
			double rx = centerX + dx * cos - dy * sin, ry = centerY + dx * sin + dy * cos;
			return new Cell((int)Math.Floor(Math.Round(rx, 4)), (int)Math.Floor(Math.Round(ry, 4)), Z);
		}

		public float Distance(Cell other)
		{
			return Distance(other.X, other.Y, other.Z);
		}

		public float Distance(float x, float y, float z = 0)
		{
			float dx = X - x, dy = Y - y, dz = Z - z;
			return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public override bool Equals(object obj)
		{
			var other = obj as Cell;
			return !ReferenceEquals(other, null) && other.X == X && other.Y == Y && other.Z == Z && other._empty == _empty;
		}

		public override int GetHashCode()
		{
			return (X * 397 ^ Y) * 397 ^ Z;
		}

		public static bool operator ==(Cell a, Cell b)
		{
			return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
		}

		public static bool operator !=(Cell a, Cell b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return "(" + X + ", " + Y + ", " + Z + ")";
		}
	}
}
