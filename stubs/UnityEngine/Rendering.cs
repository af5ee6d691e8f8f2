// Stand-in for UnityEngine rendering types: Shader, Material, Renderer, Camera, Canvas, GL, RenderTexture, ParticleSystem, Collider.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Global values are discarded here; the engine stores them for every shader.
        /// </summary>
        public static void SetGlobalFloat(string pName, float pValue) { }
        public static void SetGlobalInt(string pName, int pValue) { }
        /// <summary>
        /// Any name gives a new shader here, even an unknown one, where the engine returns null.
        /// </summary>
        public static Shader Find(string pName) => new Shader { name = pName };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        public Shader shader;
        public Color color;

        public Material(Shader pShader) { shader = pShader; name = pShader?.name; }
        public Material(Material pSource) : this(pSource.shader) { color = pSource.color; name = pSource.name; _props = new Dictionary<string, object>(pSource._props); }
        public void SetColor(string pName, Color pValue) => _props[pName] = pValue;
        public int GetInt(string pName) => _props.TryGetValue(pName, out object v) && v is int i ? i : 0;
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] _shared = { new Material(Shader.Find("Standard")) };
        [NonSerialized] private Material[] _own;

        // As in the engine, reading materials gives this renderer its own copies, so a clone never paints its prefab.
        public Material[] materials => _own ?? (_own = Array.ConvertAll(_shared, m => new Material(m)));
        public Material material => materials[0];
    }

    public class MeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class RenderTexture : Object { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Matrix4x4 projectionMatrix = Matrix4x4.identity;
        public void ResetWorldToCameraMatrix() { }
        public void ResetProjectionMatrix() => projectionMatrix = Matrix4x4.identity;
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public static class GL
    {
        public static bool invertCulling { get; set; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }
}
