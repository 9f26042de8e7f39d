// Stand-in for the Unity engine (not Unity's API): the host side that tests and the example drive.
// It steps frames, feeds the mouse and keys, sets the data folder, holds prefabs and clears the scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        private static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static Vector3 mouse;
        internal static bool mouseDown, mouseUp;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The folder Application.persistentDataPath names.</summary>
        public static string DataPath { get; set; } = System.IO.Path.GetTempPath();

        internal static void Register(GameObject g) { scene.Add(g); }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return scene.Where(g => !g.destroyed && !g.prefab).ToArray();
        }

        /// <summary>Takes an object and its children out of the scene as a prefab asset: no messages, not found, cloned active.</summary>
        public static GameObject Prefab(GameObject g)
        {
            g.prefab = true;
            return g;
        }

        /// <summary>Empties the scene, the input and the clock.</summary>
        public static void Clear()
        {
            scene.Clear();
            pendingDestroy.Clear();
            held.Clear();
            down.Clear();
            axes.Clear();
            mouseDown = mouseUp = false;
            mouse = Vector3.zero;
            Time.time = 0;
            Physics2D.touching.Clear();
            SceneManagement.SceneManager.loaded = null;
            Application.quitRequested = false;
        }

        /// <summary>The clip an AudioSource last played.</summary>
        public static AudioClip LastSound(AudioSource source) { return source.lastPlayed; }

        /// <summary>Whether Application.Quit was called since the last Clear.</summary>
        public static bool QuitRequested => Application.quitRequested;

        /// <summary>The build index of the scene SceneManager last finished loading.</summary>
        public static string LoadedScene => SceneManagement.SceneManager.loaded;

        public static void SetMouse(Vector2 world) { mouse = world; }
        public static void PressMouse() { mouseDown = true; }
        public static void ReleaseMouse() { mouseUp = true; }
        public static void PressKey(KeyCode k) { held.Add(k); down.Add(k); }
        public static void ReleaseKey(KeyCode k) { held.Remove(k); }
        public static void SetAxis(string axis, float value) { axes[axis] = value; }

        /// <summary>Presses a key for one frame.</summary>
        public static void Tap(KeyCode k)
        {
            PressKey(k);
            Frame();
            ReleaseKey(k);
        }

        public static void Seconds(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds / FrameTime); i > 0; i--) Frame();
        }

        public static void Frames(int n)
        {
            for (; n > 0; n--) Frame();
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToArray();
        }

        /// <summary>One frame: pending Start, the fixed step with its contacts, OnMouseDown, Update, coroutines, ended particle systems, destroys.</summary>
        public static void Frame()
        {
            Time.time += FrameTime;
            foreach (MonoBehaviour m in Behaviours())
                if (!m.destroyed && m.enabled && !m.started && m.gameObject.activeInHierarchy) { m.started = true; m.Send("Start"); }
            foreach (MonoBehaviour m in Behaviours())
                if (!m.destroyed && m.enabled && m.started) m.Send("FixedUpdate");
            Physics2D.Step(FrameTime);
            if (mouseDown)
            {
                Collider2D top = Physics2D.Colliders().Where(c => c.Contains(mouse))
                    .OrderBy(c => c.transform.position.z).FirstOrDefault();
                if (top != null)
                    foreach (MonoBehaviour m in top.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        m.Send("OnMouseDown"); // as in Unity, disabling a script stops only Start, Update and the like
            }
            foreach (MonoBehaviour m in Behaviours())
                if (!m.destroyed && m.enabled && m.started && m.gameObject.activeInHierarchy) m.Send("Update");
            foreach (MonoBehaviour m in scene.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                foreach (Coroutine c in m.coroutines.ToArray()) c.Advance();
                m.coroutines.RemoveAll(c => c.done);
            }
            foreach (ParticleSystem p in AllObjects().SelectMany(g => g.components.OfType<ParticleSystem>()).Where(p => Time.time >= p.endsAt).ToArray())
            {
                p.endsAt = float.PositiveInfinity;
                p.gameObject.SetActive(false);
            }
            SceneManagement.SceneManager.Tick();
            DestroyPending();
            mouseDown = mouseUp = false;
            down.Clear();
        }

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    if (o is GameObject g)
                    {
                        g.transform.parent?.children.Remove(g.transform);
                        MarkDestroyed(g);
                    }
                    else if (o is Component c && !(c is Transform))
                    {
                        c.destroyed = true;
                        c.gameObject.components.Remove(c);
                    }
                }
            }
            scene.RemoveAll(g => g.destroyed);
        }

        private static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Host.FrameTime;
        public static float fixedDeltaTime => Host.FrameTime;
    }

    public enum KeyCode
    {
        None, Space, Minus, Equals, Escape, Return,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mouse;
        public static bool GetKeyDown(KeyCode k) { return Host.down.Contains(k); }
        public static bool GetKey(KeyCode k) { return Host.held.Contains(k); }
        public static bool GetMouseButtonUp(int b) { return b == 0 && Host.mouseUp; }
        public static float GetAxisRaw(string axis) { return Host.axes.TryGetValue(axis, out float v) ? v : 0; }
    }

    public static class Application
    {
        public static string persistentDataPath => Host.DataPath;
        internal static bool quitRequested;
        public static void Quit() { quitRequested = true; }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode) { }
    }
}
