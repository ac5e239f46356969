namespace GalsaNia.Core.Game.Entities
{
	public interface IGameEntityManagerListener
	{
		/// <summary>
		/// The new manager is read from Owner.EntityManager.
		/// </summary>
		void OnNewEntityManager(IEntityManager oldEntityManager);
	}
}
