/*
 * Binds the animation to a shader property and a material. Awake turns Value into a property id
 * and, when no material is assigned, takes the renderer's material and marks it as owned. It then
 * runs the base setup and applies the start value at once. OnDestroy destroys only a material
 * taken this way.
 */
using System;
using UnityEngine;
using Random = System.Random;

namespace Alvario.Packages.MaterialAnimations
{
    public abstract class MaterialAnimator : BaseAnimator
    {
        [SerializeField]
        public Material TheMaterial;

        protected int ValueHash;
        protected bool UsesSharedMaterial = true;
        
        protected override void Awake()
        {
            ValueHash = Shader.PropertyToID(Value);
            if (TheMaterial == null)
            {
                var renderer = GetComponent<Renderer>();
                if (renderer == null)
                {
                    throw new NullReferenceException("You have no material assigned to material animator but there is also no renderer component on the gameObject!");    
                }
                
                // Unity's renderer.material gives a per-renderer instance, which is why
                // UsesSharedMaterial turns false and OnDestroy destroys it.
                TheMaterial = renderer.material;
                UsesSharedMaterial = false;
            }
            base.Awake();

            // Shows the start state before the first Update: raw 1 when inverse, else 0, not
            // passed through Curve.
            Sample(PlayInverse ? 1 : 0);
        }

        protected virtual void OnDestroy()
        {
            if (!UsesSharedMaterial)
            {
                Destroy(TheMaterial);
            }
        }
    }
}
