// Stand-in for the Unity engine (not Unity's code): renderers, sound, animation, camera and assets.
// Headless: nothing is drawn or played; each holds what the scripts set and read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
        public void SetTexture(string name, Texture2D tex) { textures[name] = tex; }
    }

    /// <summary>Real pixels, opaque white until set; coordinates outside the size wrap round (Repeat).</summary>
    public class Texture2D : Object
    {
        private readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            System.Array.Fill(pixels, Color.white);
        }

        private int Index(int x, int y)
        {
            x = ((x % width) + width) % width;
            y = ((y % height) + height) % height;
            return y * width + x;
        }

        public void SetPixel(int x, int y, Color c) { pixels[Index(x, y)] = c; }
        public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
        public void Apply() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth;
        public Color startColor = Color.white, endColor = Color.white;
        public readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        internal AudioClip lastPlayed;
        public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    /// <summary>With loop off, the system ends after its duration (5 s) and disables its object.</summary>
    public class ParticleSystem : Component
    {
        private bool _loop = true;
        internal float endsAt = float.PositiveInfinity;
        public Color startColor = Color.white;

        public bool loop
        {
            get { return _loop; }
            set { _loop = value; endsAt = value ? float.PositiveInfinity : Time.time + 5; }
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera on the object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Host.AllObjects())
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c) return c;
                return null;
            }
        }

        /// <summary>Identity on x and y: screen and world share units in this stand-in.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x, p.y, transform.position.z); }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        internal string scene;
    }

    public static class SceneManager
    {
        internal static AsyncOperation loading;
        internal static string loaded;

        /// <summary>Loads over a few frames: progress stops at 0.9 until activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            loading = new AsyncOperation { scene = sceneBuildIndex.ToString() };
            return loading;
        }

        internal static void Tick()
        {
            if (loading == null) return;
            loading.progress = Mathf.Min(0.9f, loading.progress + 0.1f);
            if (loading.progress >= 0.9f && loading.allowSceneActivation)
            {
                loading.progress = 1;
                loading.isDone = true;
                loaded = loading.scene;
                loading = null;
            }
        }
    }
}
