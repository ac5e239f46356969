/*
 * Sets the renderer's state at once, then reports success to onComplete, if one is given, with the
 * state as the animation name, so a caller waiting on the callback goes on immediately.
 */
using GalsaNia.Animations;
using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Quatatia.Park.EntityModules
{
    /// <summary>
    /// Switches the visual state of the entity's renderer.
    /// </summary>
    public class AnimationModule : IGameEntityModule
    {
        public GameEntity Owner { get; set; }

        public void SetVisualState(string state, AnimationCompleteCallback onComplete, bool animate)
        {
            Owner.Renderer.State = state;
            if (onComplete != null)
                onComplete(new CallbackResult { AnimResult = AnimationResult.Success, AnimationName = state });
        }
    }
}
