/*
 * Contract for a component that plays AutoAnimationPlaybackItems in order from a queue, exposes
 * the current item, and can abort it or retime it.
 */
using UnityEngine;

namespace GalsaNia.Animations
{
    public interface IAnimationPlayer
    {
        AutoAnimationPlaybackItem CurrentAnimation { get; }
        bool InputRequired { get; }

        void Enqueue(AutoAnimationPlaybackItem anim);
        void ClearPendingAnimations();
        void AbortCurrentAnimation(float fadeTime = 0f);
        void SyncronizeNormalizedTime(float time);
        RuntimeAnimatorController Controller { get; set; }
        
    }
}
