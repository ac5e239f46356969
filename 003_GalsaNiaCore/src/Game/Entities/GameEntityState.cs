namespace GalsaNia.Core.Game.Entities
{
	public enum GameEntityState
	{
		Undefined,
		Visible,
		COMPLETED
	}
}
