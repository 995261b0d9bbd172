// Stand-in for Unity's rendering, for the scripts: renderers, materials, sprites, meshes, lights and
// text meshes as plain state holders. Nothing is drawn; Renderer.isVisible is the renderer's bounds
// (position ± lossyScale / 2) overlapping the main camera's view.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }

        // like Unity, the first read gives this renderer its own copy of the shared material
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.owner != this)
                {
                    // The copy keeps the source material's name, unlike Unity, which adds "
                    // (Instance)" to the name of a material it instances this way.
                    m_Material = m_Material == null ? new Material((Shader)null) : new Material(m_Material);
                    m_Material.owner = this;
                }
                return m_Material;
            }
        }

        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || cam == null) return false;
                Vector3 s = transform.lossyScale;
                return cam.InView(new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public void SetPosition(int index, Vector3 position)
        {
            // The array grows to fit any index here, unlike Unity, where SetPosition with an index
            // at or past positionCount is rejected with an error.
            if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class Material : Object
    {
        [System.NonSerialized] internal Renderer owner;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

        public Material(Shader shader)
        {
            this.shader = shader;
            colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            matrices = new Dictionary<string, Matrix4x4>(source.matrices);
        }

        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { Color c; return colors.TryGetValue(name, out c) ? c : default(Color); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public Vector4 GetVector(string name) { Vector4 v; return vectors.TryGetValue(name, out v) ? v : default(Vector4); }
        public void SetMatrix(string name, Matrix4x4 value) { matrices[name] = value; }
        public Matrix4x4 GetMatrix(string name) { Matrix4x4 m; return matrices.TryGetValue(name, out m) ? m : default(Matrix4x4); }
    }

    public class Shader : Object
    {
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    // nothing is drawn: Blit only records its last call
    public static class Graphics
    {
        internal static Material lastBlitMaterial;
        internal static RenderTexture lastBlitDestination;

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            lastBlitDestination = dest;
            lastBlitMaterial = mat;
        }
    }

    public sealed class Sprite : Object
    {
    }

    // like Unity, the arrays are copied in and out
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];
        Vector2[] m_Uv = new Vector2[0], m_Uv2 = new Vector2[0];

        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); } }
        public int[] triangles { get { return Copy(m_Triangles); } set { m_Triangles = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_Uv); } set { m_Uv = Copy(value); } }
        public Vector2[] uv2 { get { return Copy(m_Uv2); } set { m_Uv2 = Copy(value); } }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    public sealed class Font : Object
    {
        public Material material { get; set; }
    }

    public enum TextAnchor { MiddleCenter = 4, LowerLeft = 6 }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; }
        public Font font { get; set; }
        public TextAnchor anchor { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
