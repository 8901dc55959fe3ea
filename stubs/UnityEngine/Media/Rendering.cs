// Stand-in for Unity's engine (materials, shaders, renderers, gizmos, render settings): written from the project's callers, not Unity's code.
// Nothing is drawn: these keep the state the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader by name. Keywords and global values are kept, as the engine would hand them to every shader.</summary>
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly HashSet<string> keywords = new HashSet<string>();
        static readonly Dictionary<string, float> globalFloats = new Dictionary<string, float>();
        static readonly Dictionary<string, Vector4[]> globalVectorArrays = new Dictionary<string, Vector4[]>();

        Shader() { }

        /// <summary>The same shader each time for a name (there are no shader files to miss).</summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader)) shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }

        public static void SetGlobalFloat(string name, float value) { globalFloats[name] = value; }

        /// <summary>Keeps a copy of the values, as they are uploaded at the call.</summary>
        public static void SetGlobalVectorArray(string name, Vector4[] values) { globalVectorArrays[name] = (Vector4[])values.Clone(); }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
            color = Color.white;
        }

        /// <summary>A copy of another material's shader and values.</summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Shader shader { get; set; }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
    }

    /// <summary>
    /// Draws nothing; visible while enabled on an active object. material gives this renderer its own
    /// copy of the shared material on first use, as in Unity; with none set it starts from a plain one
    /// (Unity's primitives come with the default material).
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool ownsMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                ownsMaterial = false;
            }
        }

        public Material material
        {
            get
            {
                if (!ownsMaterial || m_Material == null)
                {
                    Material source = m_Material != null ? m_Material : new Material(Shader.Find("Standard")) { name = "Default-Material" };
                    m_Material = new Material(source) { name = source.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                ownsMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Editor drawing: nothing is drawn; the colour is kept.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    // The scripts name this namespace only in using lines.
    public enum ShadowCastingMode { }
}
