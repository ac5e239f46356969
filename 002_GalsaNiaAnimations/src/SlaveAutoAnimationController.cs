/*
 * Makes this controller follow a master controller. When the master starts an item, this
 * controller looks for its own animation whose "master_anim" property equals the master item's
 * config name. If one is found, it drops its queue, aborts what is playing and enqueues that
 * animation. When the master completes the tracked item, the tracked pair is cleared.
 * SetMasterController manages the event subscriptions; AbortAnimationSlaving and the finalizer
 * remove them.
 */
using GalsaNia.Animations.Config;

namespace GalsaNia.Animations
{
    public class SlaveAutoAnimationController : AutoAnimationController
    {
        private AutoAnimationController      _master;
        private AutoAnimationPlaybackItem    _currentMasterAnimation;
        private AutoAnimationAnimConfig      _currentSlaveAnimation;

        ~SlaveAutoAnimationController() {
            if (_master != null) {
                _master.AnimationStarted -= OnAnimationStarted;
                _master.AnimationCompleted -= OnAnimationCompleted;
            }
        }

        public void AbortAnimationSlaving() {
            if (_master != null) {
                _master.AnimationStarted -= OnAnimationStarted;
                _master.AnimationCompleted -= OnAnimationCompleted;
            }
            // Stops the slave's own playback and queue as well as detaching from the master.
            _player.AbortCurrentAnimation();
            ClearPendingAnimations();
            _currentMasterAnimation = null;
        }

        public void SetMasterController(AutoAnimationController master) {
            // Unsubscribing from the old master first stops handlers from stacking. Passing null
            // only detaches.
            if (_master != null) {
                _master.AnimationStarted -= OnAnimationStarted;
                _master.AnimationCompleted -= OnAnimationCompleted;
            }
            _master = master;

            if (_master != null) {
                _master.AnimationStarted += OnAnimationStarted;
                _master.AnimationCompleted += OnAnimationCompleted;
            }
        }
        
        private void OnAnimationStarted(object sender, AutoAnimationEventArgs e) {
            Sync(e.Item);
        }

        public void Sync(AutoAnimationPlaybackItem masterAnimationPlaybackItem)
        {
            // If nothing matches, state is untouched and the slave keeps playing whatever it had.
            var slaveAnimationConfig = _states.GetAnimationWhere(anim => anim.Properties.GetProperty<string>("master_anim") == masterAnimationPlaybackItem.Config.Name);
            if(slaveAnimationConfig != null)
            {
                _currentMasterAnimation = masterAnimationPlaybackItem;
                _currentSlaveAnimation = slaveAnimationConfig;
                // Clearing the queue, aborting and then enqueuing leaves the new animation as the
                // only queued item.
                ClearPendingAnimations();
                AbortCurrentAnimation();
                EnqueueAnimation(slaveAnimationConfig);
            }
        }

        private void OnAnimationCompleted(object sender, AutoAnimationEventArgs e) {
            // A reference comparison, so completions of other master items are ignored.
            if (_currentMasterAnimation == e.Item) {
                _currentMasterAnimation = null;
                _currentSlaveAnimation = null;
            }
        }
    }
}
