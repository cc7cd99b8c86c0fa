// Stand-in for Unity's asset types (UnityEngine): TextAsset holds real data; art (textures, sprites, materials, clips, fonts, meshes) is a blank placeholder.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 60f;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 2;
        public virtual int height { get; set; } = 2;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        internal Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { (pixels ??= new Color[width * height])[y * width + x] = color; }
        /// <summary>
        /// This does nothing here; the pixels stay only in memory. In Unity, Apply uploads the set
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) => new RenderTexture(width, height, depthBuffer);
        /// <summary>
        /// GetTemporary always makes a new texture, and releasing does nothing. Unity hands back
        /// released temporaries from a pool.
        /// </summary>
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot, name = "" };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here. Unity returns null when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        internal Material() { }
        public Material(Shader shader) { this.shader = shader; name = ""; }
        public Material(Material source) { shader = source.shader; props = new Dictionary<string, object>(source.props); name = source.name; }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public void SetColor(string name, Color value) { props[name] = value; }
        public Color GetColor(string name) => props.TryGetValue(name, out var v) ? (Color)v : Color.white;
        public void SetFloat(string name, float value) { props[name] = value; }
        public float GetFloat(string name) => props.TryGetValue(name, out var v) ? (float)v : 0f;
        internal override Object CloneAsset() => new Material(this);
    }

    public class Font : Object
    {
        public bool dynamic => true;
    }

    public class Mesh : Object { }
    public class RuntimeAnimatorController : Object { }
}
