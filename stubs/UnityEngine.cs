// Stand-in for the Unity engine: the members that src/ calls, written from those callers, and the
// frame loop that the host (example/) drives. No rendering and no physics.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion { }

    public class Object
    {
        public string name;

        /// <summary>Copies the object, its tag and each of its components into the running scene.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var c in original.components.Where(c => !(c is Transform)))
                copy.components.Add(c.CopyTo(copy));
            return copy;
        }

        /// <summary>
        /// Removes only a GameObject, at once and without calling OnDestroy; for any other Object
        /// the cast gives null and nothing is removed, while Unity also destroys components, defers
        /// destruction to the end of the frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj) => Engine.scene.Remove(obj as GameObject);

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        /// <summary>A new object joins the running scene; the host takes prefabs out again.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Builds the component with new and calls no Awake, which Unity calls during
            // AddComponent on an active object.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Any tag string is accepted here; Unity throws for a tag not defined in the Tag Manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.activeSelf && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        /// <summary>
        /// Always moves in world space, while Unity's default Translate moves relative to the
        /// object's rotation.
        /// </summary>
        public void Translate(Vector3 translation) => position = position + translation;
    }

    public class MonoBehaviour : Component
    {
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add((this, methodName, Engine.clock + time, repeatRate));
    }

    /// <summary>The host's side of the stand-in: the scenes by build index, and the frame loop.</summary>
    public static class Engine
    {
        public static List<System.Action> scenes = new List<System.Action>();
        public static List<GameObject> scene = new List<GameObject>();
        public static int active, next = -1;
        public static bool quit;
        internal static double clock;
        internal static List<(MonoBehaviour b, string method, double due, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        /// <summary>Unloads the running scene, calling OnDestroy on its behaviours, then builds the next.</summary>
        public static void Load(int buildIndex)
        {
            foreach (var b in scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                Call(b, "OnDestroy");
            scene.Clear();
            invokes.Clear();
            active = buildIndex;
            next = -1;
            scenes[buildIndex]();
        }

        /// <summary>Start for each new behaviour of an active object, then Update, then the invokes
        /// that fall due, then a requested scene load.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            var behaviours = scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours)
                if (started.Add(b))
                    Call(b, "Start");
            foreach (var b in behaviours)
                Call(b, "Update");
            clock += Time.deltaTime;
            for (int i = 0; i < invokes.Count; i++)
            {
                var v = invokes[i];
                if (v.due > clock + 1e-4)
                    continue;
                invokes[i] = (v.b, v.method, v.due + v.rate, v.rate);
                Call(v.b, v.method);
            }
            if (next >= 0)
                Load(next);
        }

        static void Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { Space, Escape }
    public enum TouchPhase { Began }
    public struct Touch { public TouchPhase phase; }

    /// <summary>Set by the host for each frame.</summary>
    public static class Input
    {
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 acceleration, mousePosition;
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        /// <summary>
        /// True on every frame the key is in keys, while Unity reports only the first frame after
        /// the press.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Adds the force straight to velocity, as an impulse on a mass of 1; nothing else here,
        /// such as gravity or collisions, changes velocity, unlike Unity.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + force;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled;
        public Material sharedMaterial;
    }

    public class AudioSource : Component
    {
        bool paused;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = paused = false; }
        public void Pause() { paused |= isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= paused; paused = false; }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => System.Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// Never returns max, whereas Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>Keeps its values as "key=value" lines in a small file, so they outlast the run.</summary>
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";

        static Dictionary<string, int> Read() =>
            (File.Exists(path) ? File.ReadAllLines(path) : new string[0])
                .Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            File.WriteAllLines(path, all.Select(e => e.Key + "=" + e.Value));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>A requested load is done by the frame loop at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.active };
        public static void LoadScene(int sceneBuildIndex) => Engine.next = sceneBuildIndex;
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        /// <summary>The UI object under the pointer, which the host marks for one frame.</summary>
        public GameObject hovered;
        public EventSystem() { current = this; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Ignores the pointer position and returns only the host's hovered object; Unity
            // raycasts the UI at eventData.position.
            if (hovered != null)
                raycastResults.Add(new RaycastResult { gameObject = hovered });
        }
    }
}
