/*
 * Tests how one controller plays queued animations. Items play back to back in the SpecialA state
 * for their clip length, clearing aborts only the waiting items, an abort ends the playing item on
 * the next frame, and a missing clip fails the item without holding up the queue. Every test reads
 * the order of events from Log.
 */
using GalsaNia.Animations;
using UnityEngine;
using Xunit;

namespace GalsaNia.Tests.Animations
{
    [Collection("UnityEngine")]
    public class PlaybackTests : AnimationRig
    {
        private readonly SimpleMecanimAnimationPlayer _player;
        private readonly AutoAnimationController _actor;

        public PlaybackTests()
        {
            // Wave lasts 4 frames and Bow 2 frames at 0.125 s; Jump has no clip, which sets up the
            // missing-clip case.
            _actor = Actor<AutoAnimationController>("actor", Config(Anim("Wave"), Anim("Bow"), Anim("Jump")), out _player,
                Clip("Wave", 0.5f), Clip("Bow", 0.25f));
        }

        private AnimatorStateInfo State
        {
            // Reads the state of Animator layer 0.
            get { return _player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0); }
        }

        [Fact]
        public void EnqueuedAnimationsPlayInSpecialAOneAfterAnotherForTheirClipLength()
        {
            _actor.EnqueueAnimation(Anim("Wave"), Callback("wave"));
            _actor.EnqueueAnimation(Anim("Bow"), Callback("bow"));

            Run(1);
            Assert.True(State.IsName("SpecialA"));
            // The state's length comes from the Wave clip (0.5 s), not from the 1 s SpecialA clip.
            Assert.Equal(0.5f, State.length);
            Run(6);

            // Wave runs from frame 1 to frame 5 (4 × 0.125 = 0.5 s), Bow starts in that same frame
            // and ends at frame 7, and each callback is logged before its end event.
            Assert.Equal(new[] {
                "actor started Wave @1", "wave Success", "actor ended Wave @5",
                "actor started Bow @5", "bow Success", "actor ended Bow @7"
            }, Log);
            // Once the queue is empty, the player reports that it needs input.
            Assert.True(_player.InputRequired);
        }

        [Fact]
        public void ClearPendingAnimations_AbortsTheQueuedItemsOnly()
        {
            var wave = _actor.EnqueueAnimation(Anim("Wave"), Callback("wave"));
            var bow = _actor.EnqueueAnimation(Anim("Bow"), Callback("bow"));
            Run(1);

            // Only the waiting Bow is aborted; its end event fires at frame 1 even though it never
            // started, and the playing Wave is left alone.
            _actor.ClearPendingAnimations();

            Assert.Equal(AutoAnimationPlaybackState.Done, bow.State);
            Assert.Equal(AutoAnimationPlaybackState.Playing, wave.State);
            Assert.Equal(new[] { "actor started Wave @1", "bow Aborted", "actor ended Bow @1" }, Log);
        }

        [Fact]
        public void SyncronizeNormalizedTime_SetsTheStateTimeFromSeconds()
        {
            _actor.EnqueueAnimation(Anim("Wave"));
            Run(1);

            // 0.375 s into a 0.5 s clip is 0.75 of its length; the zero-delta frame applies the
            // change without moving time on.
            _player.SyncronizeNormalizedTime(0.375f);
            Run(1, 0f);

            Assert.Equal(0.75f, State.normalizedTime);
        }

        [Fact]
        public void AnItemWhoseClipIsMissingFailsWithoutBlockingTheQueue()
        {
            var jump = _actor.EnqueueAnimation(Anim("Jump"), Callback("jump"));
            _actor.EnqueueAnimation(Anim("Bow"));
            Run(1);

            Assert.Equal(AutoAnimationPlaybackState.Done, jump.State);
            Assert.Null(jump.Clip);
            // Jump fails and ends at frame 0, before any Run, so the failure happens while it is
            // being enqueued; it never logs a start, and Bow starts at frame 1.
            Assert.Equal(new[] { "jump Failed", "actor ended Jump @0", "actor started Bow @1" }, Log);
        }

        [Fact]
        public void AbortCurrentAnimation_EndsThePlayingItemOnTheNextFrame()
        {
            var wave = _actor.EnqueueAnimation(Anim("Wave"), Callback("wave"));
            Run(1);

            _actor.AbortCurrentAnimation();
            Run(1);

            Assert.Equal(AutoAnimationPlaybackState.Done, wave.State);
            // The end is logged at frame 2, the frame after the abort call, not at the moment of
            // the call.
            Assert.Equal("actor ended Wave @2", Log[Log.Count - 1]);
        }
    }
}
