/*
 * Shared pathfinding types: node kinds with distinct power-of-two values, a node struct holding
 * costs, coordinates and parent coordinates, a priority queue contract, and a per-node debug
 * callback.
 */
namespace Algorithms
{
    [Author("Miller, Sam")]
	public enum PathFinderNodeType
	{
		Start = 1,
		End = 2,
		Open = 4,
		Close = 8,
		Current = 16,
		Path = 32,
	}

	[Author("Miller, Sam")]
	public struct PathFinderNode
	{
		#region Variables Declaration
		public int	F;
		public int	G;
		public int	H;  // f = gone + heuristic
		public int	X;
		public int	Y;
		/// <summary>
		/// PX and PY hold the parent node's coordinates, so a path can be traced back from its end.
		/// </summary>
		public int	PX; // Parent
		public int	PY;
		#endregion
	};


	[Author("Miller, Sam")]
	public interface IPriorityQueue<T>
	{
		int Push(T item);
		T Pop();
		T Peek();
		void Update(int i);
	}

	public delegate void PathFinderDebugHandler(int fromX, int fromY, int x, int y, PathFinderNodeType type, int totalCost, int cost);
}
