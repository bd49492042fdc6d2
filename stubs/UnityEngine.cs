// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// can't be had here: only the members the scripts call, plus Engine, the frame loop example/ drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    /// <summary>
    /// Kept as Euler angles in degrees, which is all Rotate and LookAt need here.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public override string ToString() => eulerAngles.ToString();
    }

    public class Object
    {
        public string name { get; set; }
        /// <summary>
        /// Only a null reference counts here, whereas Unity's Object also treats a destroyed object
        /// as null.
        /// </summary>
        public static bool operator !(Object o) => o is null;
        public static T FindObjectOfType<T>() =>
            Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            return own != null ? own : transform.children.Where(c => c.gameObject.activeSelf)
                .Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Awake (the first time) and OnEnable, or OnDisable, reach every behaviour below this object
        /// whose state changes; the screen's change is printed once the scene is running.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            var before = Engine.Live(this);
            activeSelf = value;
            if (Engine.Building)
            {
                return;
            }
            Console.WriteLine($"{name} {(value ? "on" : "off")}");
            foreach (var behaviour in value ? Engine.Live(this) : before)
            {
                behaviour.Activate(value);
            }
        }

        /// <summary>
        /// A behaviour without a method of that name is silently skipped here, whereas Unity's
        /// SendMessage by default logs an error when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                behaviour.Call(methodName, value);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        internal bool Under(GameObject root)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject == root)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 local;
        public Quaternion rotation;
        public Transform parent { get; private set; }
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Moving a transform moves its children with it.
        /// </summary>
        public Vector3 position
        {
            get => local;
            set
            {
                var delta = value - local;
                local = value;
                // Only position follows the parent here. Rotation stays per object, so turning a
                // parent neither turns nor swings its children as it would in Unity.
                foreach (var child in children)
                {
                    child.position += delta;
                }
            }
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>
        /// The angles are simply summed here, while Unity composes the turn as a rotation in the
        /// object's own space.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            const float degrees = 180 / MathF.PI;
            rotation.eulerAngles = new Vector3(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends no OnEnable or OnDisable, unlike Unity's
        /// enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        bool awake;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(routine);

        /// <summary>
        /// Calls a message method found by name, private or public, as the engine does.
        /// </summary>
        internal void Call(string method, object value = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal void Activate(bool on)
        {
            if (on && !awake)
            {
                awake = true;
                Call("Awake");
            }
            if (enabled)
            {
                Call(on ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        /// <summary>
        /// An unknown name is added as a new parameter here, whereas Unity's Animator only sets
        /// parameters its controller defines.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing moves a body in this stub: velocity, drag and isKinematic are only stored, while
        /// Unity's physics acts on them.
        /// </summary>
        public Vector3 velocity;
        public float drag;
        public bool isKinematic;
    }

    /// <summary>
    /// A sphere of this radius: overlapping another active one is a trigger contact.
    /// </summary>
    public class Collider : Component
    {
        /// <summary>
        /// Every pair of overlapping spheres gets trigger messages here, with no Rigidbody or
        /// trigger flag needed. In Unity, such messages need a trigger collider and a Rigidbody on
        /// one side.
        /// </summary>
        public float radius = 1;
    }

    public class Collision { }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public enum KeyCode { O, P }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.Keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>
    /// Kept for the run only.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        static void Set(string key, object value)
        {
            values[key] = value;
            Console.WriteLine($"PlayerPrefs {key} = {value}");
        }
    }

    public static class Application
    {
        public static int loadedLevel => Array.IndexOf(Engine.Scenes, Engine.Scene);
        public static string loadedLevelName => Engine.Scene;
        public static void LoadLevel(int index) => LoadLevel(Engine.Scenes[index]);
        public static void LoadLevel(string name) => Engine.Pending = name;
    }

    /// <summary>
    /// The engine's own part, which example/ drives: the build list, the loaded scene's objects, and
    /// each frame's Start, trigger contacts, Update, coroutines and scene load, in that order.
    /// </summary>
    public static class Engine
    {
        public static string[] Scenes = new string[0];
        public static Action<string> Build;
        public static string Scene, Pending;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static bool Building;
        internal static HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly List<(IEnumerator routine, int frame, double at)> routines = new List<(IEnumerator, int, double)>();
        static int frame;
        static double time;

        /// <summary>
        /// Replaces the scene's objects with those Build makes for this name, then wakes them.
        /// </summary>
        public static void Load(string name)
        {
            Objects.Clear();
            routines.Clear();
            touching.Clear();
            Scene = name;
            Pending = null;
            Console.WriteLine("Loaded scene " + name);
            Building = true;
            Build(name);
            Building = false;
            foreach (var behaviour in Live(null))
            {
                behaviour.Activate(true);
            }
        }

        /// <summary>
        /// The key is down in the next frame.
        /// </summary>
        public static void Press(KeyCode key) => nextKeys.Add(key);

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            (Keys, nextKeys) = (nextKeys, new HashSet<KeyCode>());
            foreach (var behaviour in Live(null))
            {
                if (behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            Touch();
            foreach (var behaviour in Live(null))
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Call("Update");
                }
            }
            time += Time.deltaTime;
            foreach (var r in routines.ToList())
            {
                if (r.frame < frame && time >= r.at && routines.Remove(r))
                {
                    Step(r.routine);
                }
            }
            if (Pending != null)
            {
                Load(Pending);
            }
        }

        internal static List<MonoBehaviour> Live(GameObject root) => Objects
            .Where(o => o.activeInHierarchy && (root == null || o.Under(root)))
            .SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();

        internal static Coroutine Run(IEnumerator routine)
        {
            Step(routine);
            return new Coroutine();
        }

        /// <summary>
        /// Runs the routine to its next yield: null resumes next frame, WaitForSeconds after that
        /// much scaled time.
        /// </summary>
        static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, frame, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
            }
        }

        /// <summary>
        /// Both sides of a contact get OnTriggerEnter, then OnTriggerStay each frame, then
        /// OnTriggerExit when apart; a side switched off leaves without a message.
        /// </summary>
        static void Touch()
        {
            var colliders = Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var (a, b) = (colliders[i], colliders[j]);
                    if ((a.transform.position - b.transform.position).magnitude <= a.radius + b.radius)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var pair in touching.Where(p => !now.Contains(p) && colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
            {
                Send(pair, "OnTriggerExit");
            }
            foreach (var pair in now)
            {
                if (!touching.Contains(pair))
                {
                    Send(pair, "OnTriggerEnter");
                }
                Send(pair, "OnTriggerStay");
            }
            touching = now;
        }

        static void Send((Collider a, Collider b) pair, string message)
        {
            pair.a.gameObject.SendMessage(message, pair.b);
            pair.b.gameObject.SendMessage(message, pair.a);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Application.LoadLevel(sceneBuildIndex);
    }
}
