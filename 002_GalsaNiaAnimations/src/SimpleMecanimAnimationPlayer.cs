/*
 * Plays queued items on an Animator by putting each item's clip into the override controller slot
 * "SpecialA" and playing that state. Awake must run first: it wraps the animator's controller in
 * an AnimatorOverrideController that all later calls use. Each frame, Update completes the current
 * item once the base layer's normalizedTime reaches 1. It then starts the queue head once that
 * item reports Ready. Items are told of each transition through Start, Complete and Abort.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalsaNia.Animations
{
    [RequireComponent(typeof(Animator))]
    public class SimpleMecanimAnimationPlayer : MonoBehaviour, IAnimationPlayer
    {
        private const int BASE_LAYER = 0;

        private Animator _animator;
        private RuntimeAnimatorController _controller;
        private AutoAnimationPlaybackItem _currentAnimation;
        private AnimatorOverrideController _overrideController;
        private Queue<AutoAnimationPlaybackItem> _queue = new Queue<AutoAnimationPlaybackItem>();

        public AutoAnimationPlaybackItem CurrentAnimation { get { return _currentAnimation; }}
        /// <summary>
        /// True only when nothing is queued and nothing is playing.
        /// </summary>
        public bool InputRequired { get { return _queue.Count == 0 && _currentAnimation == null; }}

        public void Enqueue(AutoAnimationPlaybackItem anim)
        {
            _queue.Enqueue(anim);
        }
        /// <summary>
        /// Pending items are each aborted before they are dropped. The current item is left alone.
        /// </summary>
        public void ClearPendingAnimations() {
            foreach (var item in _queue) {
                item.Abort();
            }
            _queue.Clear();
        }

        public void AbortCurrentAnimation(float fadeTime = 0f) {
            // Jumps the current state to its end (normalized time 1), cross-fading if fadeTime is
            // positive. The item is not completed here: the next Update sees normalizedTime at or
            // past 1 and completes it.
            if (_animator != null && _currentAnimation != null) {
                var currentMecanimState = _animator.GetCurrentAnimatorStateInfo(BASE_LAYER);
                if (fadeTime > 0f)
                    _animator.CrossFade(currentMecanimState.fullPathHash, fadeTime ,BASE_LAYER, 1f);
                else
                    _animator.Play(currentMecanimState.fullPathHash, BASE_LAYER, 1f);
                MagicAnimatorUpdate();
            }
        }

        public void SyncronizeNormalizedTime(float time) {
            var currentMecanimState = _animator.GetCurrentAnimatorStateInfo(BASE_LAYER);
            // Turns seconds into normalized time. For example, 1.5 seconds on a 3-second state
            // gives 0.5.
            float normTime = time/ currentMecanimState.length;
            _animator.Play(currentMecanimState.fullPathHash, BASE_LAYER, normTime);
        }

        /// <summary>
        /// Setting this only stores the field. The animator keeps the override controller built in
        /// Awake.
        /// </summary>
        public RuntimeAnimatorController Controller {
            get { return _controller; }
            set {
                _controller = value;
            }
        }

        public void Awake()
        {
            _animator = GetComponent<Animator>();
            _controller = _animator.runtimeAnimatorController;

            _overrideController = new AnimatorOverrideController();
            _overrideController.runtimeAnimatorController = _controller;
            _animator.runtimeAnimatorController = _overrideController;
        }

        public void Update()
        {
            if (_currentAnimation != null)
            {
                if (_animator.GetCurrentAnimatorStateInfo(BASE_LAYER).normalizedTime >= 1)
                {
                    CompleteCurrentAnimation();
                }
            }
            // A head item still Loading blocks the items behind it, so playback keeps queue order.
            if(_currentAnimation == null && _queue.Count > 0 && _queue.Peek().State == AutoAnimationPlaybackState.Ready)
                StartNextAnimation();
        }

        private void StartNextAnimation()
        {
            // State info is captured before the override changes, so the old state can be replayed
            // at its own time.
            var currentMecanimState = _animator.GetCurrentAnimatorStateInfo(BASE_LAYER);

            _currentAnimation = _queue.Dequeue();

            // The base controller needs a clip named "SpecialA" to replace and a state named
            // "SpecialA" to play.
            _overrideController["SpecialA"] = _currentAnimation.Clip;
            // With Once, the state's normalizedTime passes 1 at the clip's end, which is what
            // Update checks.
            _currentAnimation.Clip.wrapMode = WrapMode.Once;
            MagicAnimatorUpdate();
            _animator.Play(currentMecanimState.fullPathHash, BASE_LAYER, currentMecanimState.normalizedTime);
            _animator.Play("SpecialA", BASE_LAYER, 0 );
            MagicAnimatorUpdate();

            _currentAnimation.Start();
        }

        private void CompleteCurrentAnimation()
        {
            _currentAnimation.Complete();

            _currentAnimation = null;
        }
        /// <summary>
        /// Advances the animator by zero time twice so that pending Play calls and the clip
        /// override take effect now, not on the next frame.
        /// </summary>
        private void MagicAnimatorUpdate() {
            _animator.Update(0f);
            _animator.Update(0f);
        }
    }
}
