// A stand-in for the Unity engine, written from the calls of the game's scripts, the example and
// the tests; it is not Unity and draws nothing. This file: objects, components, the life cycle,
// coroutines and invokes, the frame loop and scene loading. Engine holds the host's own calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, this one has no overloaded ==, so a destroyed object still compares
    /// unequal to null.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a GameObject can be passed here, while Unity's Destroy also takes components. As in
        /// Unity, the object is removed only at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        /// <summary>Copies the whole tree; fields that pointed into the source tree point into the copy.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var copy = Copy(original, null, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var type = c.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(c) is object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(c, mapped);
            if (copy.activeInHierarchy) Engine.Toggle(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            var t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            t.parentTransform = parent;
            parent?.children.Add(t);
            map[source] = copy;
            map[source.transform] = t;
            foreach (var c in source.components.Skip(1))
            {
                var clone = (Component)c.MemberwiseClone();
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, t, map);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Toggle(this, value);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        /// <summary>
        /// This stub keeps no list of defined tags, so an undefined tag gives null here, unlike
        /// Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing, where Unity's StartCoroutine returns a Coroutine. As in Unity, the
        /// routine runs to its first yield at once.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Start(new Engine.Routine { owner = this, body = routine });

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Send(this, methodName));

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The host's side of the engine: scenes, input, frames and the live objects.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The active scene's name.</summary>
        public static string scene;
        /// <summary>The mouse button's state, set by the host between frames.</summary>
        public static bool button;
        static KeyCode? key;
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float resume; public int frame; }
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double last;
        static int frame;
        static bool building;
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void Register(string sceneName, Action builder) => builders[sceneName] = builder;

        public static void Press(KeyCode pressed) => key = pressed;

        /// <summary>
        /// Runs one frame, paced to about 60 a second; restartClock counts it as 1/60 s. True when the
        /// frame ended with a scene load.
        /// </summary>
        public static bool Frame(bool restartClock = false)
        {
            const double step = 1 / 60.0;
            if (restartClock) last = clock.Elapsed.TotalSeconds - step;
            var wait = last + step - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            var now = clock.Elapsed.TotalSeconds;
            Time.deltaTime = (float)Math.Min(now - last, 1 / 3.0) * Time.timeScale;
            Time.time += Time.deltaTime;
            last = now;
            frame++;
            Input.down = button && !Input.held;
            Input.up = !button && Input.held;
            Input.held = button;
            Input.key = key;
            key = null;

            foreach (var b in Scripts().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Triggers();
            foreach (var b in Scripts().Where(b => b.started)) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
                if (invokes.Remove(i)) Send(i.owner, i.method);
            foreach (var r in routines.Where(r => r.frame < frame && r.resume <= Time.time).ToList())
                if (routines.Contains(r)) Step(r);

            foreach (var o in destroyed.ToList()) Drop(o);
            destroyed.Clear();
            if (pending == null) return false;
            foreach (var o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Drop(o);
            scene = pending;
            pending = null;
            building = true;
            builders[scene]();
            building = false;
            foreach (var o in objects.ToList())
                if (o.activeInHierarchy)
                    foreach (var c in o.components.ToList())
                        if (c is MonoBehaviour { awoken: false }) Wake(c);
            return true;
        }

        static List<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

        /// <summary>Sends OnTriggerEnter to both sides of each pair of boxes that starts to overlap.</summary>
        static void Triggers()
        {
            // Any two enabled boxes on different objects send OnTriggerEnter when they start to
            // overlap, without the Rigidbody or isTrigger setting that Unity requires. There is no
            // OnTriggerStay or OnTriggerExit.
            var boxes = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled)
                .Select(c => (collider: c, bounds: c.Bounds())).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            var enters = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    if (a.collider.gameObject == b.collider.gameObject) continue;
                    if (!Enumerable.Range(0, 3).All(k => a.bounds[k] < b.bounds[k + 3] && b.bounds[k] < a.bounds[k + 3])) continue;
                    now.Add((a.collider, b.collider));
                    if (!touching.Contains((a.collider, b.collider))) enters.Add((a.collider, b.collider));
                }
            touching = now;
            foreach (var (a, b) in enters)
            {
                foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, "OnTriggerEnter", b);
                foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(s, "OnTriggerEnter", a);
            }
        }

        internal static void Start(Routine r)
        {
            r.frame = frame;
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            // Only WaitForSeconds delays a routine. Any other yielded value, including a nested
            // IEnumerator that Unity would run and wait for, resumes the routine on the next
            // frame.
            if (!r.body.MoveNext()) routines.Remove(r);
            else r.resume = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        /// <summary>Calls a script's message by name, if it has one; exceptions come out as themselves.</summary>
        internal static object Send(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Wake(Component c)
        {
            if (building || !(c is MonoBehaviour b)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            Send(b, "OnEnable");
        }

        /// <summary>Enables or disables the scripts of an object and its active children.</summary>
        internal static void Toggle(GameObject o, bool on)
        {
            foreach (var c in o.components.ToList())
                if (on) Wake(c);
                else if (c is MonoBehaviour { awoken: true } b)
                {
                    routines.RemoveAll(r => r.owner == b);
                    invokes.RemoveAll(i => i.owner == b);
                    Send(b, "OnDisable");
                }
            foreach (var t in o.transform.children.ToList())
                if (t.gameObject.activeSelf) Toggle(t.gameObject, on);
        }

        static void Drop(GameObject o)
        {
            if (o.activeInHierarchy) o.SetActive(false);
            foreach (var t in o.transform.children.ToList()) Drop(t.gameObject);
            o.transform.parent?.children.Remove(o.transform);
            objects.Remove(o);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
