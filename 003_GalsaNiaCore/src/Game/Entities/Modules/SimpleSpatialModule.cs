/*
 * Tracks an entity's position as an integer anchor cell plus a per-axis fractional offset kept in
 * [0,1), with its shape held as a local cell set. Cell changes from MoveTo, Move, Init and Reset
 * end in OnMoved, which bumps StateRevision and notifies each ISpatialStateListener module on the
 * owner. Caches such as BorderModule's compare against that revision. Owner must be set before any
 * of these calls, because notification reads its module list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalsaNia.Core.Game.Entities.Modules
{
	public class SimpleSpatialModule : IGameEntityModule, ISpatialModule
	{
		float _localOffsetX;
		float _localOffsetY;
		float _localOffsetZ;
		CellSet _localOccupiedCells = new CellSet (0,0,0,0,0,0);
		GameEntity _owner;
		public static int InstanceCount;

		public SimpleSpatialModule(GameEntity owner)
		{
			Owner = owner;
			// Starting at Cell.Empty means the first Init or Reset reports a move from it, unless
			// the target is that same cell.
			this.Cell = Cell.Empty;
			System.Threading.Interlocked.Increment(ref InstanceCount);

			Rotation = 0;
			Scale = 1;
		}

		#region ISpatialModule
		public Cell Cell { get; private set; }

		public bool Flipped { get; private set; }

		public int StateRevision { get; private set; }

		public float Rotation { get; set; }

		public float Scale { get; set; }

		/// <summary>
		/// The centre is just the anchor cell, and the shape's extent is ignored.
		/// </summary>
		public Cell CenterCell => Cell;

		~SimpleSpatialModule()
		{
			System.Threading.Interlocked.Decrement(ref InstanceCount);
		}
		#endregion

		#region ICoordinate
		/// <summary>
		/// The continuous coordinate is the anchor plus the offset, e.g. cell Y 3 with offset 0.25
		/// gives 3.25.
		/// </summary>
		public float Y => Cell.Y + _localOffsetY;

		public float X => Cell.X + _localOffsetX;

		public float Z => Cell.Z + _localOffsetZ;

		public void MoveTo(Cell cell)
		{
			// Moving to the current cell does nothing and keeps the old offsets, whereas the float
			// overload recomputes them.
			if (cell != Cell)
			{
				var old = Cell;
				this.Cell = cell;
				OnMoved(old, Cell, _localOccupiedCells);
			}
		}

		public void MoveTo(float x, float y, float z = 0)
		{
			Reset(x, y, _localOccupiedCells, z);
		}

		public void Move(float dx, float dy, float dz = 0)
		{
			Cell old = this.Cell;
			_localOffsetX += dx;
			_localOffsetY += dy;
			_localOffsetZ += dz;
			// Listeners hear only about moves that cross a cell boundary. Sub-cell moves change
			// X/Y/Z silently and leave StateRevision unchanged.
			var cellAdjusted = AdjustCellAndLocalOffset();
			if (cellAdjusted)
			{
				OnMoved(old, Cell, _localOccupiedCells);
			}
		}

		/// <summary>
		/// Adjust local offset, normalize it to [0, 1)
		/// </summary>
		/// <returns>Whether the cell needed an adjustment</returns>
		private bool AdjustCellAndLocalOffset()
		{
			bool cellAdjusted = false;
			if (_localOffsetX < 0 || _localOffsetX >= 1)
			{
				cellAdjusted = true;
				// Floor, not truncation, so negative offsets step back: -0.25 floors to -1, the
				// cell moves one left and the offset becomes 0.75. An offset of 2.5 moves two
				// cells right and leaves 0.5.
				var cellOffset = (int)Math.Floor(_localOffsetX);
				// Each axis reassigns Cell, so later axes build on the already shifted cell.
				Cell = Cell.GetCell(Cell.X + cellOffset, Cell.Y, Cell.Z);
				_localOffsetX -= cellOffset;
			}
			if (_localOffsetY < 0 || _localOffsetY >= 1)
			{
				cellAdjusted = true;
				var cellOffset = (int)Math.Floor(_localOffsetY);
				Cell = Cell.GetCell(Cell.X, Cell.Y + cellOffset, Cell.Z);
				_localOffsetY -= cellOffset;
			}
			if (_localOffsetZ < 0 || _localOffsetZ >= 1)
			{
				cellAdjusted = true;
				var cellOffset = (int)Math.Floor(_localOffsetZ);
				Cell = Cell.GetCell(Cell.X, Cell.Y, Cell.Z + cellOffset);
				_localOffsetZ -= cellOffset;
			}
			return cellAdjusted;
		}

		public void Init(float x, float y, CellSet localOccupiedCells, float z)
		{
			var old = this.Cell;
			// Floor splits the position, e.g. x = -1.5 gives cell -2 and offset 0.5.
			int cellX = (int)Math.Floor(x);
			int cellY = (int)Math.Floor(y);
			int cellZ = (int)Math.Floor(z);
			this.Cell = Cell.GetCell(cellX, cellY, cellZ);
			_localOffsetX = x - cellX;
			_localOffsetY = y - cellY;
			_localOffsetZ = z - cellZ;
			_localOccupiedCells = localOccupiedCells;
			// There is no change test here; OnMoved's equality check is what suppresses a
			// same-cell notification.
			OnMoved(old, Cell, _localOccupiedCells);
		}

		public void Reset(float x, float y, CellSet localOccupiedCells, float z = 0)
		{
			var old = this.Cell;
			int cellX = (int)Math.Floor(x);
			int cellY = (int)Math.Floor(y);
			int cellZ = (int)Math.Floor(z);
			this.Cell = Cell.GetCell(cellX, cellY, cellZ);
			var cellChanged = Cell != old;
			_localOffsetX = x - cellX;
			_localOffsetY = y - cellY;
			_localOffsetZ = z - cellZ;
			// The new shape is stored even when the cell is unchanged, but a shape-only change
			// notifies no one.
			_localOccupiedCells = localOccupiedCells;
			if (cellChanged)
				OnMoved(old, Cell, _localOccupiedCells);
		}

		private void OnDeformed(IEnumerable<Cell> oldOccupiedCells)
		{
			// The revision is bumped before listeners run, so any listener reading it sees the new
			// value.
			StateRevision++;
			// Listeners are found at call time, so modules added after construction are included.
			foreach (var spatialListener in Owner.GetModules<ISpatialStateListener>())
			{
				spatialListener.OnDeformed(oldOccupiedCells);
			}
		}

		private void OnMoved(Cell old, Cell @new, IEnumerable<Cell> oldOccupiedCells)
		{
			// This guard lets callers invoke it unconditionally.
			if (old == @new)
				return;
			StateRevision++;
			foreach (var spatialListener in Owner.GetModules<ISpatialStateListener>())
			{
				spatialListener.OnSpatialMoved(old, @new, oldOccupiedCells);
			}
		}

		private void OnFlipped(IEnumerable<Cell> oldOccupiedCells)
		{
			StateRevision++;
			foreach (var spatialListener in Owner.GetModules<ISpatialStateListener>())
			{
				spatialListener.OnSpatialFlipped(oldOccupiedCells);
			}
		}
		#endregion

		public void Flip()
		{
			Flipped = !Flipped;
			// Only the flag changes, and the unchanged local cells are reported as the prior
			// shape.
			OnFlipped(_localOccupiedCells);
		}

		public void RotateAround(float centerX, float centerY, float rotation)
		{
		}

		public CellSet LocalCells => _localOccupiedCells;

		public bool Occupies(Cell cell)
		{
			return _localOccupiedCells.Contains(cell);
		}

		public CellSet OccupiedCells => _localOccupiedCells;

		public GameEntity Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		/// <summary>
		/// The projection is lazy: the anchor is read during enumeration, so a move in between
		/// changes the result.
		/// </summary>
		public IEnumerable<Cell> ToGlobal(IEnumerable<Cell> cells)
		{
			return cells.Select(ToGlobal);
		}

		public Cell ToGlobal(Cell cell)
		{
			// This is a pure translation by the anchor cell; Flipped, Rotation and Scale are not
			// applied.
			return Cell.GetCell(Cell.X + cell.X, Cell.Y + cell.Y, Cell.Z + cell.Z);
		}

		public IEnumerable<Cell> ToLocal(IEnumerable<Cell> cells)
		{
			return cells.Select(ToLocal);
		}

		public Cell ToLocal(Cell cell)
		{
			return Cell.GetCell(cell.X - Cell.X, cell.Y - Cell.Y, cell.Z - Cell.Z);
		}
		#region Render order
		/// <summary>
		/// A positive result sorts this entity after the other. For own bounds X 0..2, Y 0..2
		/// against other X 1..3, Y 0..1, neither disjoint test fires, and 2²+2²=8 &lt; 3²+1²=10, so
		/// the result is -1. Equal far-corner distances return 0.
		/// </summary>
		public int CompareRenderOrder(ISpatialModule other)
		{
			var ownBounds = OccupiedCells.Bounds;
			var otherBounds = other.OccupiedCells.Bounds;

			// first, rule out whether one entity is completely to the west
			// or northwest of the other
			if ((ownBounds.X >= otherBounds.X2 && ownBounds.Y2 > otherBounds.Y)
				|| (ownBounds.Y >= otherBounds.Y2 && ownBounds.X2 > otherBounds.X))
				return 1;
			else if ((otherBounds.X >= ownBounds.X2 && otherBounds.Y2 > ownBounds.Y)
				|| (otherBounds.Y >= ownBounds.Y2 && otherBounds.X2 > ownBounds.X))
				return -1;

			// second, compare by their further away points (X2,Y2) values so that
			// non-ground entities (like a can) will be drawn upon the ground entity 
			// (like the floor)
			return (Math.Pow(ownBounds.X2, 2) + Math.Pow(ownBounds.Y2, 2))
				.CompareTo(Math.Pow(otherBounds.X2, 2) + Math.Pow(otherBounds.Y2, 2));
		}
		#endregion
	}
}
