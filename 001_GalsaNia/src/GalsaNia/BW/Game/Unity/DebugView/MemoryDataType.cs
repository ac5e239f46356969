/*
 * Categories for grouping memory use in a debug view, with Other as the catch-all.
 */
using UnityEngine;

namespace GalsaNia.BW.Game.Unity.DebugView
{
    public enum MemoryDataType
    {
        Mesh,
        RenderTexture,
        Audio,
        AudioManager,
        Animation,
        Texture,
        Materials,
        Shader,
        AssetBundle,
        Script,
        GameObject,
        Components,
        ScriptableObject,
        Other
    }
}
