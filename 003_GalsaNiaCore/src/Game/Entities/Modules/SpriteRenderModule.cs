/*
 * Render module holding sprite name, layer, state and owner as plain settable values; GameEntity's
 * Renderer setter assigns Owner.
 */
using System.Collections.Generic;

namespace GalsaNia.Core.Game.Entities.Modules
{
	public class SpriteRenderModule : IRenderModule
	{
		List<string> _states;

		public SpriteRenderModule()
		{
			_states = new List<string>();
		}

		#region IRenderModule implementation
		public string SpriteName { get; set; }

		public string Layer { get; set; }

		public GameEntity Owner { get; set; }

		public string State { get; set; }

		#endregion
	}
}
