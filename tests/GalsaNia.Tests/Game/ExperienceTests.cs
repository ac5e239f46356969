/*
 * Gaining experience on raptor c1 is checked in a started park. One change message carries the old
 * and new level info, and a collect effect runs from below to above the screen middle. The raptor
 * stops walking, and its "happy" animation waits until that effect reports done. The second test
 * checks the cap at the maximum and the level provider's range and single-value lookups. The
 * constructor prepares the camera, the pin layer and the raptor prefab before each test. Dispose
 * destroys them and runs one frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Animations;
using GalsaNia.Animations.Config;
using GalsaNia.Assets.Scripts.Actors;
using GalsaNia.Quatatia.Modules.Agents;
using GalsaNia.Quatatia.Modules.Effects;
using GalsaNia.Quatatia.Modules.Effects.Messages;
using GalsaNia.Quatatia.Modules.Experience;
using GalsaNia.Quatatia.Modules.Experience.Messages;
using UnityEngine;
using Xunit;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// The sample raptor c1 (cell 112,112) has 40 of 100 experience and a bonus factor of 1.5; levels 1-4 are
    /// reached at 0, 50, 95 and 100 and give 0, 1, 2 and 3 points. The scene has a camera in front of the
    /// raptor and the UI layer "UI - Infos/Pins" at the middle of the screen.
    /// </summary>
    [Collection("UnityEngine")]
    public class ExperienceTests : IDisposable
    {
        /// <summary>
        /// xUnit builds the class anew for each test, so each test gets its own camera and UI
        /// objects, and Dispose destroys them.
        /// </summary>
        private readonly GameObject _camera = new GameObject("Camera", typeof(Camera));
        private readonly GameObject _ui = new GameObject("UI - Infos");

        public ExperienceTests()
        {
            // The camera's x of 112 matches the raptor's cell column.
            _camera.transform.position = new Vector3(112, 1, -122);
            var pins = new GameObject("Pins");
            // As a child of _ui, the pins go away when Dispose destroys _ui.
            pins.transform.SetParent(_ui.transform);
            pins.transform.position = new Vector3(960, 540, 0);

            // The raptor's prefab as the artist sets it up: an animator and the clip of its "happy" animation.
            var prefab = Resources.Load<GameObject>("Prefabs/creature_raptor");
            // A loaded resource stays loaded across tests in the process, so the components added
            // below persist. This early return keeps a later test from adding them a second time.
            if (prefab.GetComponent<SimpleMecanimAnimationPlayer>() != null) return;
            // The controller is given two clips, Idle and SpecialA, each one second long.
            prefab.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip { name = "Idle", length = 1 }, new AnimationClip { name = "SpecialA", length = 1 });
            prefab.AddComponent<SimpleMecanimAnimationPlayer>();
            // The "happy" clip lasts 0.25 seconds, which the five-frame wait in the first test
            // outlasts.
            prefab.AddComponent<SimpleAnimationResourceProvider>().clips = new List<AnimationClip> { new AnimationClip { name = "happy", length = 0.25f } };
            // The raptor's animation config gets a single state, Stand, whose one animation is
            // "happy" with an empty property list.
            Resources.Load<AutoAnimationConfig>("Animations/creature_raptor").States = new List<AutoAnimationStateConfig> { new AutoAnimationStateConfig {
                Name = "Stand", Animations = new List<AutoAnimationAnimConfig> { new AutoAnimationAnimConfig { Name = "happy", Properties = new AutoAnimationPropertyCollection { Properties = new List<AutoAnimationProperty>() } } } } };
        }

        private static string Info(IExperienceInfo info)
        {
            // Formats as "current/max points P level L", the shape of the expected strings in the
            // assertions.
            return info.Current + "/" + info.Max + " points " + info.Points + " level " + info.Level;
        }

        [Fact]
        public void GainingExperience_RaisesTheLevelShowsTheGainAndMakesTheCreatureIdleThenHappy()
        {
            // The using block disposes the rig, stopping its server and deleting its folder, even
            // when an assertion fails.
            using (var game = new GameRig())
            {
                game.StartPark();
                var raptor = game.Entity("c1");
                var experience = raptor.GetModule<ExperienceModule>();
                var actor = raptor.GetModule<AgentModule>().Controller;
                var started = new List<string>();
                // Records the config name of each animation the controller starts from here on.
                actor.GetAutoAnimationController().AnimationStarted += (s, e) => started.Add(e.Item.Config.Name);
                // Capture subscribes only from this point, so messages published while the park
                // loaded are not counted, and Single below means exactly one.
                var changes = game.Capture<ExperienceChangedMessage>();
                var effects = game.Capture<EffectMessage>();
                // Sends the raptor walking toward x 120 so the gain can be seen switching it to
                // Idle.
                actor.SetTargetPosition(new Vector3(120, 0, 112));
                Assert.Equal(MotionState.Walk, actor.GetMotionState());

                experience.Gain(7);

                // 7 x 1.5 = 10.5, floored to 10: 50 reaches level 2 and its point.
                Assert.Equal("40/100 points 0 level 1", Info(changes.Single().OldValue));
                Assert.Equal("50/100 points 1 level 2", Info(changes.Single().NewValue));
                // The message's owner is the raptor entity itself.
                Assert.Same(raptor, changes.Single().Owner);
                // The cast throws if the published effect is of any other type.
                var effect = (CollectEffect)effects.Single().Effect;
                Assert.Equal(10, effect.Amount);
                Assert.Equal("icons/icon_experience", effect.Icon.name);
                // The x of the effect's start must equal 0 when rounded to three decimals.
                Assert.Equal(0f, effect.From.x, 3);
                Assert.True(effect.From.y < 0 && effect.To.y > 0);
                Assert.Equal(MotionState.Idle, actor.GetMotionState());
                // Five frames of 0.1 seconds pass, twice the length of the happy clip, and still
                // nothing starts, because the animation waits for the effect.
                for (var i = 0; i < 5; i++) Engine.RunFrame(0.1f);
                Assert.Empty(started);

                // Reporting the effect done releases the happy animation; RunUntil then gives it
                // up to 500 frames.
                effect.Done();
                Assert.True(game.RunUntil(() => started.Contains("happy")));

                // With only one point available, using two publishes no change, so the list still
                // holds one message.
                experience.Use(2);
                Assert.Single(changes);
                experience.Use(1);
                // Spending the one point leaves experience and level as they were and points at 0.
                Assert.Equal("50/100 points 0 level 2", Info(changes.Last().NewValue));
            }
        }

        [Fact]
        public void GainStopsAtMaxAndCountsEveryLevelCrossedOnce()
        {
            using (var game = new GameRig())
            {
                game.StartPark();
                var experience = game.Entity("c1").GetModule<ExperienceModule>();
                var changes = game.Capture<ExperienceChangedMessage>();

                // 100 x 1.5 exceeds the gap of 60, so current stops at max 100. Levels 2, 3 and 4
                // are crossed once each, giving 1 + 2 + 3 = 6 points. The next Gain(1) publishes
                // nothing.
                experience.Gain(100);
                experience.Gain(1);

                Assert.Equal("100/100 points 6 level 4", Info(changes.Single().NewValue));
                // At max, CanGain reports false.
                Assert.False(experience.CanGain());
                var levels = game.Service<IExperienceLevelProvider>();
                // From 50 to 95, only level 3 is listed, so the start value's level is left out
                // and the end value's level is included.
                Assert.Equal(new uint[] { 3 }, levels.GetExperienceLevels(new VOExperience { Current = 50 }, new VOExperience { Current = 95 }).Select(each => each.Level));
                // 94 is one short of level 3's 95, so it is still level 2.
                Assert.Equal(2u, levels.GetExperienceLevelInfo(new VOExperience { Current = 94 }).Level);
            }
        }

        public void Dispose()
        {
            // Unity carries out Destroy at the end of a frame, so running one frame removes both
            // objects before the next test builds its own.
            UnityEngine.Object.Destroy(_camera);
            UnityEngine.Object.Destroy(_ui);
            Engine.RunFrame(0f);
        }
    }
}
