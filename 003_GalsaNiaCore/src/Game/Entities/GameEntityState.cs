namespace GalsaNia.Core.Game.Entities
{
	public enum GameEntityState
	{
		Undefined,
		Visible,
		/// <summary>A placed, finished entity: the same state as Visible, under the name the start-position rule reads.</summary>
		COMPLETED = Visible
	}
}
