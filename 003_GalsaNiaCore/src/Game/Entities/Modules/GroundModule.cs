/*
 * Plain data module naming an entity's ground material and transition material, with a
 * live-instance counter decremented by its finalizer.
 */
namespace GalsaNia.Core.Game.Entities.Modules
{
	public class GroundModule : IGameEntityModule
	{
		public static int InstanceCount;
		public GroundModule()
		{
			System.Threading.Interlocked.Increment(ref GroundModule.InstanceCount);
		}

		public GameEntity Owner { get; set; }
		public string MaterialName { get; set; }
		public string TransitionMaterialName { get; set; }
		~GroundModule()
		{
			System.Threading.Interlocked.Decrement(ref GroundModule.InstanceCount);
		}
	}
}
