using System.Collections.Generic;

namespace GalsaNia.Core.Game.Entities.Modules
{
	/// <summary>
	/// oldOccupiedCells is a reused buffer, valid only during the call.
	/// </summary>
	public interface ISpatialStateListener
	{
		void OnSpatialMoved(Cell old, Cell @new, IEnumerable<Cell> oldOccupiedCells);
		void OnSpatialFlipped(IEnumerable<Cell> oldOccupiedCells);
		void OnDeformed(IEnumerable<Cell> oldOccupiedCells);
	}
}
