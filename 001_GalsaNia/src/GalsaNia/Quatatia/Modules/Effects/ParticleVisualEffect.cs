/*
 * Tells the effect system, wrapped in an EffectMessage, which particle prefab to play and where:
 * the effect name, position, rotation and parent Transform, all fixed when the effect is built.
 */
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Effects
{
    /// <summary>
    /// The named particle prefab played at a position.
    /// </summary>
    public class ParticleVisualEffect : IVisualEffect
    {
        public ParticleVisualEffect(Vector3 position, Vector3 rotation, string effectName, Transform parent)
        {
            Position = position;
            Rotation = rotation;
            EffectName = effectName;
            Parent = parent;
        }

        public Vector3 Position { get; private set; }
        public Vector3 Rotation { get; private set; }
        public string EffectName { get; private set; }
        public Transform Parent { get; private set; }
    }
}
