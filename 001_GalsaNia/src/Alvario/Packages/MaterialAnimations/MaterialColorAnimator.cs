/*
 * Sets the colour property by lerping from StartValue to EndValue with the sample; Color.Lerp
 * clamps the sample to 0..1.
 */
using UnityEngine;

namespace Alvario.Packages.MaterialAnimations
{
    public class MaterialColorAnimator : MaterialAnimator
    {
        [SerializeField]
        protected Color StartValue;

        [SerializeField]
        protected Color EndValue;
        
        protected override void Sample(float sample)
        {
            TheMaterial.SetColor(ValueHash, Color.Lerp(StartValue, EndValue, sample));
        }
    }
}
