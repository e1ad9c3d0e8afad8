// Stand-in for Unity's rendering types (Renderer, SpriteRenderer, Mesh, Sprite, Texture, Material, Shader, GL, Graphics,
// Gizmos): inert data; nothing is drawn. Material floats and Shader ids work as in Unity.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    internal static class NameHash
    {
        public static int Of(string s) { unchecked { uint h = 2166136261; foreach (char c in s ?? "") h = (h ^ c) * 16777619; return (int)h; } }
    }

    /// <summary>Sorting layers are project settings; a name gets its id when first named ("Default" is 0).</summary>
    public struct SortingLayer
    {
        static readonly List<string> s_Names = new List<string> { "Default" };
        public static int NameToID(string name) { lock (s_Names) { int i = s_Names.IndexOf(name ?? "Default"); if (i < 0) { i = s_Names.Count; s_Names.Add(name); } return i; } }
        public static string IDToName(int id) { lock (s_Names) return id >= 0 && id < s_Names.Count ? s_Names[id] : null; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;
        public string sortingLayerName { get => SortingLayer.IDToName(sortingLayerID); set => sortingLayerID = SortingLayer.NameToID(value); }
        protected virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);
        public Bounds bounds
        {
            get
            {
                var b = LocalBounds; var s = transform.lossyScale;
                var c = transform.TransformPoint(b.center);
                // Rotation is ignored here: the size is only scaled by lossyScale, while Unity's
                // bounds encloses the rotated box and grows when the renderer turns.
                return new Bounds(c, new Vector3(Mathf.Abs(b.size.x * s.x), Mathf.Abs(b.size.y * s.y), Mathf.Abs(b.size.z * s.z)));
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        protected override Bounds LocalBounds => sprite == null ? base.LocalBounds : sprite.bounds;
    }

    public sealed class MeshRenderer : Renderer
    {
        protected override Bounds LocalBounds { get { var f = GetComponent<MeshFilter>(); return f == null || f.sharedMesh == null ? base.LocalBounds : f.sharedMesh.bounds; } }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's getter gives this filter its own copy of a shared mesh; this one returns
        /// sharedMesh itself, so edits reach every filter using it.
        /// </summary>
        public Mesh mesh { get => sharedMesh != null ? sharedMesh : sharedMesh = new Mesh(); set => sharedMesh = value; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0], uv2 = new Vector2[0];
        public Color32[] colors32 = new Color32[0];
        public Bounds bounds;
        public void MarkDynamic() { }
        /// <summary>
        /// Unity's UploadMeshData(true) makes the mesh unreadable afterwards; here the argument is
        /// ignored and the arrays stay readable.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode;
    }

    public sealed class Texture2D : Texture
    {
        Color[] _pixels; // made on first use
        Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
        Color[] Read() => _pixels ??= new Color[width * height];
        public Color[] GetPixels() => (Color[])Read().Clone();
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            var p = Read();
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) p[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }
        public void Apply() { }

        /// <summary>Takes a PNG's size; its pixels (art) stay blank. False if data is no PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage also decodes JPG, which gives false here; width and height are
            // read from the big-endian IHDR fields at offsets 16 and 20.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BE(data, 16); height = BE(data, 20); _pixels = null;
            return true;
        }

        /// <summary>A real PNG (RGBA, 8 bits) of the pixels.</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++) { Color32 c = Read()[y * width + x]; z.Write(new[] { c.r, c.g, c.b, c.a }); }
                }
            var png = new MemoryStream(); png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var hdr = new byte[13]; WriteBE(hdr, 0, width); WriteBE(hdr, 4, height); hdr[8] = 8; hdr[9] = 6;
            Chunk(png, "IHDR", hdr); Chunk(png, "IDAT", raw.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static int BE(byte[] b, int o) => b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3];
        static void WriteBE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[data.Length + 12]; WriteBE(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < b.Length - 4; i++) { crc ^= b[i]; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
            WriteBE(b, b.Length - 4, (int)~crc); s.Write(b);
        }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        /// <summary>
        /// Unity hands out pooled textures and ReleaseTemporary returns them to the pool; here
        /// every call makes a new texture and release does nothing.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        public Texture2D texture => m_Texture != null ? m_Texture : m_Texture = new Texture2D((int)rect.width, (int)rect.height);
        public Rect rect = new Rect(0, 0, 100, 100);
        public Rect textureRect => rect;
        public Vector2 pivot = new Vector2(50, 50);
        public float pixelsPerUnit = 100f;
        public Bounds bounds => new Bounds(new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        /// <summary>pivot is normalized (0..1) as in Unity; the sprite keeps it in pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { m_Texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Unity's ids stay fixed within a run but may differ between runs; here the id is a hash
        /// of the name, so it is the same on every run.
        /// </summary>
        public static int PropertyToID(string name) => NameHash.Of(name);
    }

    public class Material : Object
    {
        List<KeyValuePair<int, float>> _floats = new List<KeyValuePair<int, float>>(); // a List: Instantiate copies it
        public Shader shader;
        public Vector2 mainTextureScale = Vector2.one;
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int id, float value) { _floats.RemoveAll(p => p.Key == id); _floats.Add(new KeyValuePair<int, float>(id, value)); }
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int id) { foreach (var p in _floats) if (p.Key == id) return p.Value; return 0f; }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
