/*
 * Tests ActorController on top of the AnimationRig base: each test builds an actor with Create,
 * drives it frame by frame with Run, and then checks its position, facing, motion state and the
 * order of its reports. Animation starts and callback results go into the rig's Log, while
 * MoveOnPath results go into _results. The Collection attribute places the class in xUnit's
 * "UnityEngine" collection, so it never runs in parallel with the other tests in that collection.
 */
using System.Collections.Generic;
using GalsaNia.Animations;
using GalsaNia.Animations.Config;
using GalsaNia.Assets.Scripts.Actors;
using GalsaNia.Tests.Animations;
using UnityEngine;
using Xunit;

namespace GalsaNia.Tests.Actors
{
    [Collection("UnityEngine")]
    public class ActorControllerTests : AnimationRig
    {
        /// <summary>
        /// MoveOnPath results as text, kept apart from Log so that path outcomes can be checked on
        /// their own.
        /// </summary>
        private readonly List<string> _results = new List<string>();

        /// <summary>An actor on the rig's animated GameObject; Log records the animations it starts.</summary>
        private ActorController Create(AutoAnimationConfig config, params AnimationClip[] clips)
        {
            SimpleMecanimAnimationPlayer player;
            Actor<AutoAnimationController>("actor", config, out player, clips);
            // ActorController goes on the player's own GameObject, and Init gets that player and
            // the resource provider found beside it.
            var actor = player.gameObject.AddComponent<ActorController>();
            actor.Init(config, player.GetComponent<SimpleAnimationResourceProvider>(), new SimpleAutoAnimationFilter(), player);
            actor.GetAutoAnimationController().AnimationStarted += (s, e) => Log.Add("started " + e.Item.Config.Name);
            return actor;
        }

        private static Path PathOf(params Vector3[] points)
        {
            var path = new Path();
            foreach (var point in points)
                path.Add(new PathNode(point));
            return path;
        }

        /// <summary>
        /// Sets TargetSate in place and returns the same object, so a transition animation can be
        /// built inside a list initializer.
        /// </summary>
        private static AutoAnimationAnimConfig ToState(AutoAnimationAnimConfig anim, string state)
        {
            anim.TargetSate = state;
            return anim;
        }

        [Fact]
        public void MoveOnPath_WalksTheNodesAtItsSpeedAndReportsSuccessOnce()
        {
            var actor = Create(Config());
            actor.DefaultMovementSpeed = 2f;

            // At speed 2 and 0.25 s a frame, the actor covers 0.5 per frame. From the origin, the
            // legs are 1, 1 and 2 units long, so after 7 frames (3.5 units) it is 1.5 into the
            // last leg, at (2.5,0,1).
            actor.MoveOnPath(PathOf(new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(3, 0, 1)), 0.01f, r => _results.Add(r.ToString()));
            Run(7, 0.25f);

            Assert.Equal(new Vector3(2.5f, 0, 1), actor.GetPosition());
            Assert.Equal(MotionState.Walk, actor.GetMotionState());
            Assert.Empty(_results);
            // These three frames offer 1.5 units where only 0.5 remain: the actor ends on the last
            // node, faces along the last leg (+x) and reports Success once.
            Run(3, 0.25f);

            Assert.Equal(new[] { "Success" }, _results);
            Assert.Equal(new Vector3(3, 0, 1), actor.GetPosition());
            Assert.True(actor.GetForwardDir() == Vector3.right);
            Assert.Equal(MotionState.Idle, actor.GetMotionState());
        }

        [Fact]
        public void ANewPathAndStopMove_CancelTheWalk()
        {
            var actor = Create(Config());
            // The second MoveOnPath cancels the first path, and StopMove cancels the second, so
            // both callbacks report Canceled and the actor then stays where it stopped.
            actor.MoveOnPath(PathOf(new Vector3(5, 0, 0)), 0f, r => _results.Add("first " + r));
            Run(2);

            actor.MoveOnPath(PathOf(new Vector3(0, 0, 5)), 0f, r => _results.Add("second " + r));
            Run(1);
            actor.StopMove();
            var stoppedAt = actor.GetPosition();
            Run(2);

            Assert.Equal(new[] { "first Canceled", "second Canceled" }, _results);
            Assert.Equal(stoppedAt, actor.GetPosition());
            Assert.Equal(0f, actor.GetDistanceToTarget());
            Assert.Equal(MotionState.Idle, actor.GetMotionState());
        }

        [Fact]
        public void TurnsTowardTheTargetRotationAndTheLookAtPositionWithinTheTolerance()
        {
            var actor = Create(Config());
            // After one 0.1 s frame the actor is still turning (StandTurn), and after a second
            // frame it is within the tolerance.
            actor.SetTargetRotation(Quaternion.Euler(0f, 90f, 0f), 20f);
            Run(1, 0.1f);

            Assert.False(actor.IsTargetRotationReached());
            Assert.Equal(MotionState.StandTurn, actor.GetMotionState());
            Run(1, 0.1f);
            Assert.True(actor.IsTargetRotationReached());

            // The point is above and behind the actor, yet the final forward is (0,0,-1), so only
            // its horizontal direction is used.
            actor.SetLookAtPosition(new Vector3(0f, 3f, -4f));
            Run(2, 0.1f);
            Assert.False(actor.IsTargetRotationReached());
            Run(1, 0.1f);

            Assert.True(actor.IsTargetRotationReached());
            Assert.True(actor.GetForwardDir() == new Vector3(0f, 0f, -1f));
        }

        [Fact]
        public void PlayAnimation_PlaysThroughTheAutoAnimationControllerAndCallsBack()
        {
            var actor = Create(Config(Anim("Wave")), Clip("Wave", 0.5f));

            actor.PlayAnimation("Wave", Callback("wave"));
            // The checks place the end of the 0.5 s clip in the fifth frame, where the callback
            // gets Success and the state goes back to Idle.
            Run(4);

            Assert.Equal(new[] { "started Wave" }, Log);
            Assert.Equal(MotionState.PlayAnimation, actor.GetMotionState());
            Run(1);
            Assert.Equal(new[] { "started Wave", "wave Success" }, Log);
            Assert.Equal(MotionState.Idle, actor.GetMotionState());
        }

        [Fact]
        public void SetVisualState_PlaysTheAnimationLeadingThereThenThatStatesAnimations()
        {
            var config = ScriptableObject.CreateInstance<AutoAnimationConfig>();
            config.States = new List<AutoAnimationStateConfig> {
                new AutoAnimationStateConfig { Name = "Stand", Animations = new List<AutoAnimationAnimConfig> { Anim("Look", "chance", "1"), ToState(Anim("SitDown"), "Sit") } },
                new AutoAnimationStateConfig { Name = "Sit", Animations = new List<AutoAnimationAnimConfig> { Anim("Nod", "chance", "1") } }
            };
            config.Activities = new List<AutoAnimationActivityConfig> { new AutoAnimationActivityConfig { Name = "Rest", States = new List<string> { "Sit" } } };
            var actor = Create(config, Clip("Look", 10f), Clip("SitDown", 0.25f), Clip("Nod", 10f));

            // Sit is reached through Stand's SitDown, whose TargetSate is Sit. SitDown plays, its
            // end reports sit Success, and then Sit's Nod starts. Look never starts, even though
            // its chance is 1.
            actor.SetVisualState("Sit", Callback("sit"));
            Run(4);
            // Rest lists only Sit, which is already the current state, so this call reports
            // Success at once and starts no animation.
            actor.SetActivity("Rest", Callback("rest"));

            Assert.Equal(new[] { "started SitDown", "sit Success", "started Nod", "rest Success" }, Log);
        }

        [Fact]
        public void PlayAnimation_WithAnAbortFadeTime_CutsTheCurrentAnimationShort()
        {
            var actor = Create(Config(Anim("Look", "chance", "1"), Anim("Wave")), Clip("Look", 10f), Clip("Wave", 0.5f));
            Run(2);

            // A zero abort fade time lets Wave start within one frame, although Look, a 10 s clip,
            // has only just begun.
            actor.PlayAnimation("Wave", null, 0f);
            Run(1);

            Assert.Equal(new[] { "started Look", "started Wave" }, Log);
        }

        [Fact]
        public void UnknownNamesAndEmptyPaths_Fail()
        {
            var actor = Create(Config(Anim("Wave")), Clip("Wave", 0.5f));

            // No frame runs before the checks, so each failure is reported during the call itself.
            actor.PlayAnimation("Jump", Callback("jump"));
            actor.SetActivity("Dance", Callback("dance"));
            actor.MoveOnPath(null, 0f, r => _results.Add(r.ToString()));
            actor.MoveOnPath(new Path(), 0f, r => _results.Add(r.ToString()));

            Assert.Equal(new[] { "jump Failed", "dance Failed" }, Log);
            Assert.Equal(new[] { "Failed", "Failed" }, _results);
            Assert.Equal(MotionState.Idle, actor.GetMotionState());
        }
    }
}
