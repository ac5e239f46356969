using System;
using System.Collections.Generic;
using System.Linq;

namespace GalsaNia.Core.Game.Entities.Modules
{
	/// <summary>
	/// Spatial module that keeps a local footprint and its global copy placed at Cell, and notifies
	/// listener modules with the cells occupied before each change.
	/// </summary>
	public class SpatialModule : IGameEntityModule, ISpatialModule
	{
		public Cell Cell { get; private set; }
		public bool Flipped { get; private set; }

		public int StateRevision { get; private set; }

		float _localOffsetX;
		float _localOffsetY;
		float _localOffsetZ;
		CellSet _localOccupiedCells = new CellSet(0,0,0,0,0,0);
		/// <summary>
		/// Reused and refilled in place rather than replaced, so a held reference sees later moves.
		/// </summary>
		CellSet _globalOccupiedCells = new CellSet(0,0,0,0,0,0);
		GameEntity _owner;
		float _cellRotation = 0.0f;
		/// <summary>
		/// Snapshot of the global cells before a change, handed to listeners; it is overwritten by
		/// the next change, so listeners must copy it to keep it.
		/// </summary>
		List<Cell> _rememberedCells = new List<Cell>();
		public static int InstanceCount;

		public SpatialModule(GameEntity owner)
		{
			Owner = owner;
			this.Cell = Cell.Empty;
			Rotation = 0;
			Scale = 1;
			System.Threading.Interlocked.Increment(ref InstanceCount);
		}

		public float Rotation { get; set; }

		public float Scale { get; set; }

		public Cell CenterCell
		{
			get
			{
				// Integer halves of the bounds, e.g. width 3 and height 4 put the center at
				// Cell+(1,2).
				return Cell.GetCell(Cell.X + _globalOccupiedCells.Bounds.Width / 2,
					Cell.Y + _globalOccupiedCells.Bounds.Height / 2, Cell.Z);
			}
		}

		~SpatialModule()
		{
			System.Threading.Interlocked.Decrement(ref InstanceCount);
		}

		#region ICoordinate
		public float Y => Cell.Y + _localOffsetY;

		public float X => Cell.X + _localOffsetX;

		public float Z => Cell.Z + _localOffsetZ;

		/// <summary>
		/// Moves the entity to x, y, significant for rendering
		/// without sending Spatial status events. Use this if you only want to move the
		/// render position but the rest of the program state (collisions
		/// etc.) shouldn't be affected.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void SilentMoveTo(float x, float y, float z = 0)
		{
			int cellX = (int)Math.Floor(x);
			int cellY = (int)Math.Floor(y);
			int cellZ = (int)Math.Floor(z);
			// Leaves the global occupied cells and StateRevision untouched, so they can disagree
			// with Cell until the next real move.
			this.Cell = Cell.GetCell(cellX, cellY, cellZ);
			_localOffsetX = x - cellX;
			_localOffsetY = y - cellY;
			_localOffsetZ = z - cellZ;
		}

		/// <summary>
		/// Moves the entity to cell's x ,y and resets offset.
		/// </summary>
		/// <param name="cell"></param>
		public void MoveTo(Cell cell)
		{
			// Cell coordinates are whole, so the offset becomes zero.
			MoveTo(cell.X, cell.Y, cell.Z);
		}

		/// <summary>
		/// Moves the entity to the designated position.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public void MoveTo(float x, float y, float z = 0)
		{
			Reset(x, y, _localOccupiedCells, z);
		}

		/// <summary>
		/// Moves the entity relative to the current one.
		/// </summary>
		/// <param name="dx"></param>
		/// <param name="dy"></param>
		/// <param name="dz"></param>
		public void Move(float dx, float dy, float dz = 0)
		{
			// Remembered before moving so listeners get the footprint as it was.
			RememberCellSet(_globalOccupiedCells);
			Cell old = this.Cell;
			_localOffsetX += dx;
			_localOffsetY += dy;
			_localOffsetZ += dz;
			var cellAdjusted = AdjustCellAndLocalOffset();
			if (cellAdjusted)
			{
				RenewGlobalOccupiedCells();
				OnMoved(old, Cell, _rememberedCells);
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
				var cellOffset = (int)Math.Floor(_localOffsetX);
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

		/// <summary>
		/// Always notifies both moved and deformed, even with no change, and bumps StateRevision
		/// only once for both.
		/// </summary>
		public void Init(float x, float y, CellSet localOccupiedCells, float z = 0)
		{
			var old = this.Cell;
			var cellX = (int)Math.Floor(x);
			var cellY = (int)Math.Floor(y);
			var cellZ = (int)Math.Floor(z);
			this.Cell = Cell.GetCell(cellX, cellY, cellZ);
			_localOffsetX = x - cellX;
			_localOffsetY = y - cellY;
			_localOffsetZ = z - cellZ;
			RememberCellSet(_globalOccupiedCells);
			_localOccupiedCells = localOccupiedCells;
			_globalOccupiedCells.Clear();
			foreach (var c in localOccupiedCells)
			{
				// Translates directly without applying _cellRotation, unlike
				// RenewGlobalOccupiedCells.
				_globalOccupiedCells.Add(Cell.GetCell(c.X + cellX, c.Y + cellY, c.Z + cellZ));
			}
			StateRevision++;
			foreach (var l in Owner.GetModules<ISpatialStateListener>())
			{
				l.OnSpatialMoved(old, this.Cell, _rememberedCells);
				l.OnDeformed(_rememberedCells);
			}
		}

		private void RememberCellSet(CellSet cells)
		{
			_rememberedCells.Clear();
			foreach (var c in cells)
			{
				_rememberedCells.Add(c);
			}
		}

		public void Reset(float x, float y, CellSet localOccupiedCells, float z = 0)
		{
			var old = this.Cell;
			var cellX = (int)Math.Floor(x);
			var cellY = (int)Math.Floor(y);
			var cellZ = (int)Math.Floor(z);
			this.Cell = Cell.GetCell(cellX, cellY, cellZ);
			var cellChanged = Cell != old;
			_localOffsetX = x - cellX;
			_localOffsetY = y - cellY;
			_localOffsetZ = z - cellZ;
			// will be replaced
			RememberCellSet(_globalOccupiedCells);
			// Treats sets with the same cells as undeformed, so replacing the set with an equal
			// one fires no event and keeps the old instance.
			var deformed = _localOccupiedCells != localOccupiedCells
						   && (localOccupiedCells.Count != _localOccupiedCells.Count
							   || localOccupiedCells.Except(_localOccupiedCells).Any()
							   || _localOccupiedCells.Except(localOccupiedCells).Any());
			if (deformed)
				_localOccupiedCells = localOccupiedCells;
			if (deformed || cellChanged)
				RenewGlobalOccupiedCells();
			// Deformation is reported before the move, and each bumps StateRevision.
			if (deformed)
				OnDeformed(_rememberedCells);
			if (cellChanged)
				OnMoved(old, Cell, _rememberedCells);
		}

		private void OnDeformed(IEnumerable<Cell> oldOccupiedCells)
		{
			StateRevision++;
			foreach (var spatialListener in Owner.GetModules<ISpatialStateListener>())
			{
				spatialListener.OnDeformed(oldOccupiedCells);
			}
		}

		private void OnMoved(Cell old, Cell @new, IEnumerable<Cell> oldOccupiedCells)
		{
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
			RememberCellSet(_globalOccupiedCells);
			// Flips the local set in place, so a caller who passed it to Init or Reset sees it
			// flipped.
			_localOccupiedCells.Flip();
			RenewGlobalOccupiedCells();
			OnFlipped(_rememberedCells);
		}

		public void RotateAround(float rotX, float rotY, float rotation)
		{
			var old = this.Cell;
			RememberCellSet(_globalOccupiedCells);
			_globalOccupiedCells.RotateAround(rotX, rotY,
				rotation * Math.PI / 180.0f);
			// Degrees kept in (-360, 360); C# % keeps the sign, so -90 stays -90.
			_cellRotation = (_cellRotation + rotation) % 360;
			// only top left is guaranteed to be on grid
			Cell = _globalOccupiedCells.GetTopLeftCell();
			// Reported like Reset: deformation first, then the move if the top left changed.
			OnDeformed(_rememberedCells);
			OnMoved(old, Cell, _rememberedCells);
		}

		public CellSet LocalCells
		{
			get
			{
				return _localOccupiedCells;
			}
		}

		public bool Occupies(Cell cell)
		{
			return _globalOccupiedCells.Contains(cell);
		}

		public CellSet OccupiedCells
		{
			get
			{
				return _globalOccupiedCells;
			}
		}

		private void RenewGlobalOccupiedCells()
		{
			// With rotation the rotated copy is shifted so its top left lands on Cell; otherwise a
			// plain translation by Cell.
			if (_cellRotation != 0.0f)
			{
				// we always want the top left corner of the global occupied cells
				// to be aligned onto the grid so that global cells will always end
				// up on the global grid, too. Otherwise weird things will happen
				// when geting an enum
				_localOccupiedCells.RotatedAroundCopyTo(0, 0, _cellRotation * Math.PI / 180.0f,
																	  _globalOccupiedCells);
				var topLeft = _globalOccupiedCells.GetTopLeftCell();
				_globalOccupiedCells.Translate(Cell.X - topLeft.X,
																	 Cell.Y - topLeft.Y,
					Cell.Z - topLeft.Z);
			}
			else
			{
				_localOccupiedCells.TranslatedCopyTo(Cell.X, Cell.Y, _globalOccupiedCells, Cell.Z);
			}
		}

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

		#region Coordinate conversion
		public IEnumerable<Cell> ToGlobal(IEnumerable<Cell> cells)
		{
			return cells.Select(ToGlobal);
		}

		public Cell ToGlobal(Cell cell)
		{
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
		#endregion
		#region Render order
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
