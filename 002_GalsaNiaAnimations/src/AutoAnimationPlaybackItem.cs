/*
 * Tracks one queued animation from clip request to its end. The constructor asks the resource
 * provider for the clip, OnClipLoaded either stores it or ends the item, Start plays a ready item,
 * and Complete or Abort finish it. All endings go through End, which tells the callback and then
 * the context exactly once.
 */
using GalsaNia.Animations.Config;
using UnityEngine;

namespace GalsaNia.Animations
{
    /// <summary>
    /// One queued animation: Loading until its clip arrives, then Ready, Playing and Done. A clip that
    /// fails to load ends the item as Failed, so it never becomes Ready. Each item ends once, telling its
    /// callback and its context.
    /// </summary>
    public class AutoAnimationPlaybackItem
    {
        private readonly IAnimationPlaybackContext _context;
        private readonly AnimationCompleteCallback _onComplete;

        public AutoAnimationPlaybackItem(AutoAnimationAnimConfig config, IAnimationResourceProvider resources, IAnimationPlaybackContext context, AnimationCompleteCallback onComplete = null)
        {
            Config = config;
            _context = context;
            _onComplete = onComplete;
            // If the provider calls OnClipLoaded before returning, a missing clip leaves the item
            // Done already here, which EnqueueAnimation checks before queueing.
            resources.LoadAnimationAsync(config, OnClipLoaded);
        }

        public AutoAnimationAnimConfig Config { get; private set; }
        public AnimationClip Clip { get; private set; }
        public AutoAnimationPlaybackState State { get; private set; }

        public void Start()
        {
            // Ignored unless Ready, so a loading or finished item cannot start or raise a start
            // event.
            if (State != AutoAnimationPlaybackState.Ready)
                return;
            State = AutoAnimationPlaybackState.Playing;
            _context.AnimationStarted(this);
        }

        public void Complete()
        {
            End(AnimationResult.Success, null);
        }

        public void Abort()
        {
            End(AnimationResult.Aborted, null);
        }

        private void OnClipLoaded(AnimationClip clip)
        {
            // A clip arriving after Complete or Abort already ended the item is dropped, so a Done
            // item never turns Ready.
            if (State != AutoAnimationPlaybackState.Loading)
                return;
            if (clip == null) {
                End(AnimationResult.Failed, "No clip for animation " + Config.Name);
                return;
            }
            Clip = clip;
            State = AutoAnimationPlaybackState.Ready;
        }

        private void End(AnimationResult result, string info)
        {
            // Makes End run once: later Complete, Abort or failed loads notify neither callback
            // nor context.
            if (State == AutoAnimationPlaybackState.Done)
                return;
            State = AutoAnimationPlaybackState.Done;
            if (_onComplete != null)
                _onComplete(new CallbackResult { AnimResult = result, AnimationName = Config.Name, AdditionalInfo = info });
            _context.AnimationDone(this);
        }
    }
}
