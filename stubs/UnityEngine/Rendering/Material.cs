// Stand-in for UnityEngine.Material, MaterialPropertyBlock and Shader (Unity is not available here).
// They keep their values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> Known = new Dictionary<string, Shader>();

        // Any name is "found": there is no shader compiler behind it.
        public static Shader Find(string name)
        {
            // Unity's Shader.Find gives null for an unknown name; this stub makes and keeps a
            // shader for any name.
            if (!Known.TryGetValue(name, out var s)) Known[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        // The renderer this material is the private copy of (see Renderer.material).
        internal Renderer owner;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : "Material"; }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            foreach (var kv in source._colors) _colors[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) => _colors[name] = value;

        // An unset colour reads as transparent black.
        public Color GetColor(string name) => _colors.TryGetValue(name, out var c) ? c : new Color(0f, 0f, 0f, 0f);
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : new Color(0f, 0f, 0f, 0f);
    }
}
