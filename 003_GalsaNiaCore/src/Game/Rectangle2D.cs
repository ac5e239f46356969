namespace GalsaNia.Core.Game
{
	/// <summary>
	/// Cell rectangle covering [X, X2) × [Y, Y2). Containment, intersection and contact look at
	/// X and Y only, since CellSet stores a depth of 0 for a single layer.
	/// </summary>
	public class Rectangle2D
	{
		public Rectangle2D(int x, int y, int width, int height, int z, int depth)
		{
			X = x;
			Y = y;
			Width = width;
			Height = height;
			Z = z;
			Depth = depth;
		}

		public int X { get; set; }
		public int Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int Z { get; }
		public int Depth { get; }
		public int X2 => X + Width;
		public int Y2 => Y + Height;

		public bool Contains(Cell c)
		{
			return c.X >= X && c.X < X2 && c.Y >= Y && c.Y < Y2;
		}

		public bool Contains(Rectangle2D r)
		{
			return r.X >= X && r.X2 <= X2 && r.Y >= Y && r.Y2 <= Y2;
		}

		public bool Intersects(Rectangle2D r)
		{
			return r.X < X2 && X < r.X2 && r.Y < Y2 && Y < r.Y2;
		}

		public bool HasContactOrIntersects(Rectangle2D r)
		{
			return r.X <= X2 && X <= r.X2 && r.Y <= Y2 && Y <= r.Y2;
		}

		/// <summary>
		/// True when c lies inside or within one cell of the rectangle.
		/// </summary>
		public bool HasContactOrContains(Cell c)
		{
			return c.X >= X - 1 && c.X <= X2 && c.Y >= Y - 1 && c.Y <= Y2;
		}

		/// <summary>
		/// Returns a moved copy; this rectangle is shared by CellSet.Bounds and stays unchanged.
		/// </summary>
		public Rectangle2D Translated(int dx, int dy, int dz = 0)
		{
			return new Rectangle2D(X + dx, Y + dy, Width, Height, Z + dz, Depth);
		}
	}
}
