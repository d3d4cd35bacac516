// Stand-in for Unity's textures, materials, renderers, lights, sounds, animations, movies, meshes and
// terrain (UnityEngine), and for the image effects GlowEffect, NoiseEffect and BlurEffect. Nothing is
// drawn or heard: each holds and returns what the scripts set. Written for these scripts, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        /// <summary>
        /// A texture that is not a Texture2D reports width and height 0 here, where Unity gives its
        /// real pixel size.
        /// </summary>
        public virtual int width { get { return 0; } }
        public virtual int height { get { return 0; } }
    }

    public class Texture2D : Texture
    {
        readonly int w, h;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[width * height];
        }

        public override int width { get { return w; } }
        public override int height { get { return h; } }

        public Color GetPixel(int x, int y)
        {
            return pixels[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < w && y >= 0 && y < h) pixels[y * w + x] = color;
        }
    }

    public class MovieTexture : Texture
    {
        public bool loop;
        public bool isPlaying;
        public bool isReadyToPlay = true;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class WWW
    {
        public string url;
        public MovieTexture movie;

        public WWW(string url)
        {
            this.url = url;
            // No request is made: the movie exists at once and is ready to play, whereas Unity's
            // WWW downloads the url first.
            movie = new MovieTexture { name = url };
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            // Only _MainTex is kept and any other property name is ignored, whereas Unity's
            // Material stores the texture under any texture property its shader has.
            if (propertyName == "_MainTex") mainTexture = texture;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
        public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0); }
        public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(1, 1); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        Material instance;

        // Like the engine: the first read of material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (instance == null) instance = new Material(sharedMaterial);
                return instance;
            }
            set { instance = value; }
        }

        internal override void OnCloned() { instance = null; }
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public class LensFlare : Behaviour { }

    public class Projector : Behaviour
    {
        public float orthographicSize = 2;
    }

    public class AudioClip : Object
    {
        public float length = 1;
        public bool isReadyToPlay = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        float startTime;
        bool playing;

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        /// <summary>
        /// The body is empty, so nothing plays here, while Unity plays the clip once alongside
        /// whatever is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }

        public bool isPlaying { get { return playing && (loop || Time.time - startTime < clip.length); } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public float length;
        public float time;
        public bool enabled;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        List<string> order = new List<string>();

        public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (!states.ContainsKey(newName)) order.Add(newName);
            states[newName] = new AnimationState { name = newName, length = clip.length };
        }

        public bool Play() { return order.Count > 0 && Play(order[0]); }

        public bool Play(string name)
        {
            AnimationState played = this[name];
            if (played == null) return false;
            foreach (AnimationState s in states.Values) s.enabled = s == played;
            played.time = 0;
            return true;
        }

        /// <summary>
        /// There is no fade: the clip switches at once, where Unity blends over fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }

        public void Rewind()
        {
            foreach (AnimationState s in states.Values) s.time = 0;
        }

        internal override void OnCloned()
        {
            Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> kv in states)
                copy[kv.Key] = new AnimationState { name = kv.Value.name, length = kv.Value.length };
            states = copy;
            order = new List<string>(order);
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    // A flat terrain: its surface is the top of the box collider on the same object.
    public class Terrain : Component
    {
        public float SampleHeight(Vector3 worldPosition)
        {
            // worldPosition is ignored, where Unity reads the terrain's heightmap under that
            // point.
            return collider.bounds.max.y - transform.position.y;
        }
    }
}

public class GlowEffect : UnityEngine.MonoBehaviour { }

public class NoiseEffect : UnityEngine.MonoBehaviour { }

public class BlurEffect : UnityEngine.MonoBehaviour
{
    public int iterations = 3;
    public float blurSpread = 0.6f;
}
