/*
 * Sets the float property linearly and unclamped: start 0, end 10 and a curve output of 1.2 give
 * 12.
 */
using UnityEngine;

namespace Alvario.Packages.MaterialAnimations
{
    public class MaterialFloatAnimator : MaterialAnimator
    {
        [SerializeField]
        protected float StartValue;

        [SerializeField]
        protected float EndValue;
        
        protected override void Sample(float sample)
        {
            TheMaterial.SetFloat(ValueHash, StartValue + (EndValue - StartValue) * sample);
        }
    }
}
