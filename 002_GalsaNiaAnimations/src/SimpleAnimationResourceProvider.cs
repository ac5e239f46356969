/*
 * Serves clips from a list set on the component, matching a clip's name to the config's Name. The
 * "async" load finishes at once by calling back within the same call.
 */
using GalsaNia.Animations.Config;
using UnityEngine;
using System.Collections.Generic;

namespace GalsaNia.Animations
{
    public class SimpleAnimationResourceProvider : MonoBehaviour, IAnimationResourceProvider
    {
        public List<AnimationClip> clips;

        public bool HasAnimation(AutoAnimationAnimConfig animation)
        {
            return clips.Exists(clip => clip != null && clip.name == animation.Name);
        }

        public AnimationClip GetAnimation(AutoAnimationAnimConfig animation)
        {
            // Returns the first clip with a matching name, or null if none matches.
            return clips.Find(c => c != null && c.name == animation.Name);
        }

        public void LoadAnimationAsync(AutoAnimationAnimConfig animation, AnimationLoadedCallback onComplete)
        {
            AnimationClip clip = GetAnimation(animation);
            // The callback runs before this method returns and may receive null.
            onComplete(clip);
        }
    }
}
