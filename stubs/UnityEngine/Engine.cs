// Stand-in for the game engine, not the engine: the host's frame loop, time, input, randomness and scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Active => scene.Where(o => o.activeSelf && !o.destroyed);

        internal static void Join(GameObject o) => scene.Add(o);

        // A prefab stays out of the scene: it is never started, updated or found.
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Each("Start", b => !b.started && (b.started = true));
                Each("FixedUpdate", b => b.started);
                foreach (var rb in Active.SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList())
                    if (rb.IsAwake() && rb.constraints != RigidbodyConstraints2D.FreezeAll)
                        rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
                Each("Update", b => b.started);
                Input.EndFrame();
                scene.RemoveAll(o => o.destroyed);
            }
        }

        public static void Reset()
        {
            scene.Clear();
            Input.EndFrame();
            Input.mousePosition = new Vector3(0, 0, 0);
            Time.timeScale = 1;
        }

        internal static void Unload()
        {
            foreach (var o in scene) o.destroyed = true;
            scene.Clear();
        }

        static void Each(string method, Func<MonoBehaviour, bool> which)
        {
            foreach (var b in Active.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
                if (b.gameObject.activeSelf && b.alive && b.enabled && which(b))
                    Call(b, method);
        }

        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Step ignores this, so a timeScale of 0 stops nothing here; in Unity it halts FixedUpdate
        /// and physics.
        /// </summary>
        public static float timeScale = 1;
        /// <summary>
        /// This is a constant here, unlike Unity's settable fixedDeltaTime; each Step frame moves
        /// bodies by exactly 0.02 s of velocity.
        /// </summary>
        public const float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { A, D, W, R, Space, Return, Mouse0, Mouse1 }

    // Down and up are true only in the frame after Press or Release.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static void Press(KeyCode key) => down.Add(key);
        public static void Release(KeyCode key) => up.Add(key);

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        // Both ends included.
        public static float Range(float min, float max) => (float)(min + (max - min) * (rng.Next(int.MaxValue) / (double)(int.MaxValue - 1)));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // The scene's objects go; there are no scene files to load in their place.
    public static class SceneManager
    {
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            Engine.Unload();
            active.name = sceneName;
        }
    }
}
