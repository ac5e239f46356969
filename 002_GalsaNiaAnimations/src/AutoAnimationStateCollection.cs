using System;
using System.Collections.Generic;
using GalsaNia.Animations.Config;

namespace GalsaNia.Animations
{
    /// <summary>
    /// The states of an AutoAnimationConfig, searched across all their animations.
    /// </summary>
    public class AutoAnimationStateCollection
    {
        private readonly List<AutoAnimationStateConfig> _states;

        public AutoAnimationStateCollection(List<AutoAnimationStateConfig> states)
        {
            _states = states ?? new List<AutoAnimationStateConfig>();
        }

        /// <summary>
        /// The first animation, in state order, that matches; null when none does.
        /// </summary>
        public AutoAnimationAnimConfig GetAnimationWhere(Func<AutoAnimationAnimConfig, bool> predicate)
        {
            foreach (var state in _states) {
                if (state == null || state.Animations == null)
                    continue;
                foreach (var anim in state.Animations) {
                    if (anim != null && predicate(anim))
                        return anim;
                }
            }
            return null;
        }
    }
}
