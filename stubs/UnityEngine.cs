/*
 * Stand-in for the Unity engine, written from the scripts' calls: objects, components, transforms,
 * MonoBehaviour and the frame loop (Engine) that the example host drives. It is not Unity; it keeps
 * only the state that the scripts read back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b) return !a && !b;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Gives the bare name, where Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Copy(original); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            T copy = Instantiate(original);
            GameObject go = copy as GameObject ?? (copy as Component).gameObject;
            go.transform.SetParent(parent, worldPositionStays);
            return copy;
        }

        /// <summary>
        /// Only a GameObject is destroyed here. A Component passed in casts to null and nothing
        /// happens, whereas Unity removes that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj as GameObject, t); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            while (go.transform.parent != null) go = go.transform.parent.gameObject;
            go.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            // The object is made without running its constructor or field initializers, which
            // Unity does run. Afterwards only the null public UnityEvent and List fields are
            // filled.
            Engine.FillSerializedDefaults(so);
            return so;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, isAsset, keep;

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every GameObject gets a RectTransform in this stub, where Unity gives a plain
            // Transform to objects outside a Canvas.
            transform = new RectTransform();
            Attach(transform);
            if (!asset) Engine.roots.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            // Only Awake is sent on activation. This stub never sends OnEnable or OnDisable,
            // unlike Unity.
            if (!was && activeInHierarchy) Engine.AwakeTree(this);
        }

        /// <summary>
        /// Awake of the new component waits for the next Engine.Frame, whereas Unity calls it
        /// inside AddComponent when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Engine.FillSerializedDefaults(c);
            Attach(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, while Unity also accepts a path with slashes here.
            return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTransform; } }

        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity: world position is the parent's
            // position plus localPosition.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Engine.roots.Add(gameObject);
            if (worldPositionStays) position = world;
        }

        public int GetSiblingIndex() { return parent == null ? Engine.roots.IndexOf(gameObject) : parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // Root objects keep their order here, while Unity also reorders roots.
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        /// <summary>
        /// anchoredPosition is just localPosition and rect takes only sizeDelta, so anchors and
        /// pivot play no part, unlike Unity.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Rect rect { get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; } }
    }

    public struct Rect
    {
        public float width;
        public float height;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal double wakeAt;
        internal int lastFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        // Only coroutines started by name stop by name; the scripts start none that way.
        public void StopCoroutine(string methodName) { }
    }

    /// <summary>
    /// The engine's part that the host drives: frames on a fixed clock, message calls, coroutines,
    /// deferred destruction and scene loads.
    /// </summary>
    public static class Engine
    {
        public const float deltaTime = 0.005f;
        public static double time;
        public static int frameCount;
        /// <summary>Exceptions thrown by scripts; each is printed and play goes on, as in Unity.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(GameObject go, double due)> doomed = new List<(GameObject, double)>();
        static bool building;
        internal static string sceneToLoad, keyDown;

        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        public static void Frame()
        {
            time += deltaTime;
            frameCount++;
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live.Where(m => !m.awoken)) Awake(mb);
            foreach (MonoBehaviour mb in live.Where(m => !m.started && m.enabled && m.gameObject.activeInHierarchy))
            {
                mb.started = true;
                Message(mb, "Start");
            }
            foreach (MonoBehaviour mb in LiveBehaviours().Where(m => m.started && m.enabled)) Message(mb, "Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.lastFrame != frameCount && time >= c.wakeAt - 1e-6) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            keyDown = null;
            foreach (var d in doomed.Where(d => d.due <= time + 1e-6).ToList())
            {
                doomed.Remove(d);
                Kill(d.go);
            }
            if (sceneToLoad != null) LoadPendingScene();
        }

        public static void RunFor(float seconds)
        {
            for (int i = (int)Math.Round(seconds / deltaTime); i > 0; i--) Frame();
        }

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(string key) { keyDown = key; }

        /// <summary>Takes a host-built object out of the scene, as a prefab asset that scripts copy.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.isAsset = true;
            return go;
        }

        /// <summary>Destroys every object, survivors of scene loads included, and rewinds the clock.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) Kill(go);
            coroutines.Clear();
            doomed.Clear();
            errors.Clear();
            sceneToLoad = keyDown = null;
            time = 0;
            SceneManager.Reset();
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return roots.ToList().SelectMany(g => Tree(g.transform)).Select(t => t.gameObject);
        }

        static IEnumerable<Transform> Tree(Transform t)
        {
            return new[] { t }.Concat(t.children.ToList().SelectMany(Tree));
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building) return;
            foreach (Transform t in Tree(go.transform).Where(t => t.gameObject.activeInHierarchy))
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
                    Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Message(mb, "Awake");
        }

        static void Message(MonoBehaviour mb, string method)
        {
            for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                if (mb.gameObject.activeInHierarchy && !mb.destroyed) Run(() => m.Invoke(mb, null));
                return;
            }
        }

        /// <summary>Runs script code; an exception is printed and kept, and the frame goes on.</summary>
        public static void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                errors.Add(inner);
                Console.WriteLine(inner.GetType().Name + ": " + inner.Message + "\n" + inner.StackTrace);
            }
        }

        internal static void Step(Coroutine c)
        {
            c.lastFrame = frameCount;
            bool more = false;
            Run(() => more = c.routine.MoveNext());
            if (!more) { c.done = true; return; }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.wakeAt = wait != null ? time + wait.seconds : time;
        }

        internal static void Destroy(GameObject go, float t)
        {
            if (go) doomed.Add((go, time + t));
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            // No OnDestroy or OnDisable message reaches the killed components, unlike Unity.
            foreach (Transform t in Tree(go.transform).ToList())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        internal static void LoadPendingScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in roots.Where(g => !g.keep).ToList()) Kill(go);
            building = true;
            try { SceneManager.Build(name); }
            finally { building = false; }
            SceneManager.RaiseLoaded();
        }

        // ---- copies (Instantiate) ----

        internal static Object Copy(Object original)
        {
            var map = new Dictionary<object, object>();
            if (original is GameObject go)
            {
                GameObject copy = CloneTree(go, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, typeof(Component), map);
                copy.name = go.name + "(Clone)";
                // Awake on the copy waits for the next frame, whereas Unity runs it inside
                // Instantiate for an active copy.
                roots.Add(copy);
                return copy;
            }
            Object so = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            CopyFields(original, so, typeof(Object), map);
            so.name = original.name + "(Clone)";
            return so;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, true) { active = source.active };
            copy.isAsset = false;
            map[source] = copy;
            RectTransform from = (RectTransform)source.transform, to = (RectTransform)copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.rotation = from.rotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            to.offsetMin = from.offsetMin;
            to.offsetMax = from.offsetMax;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = to;
                to.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Type stopAt, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != stopAt && t != null; t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        /// <summary>
        /// As Unity's copy of serialized data: references into the copied hierarchy point at the
        /// copies, other objects are shared, lists and [Serializable] entries are copied, and
        /// UnityEvents come without their listeners.
        /// </summary>
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (value is UnityEventBase) return Activator.CreateInstance(type);
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, typeof(object), map);
                return copy;
            }
            return value;
        }

        /// <summary>Like Unity's serializer, null public UnityEvent and List fields get empty ones.</summary>
        internal static void FillSerializedDefaults(object target)
        {
            foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(target) == null && (typeof(UnityEventBase).IsAssignableFrom(f.FieldType) || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                    f.SetValue(target, Activator.CreateInstance(f.FieldType));
        }
    }
}
