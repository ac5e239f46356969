namespace GalsaNia.Core.Game.Entities.Modules
{
	public interface IRenderModule
	{
		GameEntity Owner { get; set; }
		/// <summary>
		/// The entity manager sets it when the entity is added; it keys the layer index.
		/// </summary>
		string Layer { get; set; }
		string State { get; set; }
	}
}
