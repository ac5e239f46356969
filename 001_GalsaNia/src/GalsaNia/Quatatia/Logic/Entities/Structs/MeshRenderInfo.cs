/*
 * Plain public-field record of render, visual and next states, animation, effect, worker activity
 * and an interruptable flag.
 */
namespace GalsaNia.Quatatia.Logic.Entities.Structs
{
	public class MeshRenderInfo
	{
		public string RenderState;

		public string VisualState;

		public string Animation;

		public string NextState;

		public string Effect;

		public string WorkerActivity;

		public bool Interruptable;
	}
}
