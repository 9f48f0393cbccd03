// Stands in for the Unity engine's renderers, materials, textures, colliders, cameras, animation, sound and particles:
// they keep what is set or played on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        [NonSerialized] Material own;
        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get => own ?? (own = shared = shared == null ? new Material((Shader)null) : new Material(shared));
            set => own = shared = value;
        }
        public Material sharedMaterial { get => shared ?? material; set { shared = value; own = null; } }
        // A unit quad at the object's place.
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always makes a new shader with the given name, so it never gives null. Unity's
        /// Shader.Find returns null for a name it does not know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
            props = new Dictionary<string, object>(source.props);
        }
        public void SetColor(string prop, Color c) => props[prop] = c;
        public void SetVector(string prop, Vector4 v) => props[prop] = v;
        public void SetFloat(string prop, float f) => props[prop] = f;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        // Keeps the size a PNG header gives.
        public bool LoadImage(byte[] data)
        {
            // Only PNG data passes this check, and no pixels are kept. Unity's LoadImage also
            // accepts JPG data and replaces the texture's contents.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public enum RenderTextureFormat { ARGB32 }
    public enum FilterMode { Bilinear = 1 }
    public enum CameraClearFlags { Color = 2, Depth = 3 }

    public class RenderTexture : Texture
    {
        public int anisoLevel;
        public FilterMode filterMode;
        public bool useMipMap;
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { this.width = width; this.height = height; }
        public bool Create() => true;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Vector3[] normals = new Vector3[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; normals = new Vector3[0]; }
        public Bounds bounds
        {
            get
            {
                if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                Vector3 lo = vertices[0], hi = vertices[0];
                foreach (var v in vertices)
                {
                    lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
                    hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }
    }

    public class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get => m ?? (m = new Mesh()); set => m = value; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public Vector3 extents { get => size * 0.5f; set => size = value * 2f; }
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags;
        public RenderTexture targetTexture;
        /// <summary>
        /// Gives the main camera at any time, whereas Unity's Camera.current is the camera now
        /// rendering and is null outside rendering.
        /// </summary>
        public static Camera current => main;
        public static Camera mainCamera => main;
        /// <summary>
        /// Besides the MainCamera tag, this also accepts an object named Main Camera and ignores
        /// whether its Camera is enabled. Under Host.Placeholders it may add a blank Camera to that
        /// object.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var g in Scene.Live())
                    if (g.activeInHierarchy && (g.tag == "MainCamera" || g.name == "Main Camera"))
                        return g.GetComponent<Camera>();
                return null;
            }
        }
        /// <summary>
        /// Every camera is treated as orthographic, unlike Unity. For example, orthographicSize 5
        /// on a 768-pixel-high screen gives 76.8 pixels per unit.
        /// </summary>
        float Scale => orthographicSize > 0 ? Screen.height / (2f * orthographicSize) : 1f;
        // 2D Toolkit's camera puts its position at the screen's bottom-left corner, Unity's at the centre
        Vector3 Center => GetComponent<tk2dCamera>() != null ? Vector3.zero : new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3(d.x * Scale, d.y * Scale, d.z) + Center;
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var d = p - Center;
            return transform.position + new Vector3(d.x / Scale, d.y / Scale, d.z);
        }
    }

    // Keeps the last clip played; a clip lasts one second of game time.
    public class Animation : Behaviour
    {
        public string playing;
        float startedAt;
        public bool Play() => Play(playing ?? "default");
        public bool Play(string name)
        {
            playing = name;
            startedAt = Time.time;
            return true;
        }
        public void Stop() => playing = null;
        public bool isPlaying => playing != null && Time.time - startedAt < 1f;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state;
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer) => state = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public int particleCount;
        public void Emit(int count) => particleCount += count;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public int particleCount;
        public void Emit() => particleCount++;
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default" };
        public static int NameToLayer(string name)
        {
            if (!layers.Contains(name)) layers.Add(name);
            // An unknown name is added as a new layer and its index is returned, where Unity
            // returns -1 for a layer that is not defined.
            return layers.IndexOf(name);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { }
}
