namespace GalsaNia.Core.Game.Entities.Modules
{
	/// <summary>
	/// Data-only module naming the ground material and its transition material.
	/// </summary>
	public class GroundModule : IGameEntityModule
	{
		public static int InstanceCount;
		public GroundModule()
		{
			GroundModule.InstanceCount++;
		}

		public GameEntity Owner { get; set; }
		public string MaterialName { get; set; }
		public string TransitionMaterialName { get; set; }
		~GroundModule()
		{
			GroundModule.InstanceCount--;
		}
	}
}
