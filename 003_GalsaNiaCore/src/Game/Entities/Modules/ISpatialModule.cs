/*
 * An entity's grid anchor, footprint cells, rotation and scale; MoveTo moves the anchor cell.
 */
namespace GalsaNia.Core.Game.Entities.Modules
{
	public interface ISpatialModule
	{
		Cell Cell { get; }
		Cell CenterCell { get; }
		CellSet OccupiedCells { get; }
		CellSet LocalCells { get; }
		int StateRevision { get; }
		float Rotation { get; set; }
		float Scale { get; set; }
		void MoveTo(Cell cell);
	}
}
