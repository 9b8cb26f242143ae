// Stand-in for Unity (UnityEngine): renderers, materials, textures and other assets, state only; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = new Material[0];

        public bool enabled = true;

        /// <summary>
        /// Unity returns the world-space box around the rendered mesh, but this stub always returns
        /// a zero-size box centred on the transform's position.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material material
        {
            get
            {
                if (mats.Length == 0) mats = new Material[1];
                return mats[0] = Own(mats[0]);
            }
            set
            {
                if (mats.Length == 0) mats = new Material[1];
                mats[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++) mats[i] = Own(mats[i]);
                return (Material[])mats.Clone();
            }
            set { mats = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        Material Own(Material m)
        {
            if ((object)m == null) return new Material { owner = this };
            if ((object)m.owner == this) return m;
            return new Material(m) { name = m.name + " (Instance)", owner = this };
        }
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogDensity;
        public static float fogStartDistance;
        public static float fogEndDistance = 300f;
        public static Color ambientLight;
    }

    public static class StaticBatchingUtility
    {
        /// <summary>
        /// The body is empty, so nothing is combined, unlike Unity, which merges the static meshes
        /// under the root into batches.
        /// </summary>
        public static void Combine(GameObject staticBatchRoot) { }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public float startWidth = 1f;
        public float endWidth = 1f;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        float startWidth = 1f;
        float endWidth = 1f;

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class ParticleSystem : Component
    {
        bool playing = true;

        public bool enableEmission = true;

        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        internal Shader() { }

        /// <summary>
        /// Unity returns null for a shader name it cannot find, but this stub creates and caches a
        /// shader for any name. Every lookup succeeds, and repeated calls with the same name return
        /// the same instance.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (found)
            {
                Shader shader;
                if (!found.TryGetValue(name, out shader)) found[name] = shader = new Shader { name = name };
                return shader;
            }
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        Material self;
        internal Renderer owner;

        public Shader shader;

        internal Material() { self = this; name = string.Empty; }

        public Material(Shader shader) : this() { this.shader = shader; }

        public Material(Material source) : this()
        {
            props = new Dictionary<string, object>(source.Props);
            shader = source.shader;
            name = source.name;
        }

        Dictionary<string, object> Props
        {
            get
            {
                if (!ReferenceEquals(self, this))
                {
                    props = new Dictionary<string, object>(props);
                    self = this;
                    owner = null;
                }
                return props;
            }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string propertyName) { return Props.ContainsKey(propertyName); }

        public void SetFloat(string propertyName, float value) { Props[propertyName] = value; }
        public void SetColor(string propertyName, Color value) { Props[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { Props[propertyName] = value; }

        public float GetFloat(string propertyName) { object v; return Props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
        public Color GetColor(string propertyName) { object v; return Props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : default(Color); }
        public Texture GetTexture(string propertyName) { object v; Props.TryGetValue(propertyName, out v); return v as Texture; }
    }

    public class Texture : Object
    {
        internal int w, h;

        public virtual int width { get { return w; } }
        public virtual int height { get { return h; } }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }

        public Texture2D(int width, int height) { w = width; h = height; name = string.Empty; }

        /// <summary>
        /// SetPixels and Apply do nothing here, whereas Unity stores the colours and uploads them
        /// to the GPU. Pixels set through this stub cannot be read back.
        /// </summary>
        public void SetPixels(Color[] colors) { }

        public void Apply() { }

        internal void Reset(int width, int height)
        {
            w = width;
            h = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y), name = string.Empty };
        }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        byte[] data;

        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); name = string.Empty; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return (byte[])data.Clone(); } }
    }

    public class AssetBundle : Object { }

    public class AudioClip : Object
    {
        internal AudioClip() { }

        /// <summary>
        /// The length is always 0 here instead of the clip's duration in seconds. As a result,
        /// AudioSource.isPlaying stays true after Play only while loop is set.
        /// </summary>
        public float length { get { return 0f; } }
        public bool isReadyToPlay { get { return true; } }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() { playing = false; }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name;
        public float time;
        public float speed = 1f;
        public bool enabled;
        public WrapMode wrapMode;

        public float length { get { return 0f; } }

        public static implicit operator bool(AnimationState state) { return (object)state != null; }

        internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState current;
        bool playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state) && m_gameObject.authored) states[name] = state = new AnimationState { name = name };
                return state;
            }
        }

        public bool isPlaying { get { return playing; } }

        public bool Play() { return current != null && Play(current.name); }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in states.Values) s.enabled = false;
            current = state;
            current.enabled = true;
            playing = true;
            return true;
        }

        /// <summary>
        /// The fade length is ignored, and the new state starts at once with all others disabled,
        /// whereas Unity blends between them over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }

        public void Stop()
        {
            foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; }
            playing = false;
        }

        internal override void ResetCopy(GameObject go)
        {
            base.ResetCopy(go);
            Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> p in states) copy[p.Key] = p.Value.Copy();
            states = copy;
            current = current != null ? states[current.name] : null;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal RuntimeAnimatorController() { }
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        public AnimatorCullingMode cullingMode;
        public bool applyRootMotion;

        /// <summary>
        /// Play and SetFloat have empty bodies and do nothing here, unlike Unity's Animator, which
        /// switches state and sets the parameter.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public void SetFloat(string name, float value) { }
    }
}
