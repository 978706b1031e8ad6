// Stand-in for the game engine's core (objects, components, transforms, time, saves, the frame loop).
// The engine itself is not available here; this keeps only what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        internal bool dead;
        public virtual string name { get => objName; set => objName = value; }
        internal virtual bool IsDead => dead;

        /// <summary>
        /// Destroys at once and ignores t; Unity waits t seconds and, even at zero, destroys only
        /// after the current frame's updates.
        /// </summary>
        public static void Destroy(Object o, float t = 0)
        {
            if (o is GameObject go) go.Kill();
            else if (o is Component c) { c.dead = true; c.gameObject?.components.Remove(c); }
            else if (o != null) o.dead = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        // Destroyed objects compare equal to null, as on the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.IsDead, bn = b is null || b.IsDead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Plain reference equality, so here a destroyed object is not Equals(null), while Unity's
        /// Equals makes the same dead check as ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal string poolName;
        bool active = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            live.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !dead && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag; Unity also calls OnEnable or OnDisable on the object's behaviours.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // No Awake or OnEnable runs here; Unity calls Awake on a new behaviour of an active
            // object before AddComponent returns.
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal void Kill()
        {
            if (dead) return;
            foreach (var child in transform.children.ToList()) child.gameObject.Kill();
            transform.SetParent(null);
            dead = true;
            live.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDead => dead || gameObject == null || gameObject.dead;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

        // Runs the routine to its next yield; false when it has finished.
        internal bool Step()
        {
            while (stack.Count > 0)
            {
                // Only a destroyed owner stops the routine here; Unity also stops a behaviour's
                // coroutines when its GameObject is deactivated.
                if (owner.IsDead) return false;
                var top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { stack.Push(inner); continue; }
                return true;
            }
            return false;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            if (co.Step()) Engine.coroutines.Add(co);
            return co;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 forward = Vector3.forward;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        /// <summary>
        /// Adds offsets only: under a parent scaled by 2, localPosition (1,0,0) lies one unit from
        /// the parent here but two in Unity, which also applies the parent's rotation.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        /// <summary>
        /// Keeps localPosition, so the world position moves with the new parent; Unity's
        /// one-argument SetParent keeps the world position instead.
        /// </summary>
        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
    }

    // Art is not shipped: a sprite is a blank placeholder that only keeps its name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour { public Sprite sprite; }
    public class TextMesh : Component { public string text; }
    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string persistentDataPath => Path.Combine(AppContext.BaseDirectory, "save");
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1;
    }

    // Saves are key/value lines in one file under persistentDataPath, so they last between runs.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        /// <summary>
        /// Writes the file on every set; Unity holds changes in memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
        }
    }

    // The frame loop the engine would run: the host and the tests drive time only through it.
    public static class Engine
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Method(Type t, string name)
        {
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (var type = t; type != null && m == null; type = type.BaseType)
                    m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(t, name)] = m;
            }
            return m;
        }

        /// <summary>
        /// Only Start and Update are called; Unity's loop also calls FixedUpdate and LateUpdate.
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            foreach (var mb in GameObject.live.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
            {
                if (mb.IsDead || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.started)
                {
                    mb.started = true;
                    Method(mb.GetType(), "Start")?.Invoke(mb, null);
                }
                Method(mb.GetType(), "Update")?.Invoke(mb, null);
            }
            foreach (var co in coroutines.ToList())
                if (!co.Step()) coroutines.Remove(co);
            global::Timer.Tick(seconds);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.05f); i > 0; i--) Frame(0.05f);
        }
    }
}
