/*
 * Tests material animators built on inactive objects with a MeshRenderer holding a new material,
 * their private fields set by name through Set and their finished events counted in _finished.
 * Floats steps the engine 0.25 s at a time and reads _Glow after each step, so with the 1 s linear
 * curve from Animator the samples move in quarters. xUnit creates a new class instance per test,
 * so _finished starts at zero in each.
 */
using System.Collections.Generic;
using System.Linq;
using Alvario.Packages.MaterialAnimations;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace GalsaNia.Tests.Scripts
{
    [Collection("UnityEngine")]
    public class MaterialAnimatorTests : ScriptRig
    {
        /// <summary>
        /// Property id looked up once and reused for every read of _Glow.
        /// </summary>
        private static readonly int Glow = Shader.PropertyToID("_Glow");
        /// <summary>
        /// Raised by the finished listener of every animator created in the current test.
        /// </summary>
        private int _finished;

        /// <summary>An animator on a renderer (own material) or on an assigned material; linear curve over 1 s.</summary>
        private T Animator<T>(AnimationType type, System.Action<T> setup = null) where T : MaterialAnimator
        {
            // setup runs after the defaults, so a test can override Duration, Value or the
            // material, and before SetActive, so the animator's startup sees the final values.
            var go = Inactive(typeof(T).Name);
            // With no material assigned the animator works on this renderer material, which the
            // destroy test shows is owned by the animator.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            var animator = go.AddComponent<T>();
            Set(animator, "Curve", AnimationCurve.Linear(0, 0, 1, 1));
            Set(animator, "Duration", 1f);
            Set(animator, "Value", "_Glow");
            Set(animator, "TypeOfAnimation", type);
            animator.EventAnimationFinished = new UnityEvent();
            animator.EventAnimationFinished.AddListener(() => _finished++);
            setup?.Invoke(animator);
            go.SetActive(true);
            return animator;
        }

        /// <summary>
        /// One sample per 0.25 s frame, read after the frame ran.
        /// </summary>
        private static List<float> Floats(MaterialAnimator animator, int frames)
        {
            var values = new List<float>();
            for (var i = 0; i < frames; i++)
            {
                Engine.RunFrame(0.25f);
                values.Add(animator.TheMaterial.GetFloat(Glow));
            }
            return values;
        }

        [Fact]
        public void FloatAnimator_PlaysOnceAndFiresTheFinishedEventOnceUntilReset()
        {
            var animator = Animator<MaterialFloatAnimator>(AnimationType.Once, a => Set(a, "EndValue", 10f));
            Assert.Equal(0f, animator.TheMaterial.GetFloat(Glow));

            // Worked: end value 10 over 1 s read each quarter gives 0, 2.5, 5, 7.5, 10; the sixth
            // read stays at 10 and the event has fired once.
            Assert.Equal(new[] { 0f, 2.5f, 5f, 7.5f, 10f, 10f }, Floats(animator, 6));
            Assert.Equal(1, _finished);

            // Reset restarts the animation; the second pass fires the event again, raising the
            // count to 2.
            animator.Reset();
            Assert.Equal(new[] { 0f, 2.5f, 5f, 7.5f, 10f }, Floats(animator, 5));
            Assert.Equal(2, _finished);
        }

        /// <summary>
        /// Loop keeps 1 s and wraps from 0.75 back to 0 without firing; Ping and inverse Once use
        /// 0.5 s, so each step covers half the range: Ping turns back at 1 and fires once, inverse
        /// Once runs 1 to 0, holds there and fires once.
        /// </summary>
        [Theory]
        [InlineData(AnimationType.Loop, false, new[] { 0f, 0.25f, 0.5f, 0.75f, 0f, 0.25f }, 0)]
        [InlineData(AnimationType.Ping, false, new[] { 0f, 0.5f, 1f, 0.5f, 0f, 0.5f }, 1)]
        [InlineData(AnimationType.Once, true, new[] { 1f, 0.5f, 0f, 0f, 0f, 0f }, 1)]
        public void TypeAndInverseDecideHowTheCurveIsSampled(AnimationType type, bool inverse, float[] expected, int finished)
        {
            var animator = Animator<MaterialFloatAnimator>(type, a =>
            {
                Set(a, "EndValue", 1f);
                if (type != AnimationType.Loop) Set(a, "Duration", 0.5f);
                a.PlayInverse = inverse;
            });

            Assert.Equal(expected, Floats(animator, 6));
            Assert.Equal(finished, _finished);
        }

        [Fact]
        public void RandomStartPutsAnimatorsOutOfStep()
        {
            // Three looping animators with StartRandom must show three distinct values after a
            // single zero-length frame.
            var animators = Enumerable.Range(0, 3).Select(i => Animator<MaterialFloatAnimator>(AnimationType.Loop, a =>
            {
                Set(a, "EndValue", 1f);
                Set(a, "StartRandom", true);
            })).ToList();
            Engine.RunFrame(0f);

            Assert.Equal(3, animators.Select(a => a.TheMaterial.GetFloat(Glow)).Distinct().Count());
        }

        [Fact]
        public void ColorAndOffsetAnimatorsWriteTheirProperties()
        {
            var color = Animator<MaterialColorAnimator>(AnimationType.Once, a => Set(a, "EndValue", Color.red));
            var offset = Animator<MaterialTextureOffset>(AnimationType.Once, a =>
            {
                Set(a, "Speed", new Vector2(2, 4));
                Set(a, "Value", "");
            });
            var custom = Animator<MaterialTextureOffset>(AnimationType.Once, a => Set(a, "Speed", new Vector2(2, 4)));

            // Three steps reach curve position 0.5, since the first read is 0: color is halfway to
            // red, and each offset is Speed × 0.5 = (1, 2), written to the main texture offset
            // when Value is empty and to _Glow otherwise.
            Run(3, 0.25f);

            Assert.Equal(new Color(0.5f, 0, 0, 0.5f), color.TheMaterial.GetColor(Glow));
            Assert.Equal(new Vector2(1, 2), offset.TheMaterial.mainTextureOffset);
            Assert.Equal(new Vector4(1, 2, 0, 0), custom.TheMaterial.GetVector(Glow));
        }

        [Fact]
        public void OnlyTheRenderersOwnMaterialIsDestroyedWithTheAnimator()
        {
            // own keeps its renderer's material; assigned gets a standalone material before
            // activation.
            var own = Animator<MaterialColorAnimator>(AnimationType.Loop);
            var shared = new Material((Shader)null);
            var assigned = Animator<MaterialColorAnimator>(AnimationType.Loop, a => a.TheMaterial = shared);
            var ownMaterial = own.TheMaterial;

            Object.Destroy(own.gameObject);
            Object.Destroy(assigned.gameObject);
            Engine.RunFrame(0f);

            // Only the renderer-derived material is destroyed; the assigned one survives its
            // animator.
            Assert.True(ownMaterial == null);
            Assert.False(shared == null);
        }

        [Fact]
        public void WithoutMaterialOrRendererAwakeFails()
        {
            // Errors during activation are collected through logMessageReceived and the hook is
            // removed in finally; the missing-material exception reaches the log, not the test.
            var errors = new List<string>();
            Application.LogCallback log = (text, stack, type) => errors.Add(text);
            Application.logMessageReceived += log;
            try
            {
                var go = Inactive("bare");
                Set(go.AddComponent<MaterialFloatAnimator>(), "Curve", AnimationCurve.Linear(0, 0, 1, 1));
                go.SetActive(true);
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
            Assert.Contains(errors, e => e.StartsWith("NullReferenceException: You have no material assigned"));
        }
    }
}
