/*
 * Draws a ParticleSystem's particles as quads inside a UI canvas, running in edit mode too. Update
 * steps the simulation with unscaled time and marks the graphic dirty, so OnPopulateMesh rebuilds
 * the mesh each frame from the current particles.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(ParticleSystem))]
public class SparklingUIParticles : MaskableGraphic
{
    private int particleCount;
    private ParticleSystem.Particle[] particles;

    [SerializeField] private ParticleSystem particleSys;

    private Texture particleTexture;
    /// <summary>
    /// The UV rectangle as minimum x, y in x and y and maximum in z and w; here it covers the whole
    /// texture.
    /// </summary>
    private Vector4 particleUV =  new Vector4(0, 0, 1, 1);

    /// <summary>
    /// Reused for each particle; UIVertex is a struct, so AddUIVertexQuad gets copies of the
    /// values, not references.
    /// </summary>
    private UIVertex[] quad = new UIVertex[4];
    public override Texture mainTexture
    {
        get
        {
            return particleTexture;          
        }
    }

    protected override void OnPopulateMesh(VertexHelper vertexHelper)
    {
        vertexHelper.Clear();
        // Reallocated on each rebuild to the current count; GetParticles returns how many it
        // filled.
        particles = new ParticleSystem.Particle[particleSys.particleCount];
        particleCount = particleSys.GetParticles(particles);

        for (int particleIndex = 0; particleIndex < particleCount; particleIndex++)
        {
            // Half the size gives corner offsets: size 10 at (0, 0) makes corners (-5, -5) and (5,
            // 5).
            Vector3 halfSize = particles[particleIndex].GetCurrentSize3D(particleSys)*0.5f;

            quad[0] = UIVertex.simpleVert;
            quad[0].uv0 = new Vector2(particleUV.x, particleUV.y);

            quad[1] = UIVertex.simpleVert;
            quad[1].uv0 = new Vector2(particleUV.x, particleUV.w);

            quad[2] = UIVertex.simpleVert;
            quad[2].uv0 = new Vector2(particleUV.z, particleUV.w);

            quad[3] = UIVertex.simpleVert;
            quad[3].uv0 = new Vector2(particleUV.z, particleUV.y);

            Vector2 bottomLeft;

            // Only x and y are used and the quad is axis-aligned, so particle rotation and depth
            // are ignored.
            bottomLeft = new Vector2(particles[particleIndex].position.x - halfSize.x, particles[particleIndex].position.y - halfSize.y);
            var topRight = new Vector2(particles[particleIndex].position.x + halfSize.x, particles[particleIndex].position.y + halfSize.y);

            // Corners go bottom-left, top-left, top-right, bottom-right, matching the order of the
            // UVs above.
            quad[0].position = new Vector2(bottomLeft.x, bottomLeft.y);
            quad[1].position = new Vector2(bottomLeft.x, topRight.y);
            quad[2].position = new Vector2(topRight.x, topRight.y);
            quad[3].position = new Vector2(topRight.x, bottomLeft.y);

            quad[0].color = particles[particleIndex].GetCurrentColor(particleSys);
            quad[1].color = particles[particleIndex].GetCurrentColor(particleSys);
            quad[2].color = particles[particleIndex].GetCurrentColor(particleSys);
            quad[3].color = particles[particleIndex].GetCurrentColor(particleSys);

            vertexHelper.AddUIVertexQuad(quad);
        }
    }

    void Update()
    {
        // Unscaled delta keeps the effect running when the time scale is 0; no child systems, no
        // restart.
        particleSys.Simulate(Time.unscaledDeltaTime, false, false);
        // Marks layout, material and vertices dirty, so the canvas calls OnPopulateMesh again.
        SetAllDirty();
    }
}
