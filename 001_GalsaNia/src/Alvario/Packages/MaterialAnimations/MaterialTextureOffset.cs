/*
 * Scales Speed by the sample and writes it to the main texture offset, or, when Value names a
 * property, to that vector's x and y.
 */
using UnityEngine;

namespace Alvario.Packages.MaterialAnimations
{
    public class MaterialTextureOffset : MaterialAnimator
    {
        [SerializeField]
        protected Vector2 Speed;
        
        private bool _useCustomProperty;

        protected override void Awake()
        {
            // Must be set before base.Awake, because that call already invokes Sample.
            _useCustomProperty = !string.IsNullOrEmpty(Value);
            base.Awake();
        }

        protected override void Sample(float sample)
        {
            if (!_useCustomProperty)
            {
                TheMaterial.mainTextureOffset = Speed * sample;
            }
            else
            {
                TheMaterial.SetVector(ValueHash, new Vector4(Speed.x * sample, Speed.y * sample, 0f, 0f));
            }
        }
    }
}
