// A stand-in for the Unity engine: it keeps the scene, steps frames, sends the scripts' messages and runs their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static bool building;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene, activeScene;

        // Forgets every object, scene, routine and the PlayerPrefs read so far: a fresh start of the program.
        public static void Reset()
        {
            foreach (var go in objects.ToList()) Object.DestroyImmediate(go);
            routines.Clear(); toDestroy.Clear(); scenes.Clear();
            pendingScene = activeScene = null;
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
            PlayerPrefs.data = null;
        }

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        // Marks an object built by the host as a prefab: outside the scene, only instantiated.
        public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy && !o.Root.prefab).ToList();

        // Awake, then OnEnable where the behaviour is enabled on an active object.
        internal static void Awaken(Behaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        /// <summary>
        /// Finds only a parameterless method of that name and drops its return value, so an
        /// IEnumerator Start returns an iterator that is never advanced and none of its body runs,
        /// unlike Unity, which runs such a Start as a coroutine.
        /// </summary>
        internal static bool Call(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return false;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        // One frame. The host's input events (button clicks) come after Start, as Unity's event system's do.
        public static void Step(float deltaTime, Action events = null)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            foreach (var go in Live())
                foreach (var b in go.Behaviours())
                    if (!b.started && b.awoken && b.enabled && go.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            events?.Invoke();
            // Update and then FixedUpdate, each exactly once a frame. Unity instead runs
            // FixedUpdate on its own fixed timestep, zero or more times before Update, and also
            // calls LateUpdate, which this stub never does.
            foreach (string message in new[] { "Update", "FixedUpdate" })
                foreach (var go in Live())
                    foreach (var b in go.Behaviours())
                        if (b.started && b.enabled && go.activeInHierarchy && !go.destroyed) Call(b, message);
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && (r.until < 0 ? Time.time > r.started : Time.time >= r.until)) r.Next();
            foreach (var o in toDestroy.ToList()) Object.DestroyImmediate(o);
            toDestroy.Clear();
            if (pendingScene != null) Load();
        }

        static void Load()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) Object.DestroyImmediate(go);
            activeScene = name;
            int first = objects.Count;
            building = true;
            scenes[name]();
            building = false;
            foreach (var go in objects.Skip(first).ToList())
                if (go.activeInHierarchy && !go.Root.prefab)
                    foreach (var b in go.Behaviours())
                        if (!b.awoken) Awaken(b);
            SceneManager.RaiseLoaded(new Scene { name = name });
        }

        // Quits as Unity does: OnApplicationQuit on every live behaviour, then PlayerPrefs saved.
        public static void Quit()
        {
            foreach (var go in Live())
                foreach (var b in go.Behaviours()) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    internal class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator body;
        public float until, started;

        public void Next()
        {
            if (!body.MoveNext()) { Engine.routines.Remove(this); return; }
            started = Time.time;
            // Only WaitForSeconds delays: any other yielded value, such as null, WaitForEndOfFrame
            // or another coroutine, resumes on the next frame. Unity waits for the end of the
            // frame or for the nested coroutine to finish.
            until = body.Current is WaitForSeconds w ? Time.time + w.seconds : -1;
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Clone(original, map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return Wake(clone, map);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Clone(original, map);
            clone.transform.SetParent(parent, false);
            return Wake(clone, map);
        }

        static GameObject Clone(GameObject o, Dictionary<Object, Object> map)
        {
            var c = new GameObject(o.name, o.transform.GetType()) { tag = o.tag, layer = o.layer, activeSelf = o.activeSelf };
            map[o] = c;
            map[o.transform] = c.transform;
            c.transform.localPosition = o.transform.localPosition;
            c.transform.localRotation = o.transform.localRotation;
            c.transform.localScale = o.transform.localScale;
            foreach (var comp in o.components.Skip(1))
                { var copy = (Component)Activator.CreateInstance(comp.GetType(), true); map[comp] = copy; c.Attach(copy); }
            foreach (Transform child in o.transform.children)
                Clone(child.gameObject, map).transform.SetParent(c.transform, false);
            return c;
        }

        static GameObject Wake(GameObject clone, Dictionary<Object, Object> map)
        {
            clone.name += "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from)
                    Copy(from, (Component)pair.Value, map);
            if (clone.activeInHierarchy && !Engine.building) clone.Activate();
            return clone;
        }

        // Copies what Unity serializes: the public fields of scripts and the state of the engine's own components.
        static void Copy(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            if (from is RectTransform fr) ((RectTransform)to).rect = fr.rect;
            for (Type t = from.GetType(); t.Assembly != typeof(Object).Assembly || !(t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || typeof(Transform).IsAssignableFrom(t)); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Private fields of scripts are skipped, so a clone loses private fields
                    // marked [SerializeField], which Unity copies.
                    if (!f.IsPublic && t.Assembly != typeof(Object).Assembly) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out var mapped)) v = mapped;
                    f.SetValue(to, v);
                }
        }

        public static void Destroy(Object o) { Engine.toDestroy.Add(o); }

        public static void DestroyImmediate(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyImmediate(child.gameObject);
                go.transform.SetParent(null, true);
                Engine.objects.Remove(go);
                foreach (var c in go.components) { c.destroyed = true; Engine.routines.RemoveAll(r => r.owner == c); }
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                Engine.routines.RemoveAll(r => r.owner == c);
            }
            o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o) { ((o as Component)?.gameObject ?? (GameObject)o).dontDestroy = true; }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.Live().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
            var array = Array.CreateInstance(type, found.Length);
            Array.Copy(found, array, found.Length);
            return (Object[])array;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab, dontDestroy;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Engine.objects.Add(this);
        }

        public GameObject() : this("New Game Object") { }

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        internal bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal List<Behaviour> Behaviours() => components.OfType<Behaviour>().ToList();

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (c is Behaviour b && activeInHierarchy && !Engine.building && !Root.prefab) Engine.Awaken(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInParent<T>() => GetComponent<T>() ?? (transform.parent == null ? default : transform.parent.gameObject.GetComponentInParent<T>());

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Engine.building || Root.prefab) return;
            if (was && !activeInHierarchy) Deactivate();
            if (!was && activeInHierarchy) Activate();
        }

        internal void Activate()
        {
            foreach (var b in Behaviours())
                if (!b.awoken) Engine.Awaken(b);
                else if (b.enabled && activeInHierarchy) Engine.Call(b, "OnEnable");
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activate();
        }

        void Deactivate()
        {
            foreach (var b in Behaviours())
            {
                if (b.enabled && b.awoken) Engine.Call(b, "OnDisable");
                Engine.routines.RemoveAll(r => r.owner == b);
            }
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Deactivate();
        }

        public void SendMessage(string message, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToList()) received |= Engine.Call(c, message);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + message + " has no receiver!");
        }

        /// <summary>
        /// Matches the name alone among live objects, while Unity treats a name containing "/" as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(o => o.tag == tag).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public void SendMessageUpwards(string message, SendMessageOptions options)
        {
            // The options argument is ignored and a missing receiver is never reported, and
            // BroadcastMessage below does the same; Unity reports a missing receiver when
            // RequireReceiver is passed.
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        public void BroadcastMessage(string message, SendMessageOptions options)
        {
            foreach (var go in GetComponentsInChildren<Transform>()) go.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            r.Next();
            return new Coroutine();
        }

        public void StopCoroutine(IEnumerator routine) { Engine.routines.RemoveAll(r => r.body == routine); }
    }

    public enum Space { Self }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Scale(Quaternion.Inverse(parent.rotation) * (value - parent.position), new Vector3(1 / parent.lossyScale.x, 1 / parent.lossyScale.y, 1 / parent.lossyScale.z));
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void Rotate(Vector3 axis, float angle, Space space)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void Translate(Vector3 v) { position += rotation * v; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// A plain settable field, while Unity's rect is read-only and computed from the anchors,
        /// pivot and size.
        /// </summary>
        public Rect rect;

        public Vector2 anchoredPosition
        {
            // Read and written as the local x and y, while Unity measures the anchored position
            // from the anchors' reference point, not the parent's origin.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
}
