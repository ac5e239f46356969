namespace GalsaNia.Core.Game
{
	/// <summary>
	/// Grid of width × height values whose origin lies at (offsetX, offsetY) in world cells.
	/// </summary>
	public class Array2D<T>
	{
		readonly T[,] _values;
		readonly int _offsetX;
		readonly int _offsetY;

		public Array2D(int width, int height, int offsetX, int offsetY)
		{
			_values = new T[width, height];
			_offsetX = offsetX;
			_offsetY = offsetY;
		}

		public void set(int x, int y, T value)
		{
			_values[x - _offsetX, y - _offsetY] = value;
		}
	}
}
