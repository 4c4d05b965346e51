// Stand-in for the Unity engine's objects, messages, frames, physics triggers and scene loading.
// Not the engine: only the members that the game's scripts and the example call, doing what the
// game's scripts rest on. EngineHost is for the host (the example and the tests), not engine API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Copy() => (Object)MemberwiseClone();

        public static void Destroy(GameObject obj, float t = 0)
        {
            if (obj != null) EngineHost.destroys.Add((obj, t));
        }

        public static void DestroyImmediate(GameObject obj) => EngineHost.Kill(obj);

        /// <summary>
        /// Marks the root of the target's hierarchy as kept even when the target is a child,
        /// whereas Unity applies DontDestroyOnLoad only to root objects.
        /// </summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
            while (target.transform.parent != null) target = target.transform.parent.gameObject;
            target.kept = true;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = EngineHost.Clone(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            EngineHost.Refresh(copy);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = EngineHost.Clone(original, parent);
            EngineHost.Refresh(copy);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineHost.all.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            EngineHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            EngineHost.Refresh(this);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => EngineHost.Active().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// Any tag string is accepted here, and an unknown one gives null; Unity throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag) => EngineHost.Active().FirstOrDefault(g => g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        internal bool awoken, on, started;
        internal virtual bool Enabled => true;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal override bool Enabled => isEnabled;
        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; EngineHost.Refresh(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, time));
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition { get; set; }
        internal Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // World position here ignores the parents' localScale, whereas Unity's includes the
            // parent's scale.
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                Attach(value);
                position = p;
                rotation = r;
                EngineHost.Refresh(gameObject);
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 0) rotation = Quaternion.LookRotation(direction);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform => EngineHost.Platform;
        /// <summary>
        /// Always false in this stub; Unity's is true when running inside the editor.
        /// </summary>
        public static bool isEditor => false;
        /// <summary>
        /// Only sets a flag that the host loop reads, whereas Unity's ends the player application.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    /// <summary>The host's side of the engine: scenes, frames, a reset, and the record of errors.</summary>
    public static class EngineHost
    {
        const float FrameSeconds = 1f / 60;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        internal static string pendingScene;
        static int building;

        /// <summary>Exceptions thrown by the scripts' messages and clicks, printed and kept.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>The device the game runs on; Android unless a test sets another.</summary>
        public static RuntimePlatform Platform { get; set; }
        public static IEnumerable<GameObject> Roots => all.Where(g => g.transform.parent == null).ToList();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Drops every object and pending timer, as a new start of the engine would.</summary>
        public static void Reset()
        {
            foreach (var g in all.ToList()) Drop(g);
            invokes.Clear();
            destroys.Clear();
            touching.Clear();
            Exceptions.Clear();
            pendingScene = null;
            QuitRequested = false;
            Platform = RuntimePlatform.Android;
            Time.timeScale = 1;
            Stores.Reset();
        }

        /// <summary>Runs the game for the given seconds in frames of 1/60 s, at least one frame.</summary>
        public static void Run(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / FrameSeconds)); i > 0; i--) Frame();
        }

        static void Frame()
        {
            if (pendingScene != null) Load();
            // Every frame lasts exactly 1/60 s scaled by timeScale, whereas Unity measures the
            // real elapsed time.
            Time.deltaTime = FrameSeconds * Time.timeScale;
            var live = all.SelectMany(g => g.components).Where(c => c.on).ToList();
            foreach (var c in live.Where(c => c.on && !c.started)) { c.started = true; Send(c, "Start"); }
            foreach (var c in live.Where(c => c.on && c.started).ToList()) Send(c, "Update");
            Triggers();
            foreach (var call in invokes.ToList())
            {
                invokes.Remove(call);
                float left = call.time - Time.deltaTime;
                if (left > 0) invokes.Add((call.target, call.method, left));
                else if (call.target != null) Send(call.target, call.method);
            }
            foreach (var d in destroys.ToList())
            {
                destroys.Remove(d);
                if (d.time - Time.deltaTime > 0) destroys.Add((d.target, d.time - Time.deltaTime));
                else Kill(d.target);
            }
        }

        static void Load()
        {
            string scene = pendingScene;
            pendingScene = null;
            foreach (var root in Roots.Where(g => !g.kept)) Kill(root);
            building++;
            try { scenes[scene](); } finally { building--; }
            foreach (var root in Roots) Refresh(root);
        }

        internal static IEnumerable<GameObject> Active() => all.Where(g => g.activeInHierarchy);

        /// <summary>Sends Awake, OnEnable and OnDisable to what the object's subtree became.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0) return;
            foreach (var c in go.components.ToList())
            {
                if (go.activeInHierarchy && !c.awoken) { c.awoken = true; Send(c, "Awake"); }
                bool on = go.activeInHierarchy && c.Enabled;
                if (on == c.on) continue;
                c.on = on;
                Send(c, on ? "OnEnable" : "OnDisable");
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Kill(GameObject go)
        {
            if (go == null) return;
            var tree = Subtree(go).ToList();
            foreach (var g in tree) g.destroyed = true;
            Refresh(go);
            foreach (var g in tree) Drop(g);
            go.transform.Attach(null);
        }

        static void Drop(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) { c.destroyed = true; c.on = false; }
            all.Remove(g);
        }

        static IEnumerable<GameObject> Subtree(GameObject go) => new[] { go }.Concat(go.transform.children.SelectMany(t => Subtree(t.gameObject)));

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject copy;
            try { copy = Copy(original, parent, map); } finally { building--; }
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields holding an Object directly are remapped to the copy. Unity
                        // also remaps references held in serialized arrays and lists.
                        if (field.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) field.SetValue(c, mapped);
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            if (!original.activeSelf) copy.SetActive(false);
            copy.transform.Attach(parent);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                // Components are shallow copies of every field, serialized or not, and arrays or
                // lists stay shared with the original. Unity's Instantiate copies only serialized
                // fields and gives the copy its own arrays.
                var k = (Component)c.Copy();
                k.gameObject = copy;
                k.awoken = k.on = k.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (var child in original.transform.children.ToList()) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Starts a trigger between two boxes when they begin to overlap.</summary>
        static void Triggers()
        {
            // Any two enabled, overlapping BoxColliders on different objects trigger here. Unity
            // sends OnTriggerEnter only when at least one collider is a trigger and a Rigidbody is
            // involved. Unity also sends OnTriggerStay and OnTriggerExit, which this stub never
            // sends.
            var boxes = Active().SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    SendAll(a.gameObject, "OnTriggerEnter", b);
                    SendAll(b.gameObject, "OnTriggerEnter", a);
                }
            touching = now;
        }

        static void SendAll(GameObject go, string message, object argument)
        {
            foreach (var c in go.components.ToList()) if (go.activeInHierarchy) Send(c, message, argument);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Calls a script's message by name, public or private; a throw is printed and kept.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            var key = (c.GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = c.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return;
            try { method.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;
    }
}
