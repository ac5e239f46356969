/*
 * Shared types for the animation system: result and playback-state enums, callbacks for completion
 * and clip loading, and an interface told when a playback item starts and finishes.
 */
namespace GalsaNia.Animations
{
    public enum AnimationResult { Success, Aborted, Failed}
    public delegate void AnimationCompleteCallback(CallbackResult result);
    public delegate void AnimationLoadedCallback(UnityEngine.AnimationClip clip);

    public enum AutoAnimationPlaybackState
    {
        Loading,
        Ready,
        Playing,
        Done,
    }

    public interface IAnimationPlaybackContext {
        void AnimationStarted(AutoAnimationPlaybackItem item);
        void AnimationDone(AutoAnimationPlaybackItem item);
    }
}
