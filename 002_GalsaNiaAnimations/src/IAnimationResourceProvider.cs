/*
 * Finds AnimationClips for animation configs, either directly or through a load that hands the
 * clip to a callback.
 */
using GalsaNia.Animations.Config;
using UnityEngine;

namespace GalsaNia.Animations
{
    public interface IAnimationResourceProvider
    {
        bool HasAnimation(AutoAnimationAnimConfig animation);
        AnimationClip GetAnimation(AutoAnimationAnimConfig animation);
        void LoadAnimationAsync(AutoAnimationAnimConfig animation, AnimationLoadedCallback onComplete);
    }
}
