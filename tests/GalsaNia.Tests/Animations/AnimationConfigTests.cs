/*
 * Tests three animation pieces. Property lookup parses a value once and then serves it from a
 * cache, and it reads decimals the same way whatever the current culture is. The weighted filter
 * picks entries in proportion to their "chance" and skips zero-chance and special entries. The
 * resource provider finds clips by config name and reports a missing clip with a null result.
 */
using System.Collections.Generic;
using System.Globalization;
using GalsaNia.Animations;
using GalsaNia.Animations.Config;
using UnityEngine;
using Xunit;

namespace GalsaNia.Tests.Animations
{
    [Collection("UnityEngine")]
    public class AnimationConfigTests : AnimationRig
    {
        [Fact]
        public void GetProperty_ParsesOnceAndKeepsTheCachedValue()
        {
            var props = Anim("Wave", "chance", "2.5").Properties;

            // The first read parses "2.5" and caches it, so changing the raw Value afterwards has
            // no effect on the second read.
            Assert.Equal(2.5f, props.GetProperty<float>("chance"));
            props.Properties[0].Value = "9";
            Assert.Equal(2.5f, props.GetProperty<float>("chance"));
            // A key that is absent returns the supplied default, 7 here, and does not throw.
            Assert.Equal(7, props.GetProperty("missing", 7));
            var culture = CultureInfo.CurrentCulture;
            try {
                // German formatting uses a comma as the decimal separator, so reading "0.5" as 0.5
                // shows that parsing ignores the current culture; the fresh "Hop" config keeps the
                // earlier cache out of it.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(0.5f, Anim("Hop", "chance", "0.5").Properties.GetProperty<float>("chance"));
            } finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void Filter_PicksByWeightAndSkipsZeroChanceAndSpecialEntries()
        {
            // Only Rare (weight 1) and Common (weight 3) are eligible, because Never has chance 0
            // and Special is marked specialAnimation.
            var anims = new List<AutoAnimationAnimConfig> {
                Anim("Rare", "chance", "1"), Anim("Common", "chance", "3"),
                Anim("Never", "chance", "0"), Anim("Special", "chance", "5", "specialAnimation", "true")
            };
            var filter = new SimpleAutoAnimationFilter();
            var picks = new List<string>();
            // A fixed seed makes the 3000 draws the same on every run.
            UnityEngine.Random.InitState(1234);

            for (var i = 0; i < 3000; i++) {
                var pick = filter.FilterAnimations(anims, Vector3.forward);
                picks.Add(pick == null ? "none" : pick.Name);
            }

            Assert.DoesNotContain("Never", picks);
            Assert.DoesNotContain("Special", picks);
            // With at least one eligible entry, every call returns a pick and never null.
            Assert.DoesNotContain("none", picks);
            float common = picks.FindAll(p => p == "Common").Count, rare = picks.FindAll(p => p == "Rare").Count;
            // The expected share of Common is 3 / (1 + 3) = 0.75, and the 0.7 to 0.8 range allows
            // for sampling noise.
            Assert.InRange(common / (common + rare), 0.7f, 0.8f);
        }

        [Fact]
        public void Provider_FindsClipsByNameAndCallsBackWithNullWhenMissing()
        {
            var provider = new GameObject("provider").AddComponent<SimpleAnimationResourceProvider>();
            var wave = Clip("Wave", 1f);
            // The null entry in the list must be passed over during lookup.
            provider.clips = new List<AnimationClip> { null, wave };
            var loaded = new List<AnimationClip>();

            // The results are checked right after these calls, so the provider must call back
            // before LoadAnimationAsync returns; for "Jump" it passes null.
            provider.LoadAnimationAsync(Anim("Wave"), loaded.Add);
            provider.LoadAnimationAsync(Anim("Jump"), loaded.Add);

            Assert.Equal(new[] { wave, null }, loaded);
            Assert.True(provider.HasAnimation(Anim("Wave")));
            Assert.False(provider.HasAnimation(Anim("Jump")));
            UnityEngine.Object.Destroy(provider.gameObject);
        }
    }
}
