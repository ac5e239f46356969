/*
 * Weighted random choice among animations that are not marked "specialAnimation", using each one's
 * "chance" property as its weight. For example, with chances 1 and 3 the sum is 4. A random 2.5
 * becomes 1.5 after the first item and -1.5 after the second, so the second is returned.
 */
using GalsaNia.Animations.Config;
using UnityEngine;
using System.Collections.Generic;

namespace GalsaNia.Animations
{
    public class SimpleAutoAnimationFilter: IAutoAnimationFilter
    {
        public AutoAnimationAnimConfig FilterAnimations(IEnumerable<AutoAnimationAnimConfig> animations, Vector3 forwardDir)
        {
            float chanceSum = 0;
            foreach (var anim in animations) {
                if (!anim.Properties.GetProperty<bool>("specialAnimation", false))
                    chanceSum += anim.Properties.GetProperty<float>("chance", 0f);
            }

            // Random.Range includes both ends. When no weights exist, chanceSum and random are 0.
            float random = Random.Range(0f, chanceSum);
            foreach (var anim in animations)
            {
                float chance = anim.Properties.GetProperty<float>("chance", 0f);
                bool specialAnimation = anim.Properties.GetProperty<bool>("specialAnimation", false);
                // Skipping zero weights keeps a random of 0 from picking an item with no chance.
                // With no weighted items the loop falls through to null.
                if (chance == 0 || specialAnimation)
                    continue;

                random -= chance;

                if (random <= 0)
                    return anim;
            }
            return null;
        }
    }
}
