// Stand-in for Unity's assets and plain renderer, audio, animation and camera components: they keep what is set and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Textures, materials and components hold whatever is set on them and answer from those
    /// values, and cameras map points with orthographic arithmetic on the screen size; the notes
    /// below mark where a result differs from Unity's.
    /// </summary>
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; }
    }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default = 7 }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Out-of-range coordinates are always clamped here, while Unity clamps or wraps them by
        /// the wrap mode: with its default Repeat, x = -1 reads the last column, not the first.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        public void SetPixels(Color[] colors) { if (colors.Length == pixels.Length) pixels = (Color[])colors.Clone(); }
        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public byte[] EncodeToPNG() => new byte[0];
        /// <summary>
        /// Any non-null data returns true and leaves size and pixels unchanged; Unity decodes the
        /// image, resizes the texture to it and returns false on bad data.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null;
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) => ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count + 1;
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; values = new Dictionary<int, object>(source.values); }
        public Shader shader { get; set; }
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int id, float value) => values[id] = value;
        public float GetFloat(int id) => values.TryGetValue(id, out var v) ? (float)v : 0f;
        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;
        public Texture GetTexture(string name) => values.TryGetValue(Shader.PropertyToID(name), out var v) ? (Texture)v : null;
    }

    /// <summary>A placeholder sound: three minutes of silence, so what waits for a song's end waits as for a real one.</summary>
    public class AudioClip : Object
    {
        public float length { get; set; } = 180f;
        public int samples { get; set; } = 180 * 44100;
    }
    public class Font : Object { }
    public class AssetBundle : Object
    {
        /// <summary>No bundles ship with the stand-in: the request ends at once with none.</summary>
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { var request = new AssetBundleCreateRequest(); request.Finish(); return request; }
    }
    public class AssetBundleCreateRequest : AsyncOperation { }
    public class RuntimeAnimatorController : Object { }
    public class AnimatorOverrideController : RuntimeAnimatorController { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
    public class MeshRenderer : Renderer { }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Any camera found counts here, not only Unity's first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5.4f;
        public float fieldOfView { get; set; } = 60f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float depth { get; set; }
        public RenderTexture targetTexture { get; set; }
        public void Render() { }
        float Aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Always orthographic around the position, ignoring rotation, the orthographic flag and
        /// fieldOfView, so a rotated or perspective camera maps points unlike Unity; size 5.4 on a
        /// 1920x1080 screen puts viewport (1, 1) at 9.6 right and 5.4 up.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - 0.5f) * 2 * orthographicSize * Aspect, (p.y - 0.5f) * 2 * orthographicSize, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p) { var d = p - transform.position; return new Vector3(d.x / (2 * orthographicSize * Aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        public Vector3 WorldToScreenPoint(Vector3 p) { var v = WorldToViewportPoint(p); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
    }

    public struct RaycastHit { }
    public struct Ray { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }
        bool playing, paused;
        public bool isPlaying => playing && !paused;
        public void Play() { playing = clip != null; paused = false; time = 0; }
        /// <summary>
        /// The delay is ignored and playback starts at once; in Unity the delay counts samples.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void Stop() { playing = paused = false; time = 0; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public int timeSamples => clip != null && clip.length > 0 ? (int)(time / clip.length * clip.samples) : 0;
    }
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        /// <summary>
        /// string.GetHashCode varies between processes on .NET Core, while Unity's hash of a name
        /// is fixed.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        T Get<T>(int id) => parameters.TryGetValue(id, out var v) ? (T)v : default;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => parameters[id] = true;
        public void SetBool(string name, bool v) => parameters[StringToHash(name)] = v;
        public void SetBool(int id, bool v) => parameters[id] = v;
        public bool GetBool(string name) => Get<bool>(StringToHash(name));
        public bool GetBool(int id) => Get<bool>(id);
        public void SetFloat(string name, float v) => parameters[StringToHash(name)] = v;
        public void SetFloat(int id, float v) => parameters[id] = v;
        public float GetFloat(string name) => Get<float>(StringToHash(name));
        public string currentState { get; private set; }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) => currentState = stateName;
        public void Play(int stateHash, int layer = -1, float normalizedTime = 0) => currentState = stateHash.ToString();
        public void Rebind() { parameters.Clear(); currentState = null; }
        public void StopPlayback() { }
    }

    public sealed class ParticleSystem : Component
    {
        int maxParticles = 1000;
        bool emissionEnabled = true;
        float rateOverTime = 10;
        bool playing;
        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Play(bool withChildren) => playing = true;
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => playing = false;
        public void Clear() { }
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);

        /// <summary>Like Unity's modules: a view whose setters write through to the system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public int maxParticles { get => system.maxParticles; set => system.maxParticles = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => system.rateOverTime; set => system.rateOverTime = value.constant; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve { constant = constant };
            public static implicit operator float(MinMaxCurve curve) => curve.constant;
        }
    }

    public sealed class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local);
            return rect.rect.Contains(local);
        }
        /// <summary>
        /// Always returns true; Unity returns false when the point's ray misses the rectangle's
        /// plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object { }
}

namespace UnityEngine.PlayerLoop
{
    public struct Update { }
}
