/*
 * Picks one animation config from the candidates, given a forward direction from the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using GalsaNia.Animations.Config;

namespace GalsaNia.Animations
{
	public interface IAutoAnimationFilter
	{
		AutoAnimationAnimConfig FilterAnimations(IEnumerable<AutoAnimationAnimConfig> animations, Vector3 forwardDir);

	}
}
