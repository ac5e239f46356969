// Stand-in for the Unity engine: textures (CPU pixels), materials (property bags), renderers, sprites.
// Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }

    public abstract class Texture : Object
    {
        public abstract int width { get; }
        public abstract int height { get; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>A w×h colour buffer, row-major from the bottom row; (0,0) is bottom-left.</summary>
    public class Texture2D : Texture
    {
        [SerializeField] int m_Width, m_Height;
        [SerializeField] TextureFormat m_Format;
        [SerializeField] Color[] m_Pixels;

        Texture2D() : this(1, 1) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Format = format;
            // Pixels are kept as full-precision Color whatever the format, and mipChain is
            // ignored. Unity stores pixels in the texture format, so a value read back there can
            // differ from the value set.
            m_Pixels = new Color[width * height];
        }

        public override int width => m_Width;
        public override int height => m_Height;
        public TextureFormat format => m_Format;

        int Index(int x, int y) => Wrap(y, m_Height) * m_Width + Wrap(x, m_Width);
        int Wrap(int i, int n) => wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(i, 0, n - 1) : (i % n + n) % n;

        /// <summary>Out-of-range coordinates repeat or clamp by wrapMode.</summary>
        public Color GetPixel(int x, int y) => m_Pixels[Index(x, y)];
        public void SetPixel(int x, int y, Color color) => m_Pixels[Index(x, y)] = color;
        public Color[] GetPixels() => (Color[])m_Pixels.Clone();

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("SetPixels: array size must be width*height");
            Array.Copy(colors, m_Pixels, colors.Length);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height) throw new ArgumentException("SetPixels: block does not fit the texture");
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("SetPixels: array too small for the block");
            for (var row = 0; row < blockHeight; row++)
                Array.Copy(colors, row * blockWidth, m_Pixels, (y + row) * m_Width + x, blockWidth);
        }

        /// <summary>Blends the four texels around (u·w−0.5, v·h−0.5), wrapped by wrapMode.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * m_Width - 0.5f, fy = v * m_Height - 0.5f;
            int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
            float tx = fx - x0, ty = fy - y0;
            var bottom = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            var top = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.LerpUnclamped(bottom, top, ty);
        }

        /// <summary>Uploads to the GPU in Unity; nothing to do here.</summary>
        public void Apply() { }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        Shader() { }

        /// <summary>A stable unique id per property name.</summary>
        public static int PropertyToID(string name)
        {
            lock (_ids)
            {
                if (!_ids.TryGetValue(name ?? "", out var id)) _ids[name ?? ""] = id = _ids.Count + 1;
                return id;
            }
        }

        /// <summary>
        /// Any name gives a new Shader in this stub. Unity returns null when no shader has that
        /// name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Keeps the properties set on it, keyed by Shader.PropertyToID.</summary>
    public class Material : Object
    {
        readonly Dictionary<int, object> _props = new Dictionary<int, object>();

        Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
            foreach (var p in source._props) _props[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public void SetColor(int nameID, Color value) => _props[nameID] = value;
        public void SetFloat(int nameID, float value) => _props[nameID] = value;
        public void SetVector(int nameID, Vector4 value) => _props[nameID] = value;
        public Color GetColor(int nameID) => _props.TryGetValue(nameID, out var v) && v is Color c ? c : default(Color);
        public float GetFloat(int nameID) => _props.TryGetValue(nameID, out var v) && v is float f ? f : 0f;
        public Vector4 GetVector(int nameID) => _props.TryGetValue(nameID, out var v) && v is Vector4 c ? c : default(Vector4);
        internal override Object CloneAsset() => new Material(this) { name = name + "(Clone)" };
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        bool _instanced;

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; _instanced = false; } }

        /// <summary>This renderer's own material: the first read copies sharedMaterial.</summary>
        public Material material
        {
            get
            {
                if (!_instanced && m_Material != null) m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                _instanced = true;
                return m_Material;
            }
            set { m_Material = value; _instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class CanvasRenderer : Component { }

    /// <summary>An opaque image asset (placeholders come from Resources.Load).</summary>
    public sealed class Sprite : Object
    {
        /// <summary>
        /// This Sprite has no texture or rect, unlike Unity's Sprite.
        /// </summary>
        Sprite() { }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Vector4 tangent;
        public Color32 color;
        public Vector2 uv0;

        public static UIVertex simpleVert => new UIVertex
        {
            normal = new Vector3(0, 0, -1), tangent = new Vector4(1, 0, 0, -1), color = new Color32(255, 255, 255, 255)
        };
    }

    /// <summary>
    /// A perspective camera looking along its forward axis. main is the first enabled camera in the
    /// scene (the stand-in has no tags).
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (var go in Engine.Objects)
                    if (go.Alive && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>Pixels from the bottom left of the screen; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var scale = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(Screen.width / 2f + p.x * scale / p.z, Screen.height / 2f + p.y * scale / p.z, p.z);
        }
    }
}
