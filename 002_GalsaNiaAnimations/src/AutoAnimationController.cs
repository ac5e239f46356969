using System;
using GalsaNia.Animations.Config;

namespace GalsaNia.Animations
{
    /// <summary>
    /// Turns animation configs into playback items on its player and reports their start and end. It is
    /// the context of its items; the interface is implemented explicitly because the event
    /// AnimationStarted shares the name of a context method.
    /// </summary>
    public class AutoAnimationController : IAnimationPlaybackContext
    {
        protected IAnimationPlayer _player;
        protected AutoAnimationStateCollection _states;
        protected IAnimationResourceProvider _resources;
        protected IAutoAnimationFilter _filter;

        public event EventHandler<AutoAnimationEventArgs> AnimationStarted;
        public event EventHandler<AutoAnimationEventArgs> AnimationCompleted;

        public void Init(AutoAnimationConfig config, IAnimationResourceProvider resources, IAutoAnimationFilter filter, IAnimationPlayer player)
        {
            _states = new AutoAnimationStateCollection(config.States);
            _resources = resources;
            _filter = filter;
            _player = player;
        }

        /// <summary>
        /// Starts loading the clip and queues the item; an item whose clip is missing ends as Failed
        /// without being queued.
        /// </summary>
        public AutoAnimationPlaybackItem EnqueueAnimation(AutoAnimationAnimConfig anim, AnimationCompleteCallback onComplete = null)
        {
            var item = new AutoAnimationPlaybackItem(anim, _resources, this, onComplete);
            if (item.State != AutoAnimationPlaybackState.Done)
                _player.Enqueue(item);
            return item;
        }

        public void ClearPendingAnimations()
        {
            _player.ClearPendingAnimations();
        }

        public void AbortCurrentAnimation(float fadeTime = 0f)
        {
            _player.AbortCurrentAnimation(fadeTime);
        }

        void IAnimationPlaybackContext.AnimationStarted(AutoAnimationPlaybackItem item)
        {
            var handler = AnimationStarted;
            if (handler != null)
                handler(this, new AutoAnimationEventArgs(item));
        }

        void IAnimationPlaybackContext.AnimationDone(AutoAnimationPlaybackItem item)
        {
            var handler = AnimationCompleted;
            if (handler != null)
                handler(this, new AutoAnimationEventArgs(item));
        }
    }
}
