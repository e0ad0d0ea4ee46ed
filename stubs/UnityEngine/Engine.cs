// Stand-in for the Unity engine (UnityEngine): the frame loop that the start drives, input, screen,
// camera, sprites, 2D triggers and scene loading, plain and without a renderer. It is not Unity; it
// holds what the game's scripts and the start call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in: the objects, the scenes the start registers and the frame
    /// loop it runs.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        internal static string activeScene;
        internal static string pendingScene;
        internal static double time;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The running scene's objects, in creation order; prefabs and effects kept as assets are
        /// left out.
        /// </summary>
        public static IEnumerable<GameObject> scene => objects.Where(o => !o.asset);

        /// <summary>
        /// Keeps an object and its children out of the running scene, as a prefab asset.
        /// </summary>
        public static void ToAsset(GameObject prefab)
        {
            foreach (var o in objects.Where(o => o.transform.IsChildOf(prefab.transform)))
            {
                o.asset = true;
            }
        }

        internal static List<T> Live<T>() => scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                method = methods[key] = key.Item1.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            }
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
        }

        /// <summary>
        /// Runs one frame of dt seconds: Starts, triggers, Updates, due Invokes, OnPreCull, then
        /// the Destroys and a scene load asked for during the frame. The input lasts this frame.
        /// </summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            time += dt;
            StartNew();
            Triggers();
            foreach (var behaviour in Live<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            var due = invokes.Where(i => i.time <= Time.time).ToList();
            invokes.RemoveAll(i => i.time <= Time.time);
            foreach (var (target, method, _) in due.Where(i => !i.target.gameObject.destroyed))
            {
                Call(target, method);
            }
            foreach (var camera in Live<Camera>())
            {
                camera.gameObject.SendMessage("OnPreCull", null);
            }
            foreach (var (target, _) in destroys.Where(d => d.time <= Time.time).ToList())
            {
                foreach (var o in objects.Where(o => o.transform.IsChildOf(target.transform)))
                {
                    o.destroyed = true;
                }
                objects.RemoveAll(o => o.destroyed);
            }
            destroys.RemoveAll(d => d.time <= Time.time);
            Input.mouseDown = false;
            Input.key = KeyCode.None;
            if (pendingScene != null)
            {
                LoadPending();
            }
        }

        static void StartNew()
        {
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        /// <summary>
        /// Sends OnTriggerEnter2D to both objects when two enabled circles, one a trigger, begin to
        /// overlap.
        /// </summary>
        static void Triggers()
        {
            var colliders = Live<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)
                        || Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                    }
                }
            }
            touching = now;
        }

        /// <summary>
        /// Destroys every object, builds the registered scene again and starts it.
        /// </summary>
        static void LoadPending()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            activeScene = pendingScene;
            pendingScene = null;
            scenes[activeScene]();
            StartNew();
        }
    }

    public static class Time
    {
        public static float deltaTime;

        public static float time => (float)Engine.time;
    }

    public enum KeyCode
    {
        None, R
    }

    /// <summary>
    /// What the start sets for one frame: the mouse position, a left click, a key.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown;
        public static KeyCode key;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetKeyDown(KeyCode code) => code != KeyCode.None && key == code;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        public static bool isEditor => false;

        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class GL
    {
        /// <summary>
        /// Nothing is drawn: there is no renderer.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
        public int sortingOrder;
    }

    /// <summary>
    /// A circle of radius about the object's position.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    /// <summary>
    /// An orthographic camera drawing into rect, a part of the screen from 0 to 1.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        float pixelWidth => rect.width * Screen.width;

        float pixelHeight => rect.height * Screen.height;

        float halfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + ((p.x - rect.x * Screen.width) / pixelWidth * 2f - 1f) * halfWidth,
                c.y + ((p.y - rect.y * Screen.height) / pixelHeight * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(rect.x * Screen.width + ((p.x - c.x) / halfWidth + 1f) / 2f * pixelWidth,
                rect.y * Screen.height + ((p.y - c.y) / orthographicSize + 1f) / 2f * pixelHeight, p.z - c.z);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The scene that the start registered under this name is built again at the end of the
        /// frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public Action onClick;
    }
}
