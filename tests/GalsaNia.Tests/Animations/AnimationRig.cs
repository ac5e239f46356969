/*
 * Base class for the animation tests. Its static builders make clips and single-state configs, and
 * Actor wires an Animator, a player, a clip provider and a controller onto one tracked GameObject.
 * The controller's start and end events are written to Log, stamped with the current Frame. Run
 * advances Frame and the engine together, and Dispose destroys every tracked object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Animations;
using GalsaNia.Animations.Config;
using UnityEngine;

namespace GalsaNia.Tests.Animations
{
    /// <summary>
    /// Builds animated GameObjects on the Unity stand-in and runs frames. The stand-in's world is global,
    /// so every test using it joins the "UnityEngine" collection.
    /// </summary>
    public abstract class AnimationRig : IDisposable
    {
        /// <summary>
        /// Holds every GameObject made by Actor so that Dispose can destroy it.
        /// </summary>
        private readonly List<GameObject> _objects = new List<GameObject>();
        /// <summary>
        /// Entries read "&lt;actor&gt; started|ended &lt;anim&gt; @&lt;frame&gt;" or "&lt;callback
        /// name&gt; &lt;result&gt;", and tests compare the whole sequence.
        /// </summary>
        protected readonly List<string> Log = new List<string>();
        protected int Frame;

        protected static AnimationClip Clip(string name, float length)
        {
            return new AnimationClip { name = name, length = length };
        }

        /// <summary>
        /// keyValues is read in pairs, key first and then value; for example ("chance", "2.5")
        /// gives one property.
        /// </summary>
        protected static AutoAnimationAnimConfig Anim(string name, params string[] keyValues)
        {
            var props = new List<AutoAnimationProperty>();
            for (var i = 0; i < keyValues.Length; i += 2)
                props.Add(new AutoAnimationProperty { Key = keyValues[i], Value = keyValues[i + 1] });
            return new AutoAnimationAnimConfig { Name = name, Properties = new AutoAnimationPropertyCollection { Properties = props } };
        }

        protected static AutoAnimationConfig Config(params AutoAnimationAnimConfig[] anims)
        {
            var config = ScriptableObject.CreateInstance<AutoAnimationConfig>();
            // Every animation goes into a single state named "Idle".
            config.States = new List<AutoAnimationStateConfig> { new AutoAnimationStateConfig { Name = "Idle", Animations = anims.ToList() } };
            return config;
        }

        /// <summary>A GameObject with Animator (states Idle and SpecialA), player and clip provider, driven by a new T.</summary>
        protected T Actor<T>(string name, AutoAnimationConfig config, out SimpleMecanimAnimationPlayer player, params AnimationClip[] clips)
            where T : AutoAnimationController, new()
        {
            var go = new GameObject(name);
            _objects.Add(go);
            // The Animator gets two one-second states, Idle and SpecialA, and PlaybackTests
            // expects enqueued clips to play in SpecialA.
            go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(Clip("Idle", 1f), Clip("SpecialA", 1f));
            player = go.AddComponent<SimpleMecanimAnimationPlayer>();
            var provider = go.AddComponent<SimpleAnimationResourceProvider>();
            provider.clips = clips.ToList();
            var controller = new T();
            // The controller gets its config, its clip provider, a fresh weighted filter and the
            // player, in that order.
            controller.Init(config, provider, new SimpleAutoAnimationFilter(), player);
            // The handlers read Frame when the event fires, not when the handler is attached.
            controller.AnimationStarted += (s, e) => Log.Add(name + " started " + e.Item.Config.Name + " @" + Frame);
            controller.AnimationCompleted += (s, e) => Log.Add(name + " ended " + e.Item.Config.Name + " @" + Frame);
            return controller;
        }

        protected AnimationCompleteCallback Callback(string name)
        {
            // For example, a completed "wave" item logs "wave Success".
            return r => Log.Add(name + " " + r.AnimResult);
        }

        /// <summary>
        /// At the default 0.125 s a frame, a 0.5 s clip takes 4 frames and a 0.25 s clip takes 2.
        /// </summary>
        protected void Run(int frames, float deltaTime = 0.125f)
        {
            for (var i = 0; i < frames; i++) {
                Frame++;
                Engine.RunFrame(deltaTime);
            }
        }

        public void Dispose()
        {
            foreach (var go in _objects)
                UnityEngine.Object.Destroy(go);
            // Unity's Object.Destroy is deferred to the end of a frame, so a zero-length frame
            // carries out the destruction before the next test.
            Engine.RunFrame(0f);
        }
    }
}
