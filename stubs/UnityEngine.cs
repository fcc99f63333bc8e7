// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI): not Unity.
// It holds the members the scripts call, and Engine, which does the engine's own part (frames,
// prefabs, scene loads). Nothing is rendered; colliders are axis-aligned boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            Engine.Copy(original as GameObject ?? ((Component)(object)original).gameObject, parent, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList()) Engine.CopyFields(pair.Key, pair.Value, map);
            foreach (var c in map.Values.OfType<MonoBehaviour>().ToList()) Engine.Awake(c);
            return (T)map[original];
        }

        /// <summary>
        /// With no delay the object is removed at once and is gone for the rest of the frame. Unity
        /// delays the destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0) Engine.destroys.Add((Time.time + t, obj));
            else Engine.Remove(obj);
        }

        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab, kept;
        public Transform transform;
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.all.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => !transform.root.gameObject.prefab;
        /// <summary>
        /// Only flips the flag: activation never runs Awake for components added while the object
        /// was inactive. Unity runs Awake and OnEnable on first activation.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public static GameObject Find(string name) => Engine.all.FirstOrDefault(g => g.name == name && g.inScene && g.activeInHierarchy);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Awake(b);
            return c;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeSelf) return default;
            var found = GetComponent<T>();
            foreach (var child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        internal virtual void Gone() { }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void Rotate(Vector3 axis, float angle) => localRotation *= Quaternion.AngleAxis(angle, axis);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// Gives zero only for an exactly zero vector; Unity also gives zero for magnitudes at or
        /// below 1e-5.
        /// </summary>
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 a = axis.normalized;
            float half = angle * Mathf.Deg2Rad / 2, s = MathF.Sin(half);
            return new Quaternion(a.x * s, a.y * s, a.z * s, MathF.Cos(half));
        }

        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(-MathF.Asin(forward.normalized.y) * Mathf.Rad2Deg, MathF.Atan2(forward.x, forward.z) * Mathf.Rad2Deg, 0);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        /// <summary>
        /// Math.Clamp throws when min is greater than max; Unity's Mathf.Clamp does not throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public enum KeyCode { B, F, G, X, Escape, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> clicks = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector2 mouseScrollDelta;
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => clicks.Contains(button);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static void Press(KeyCode key) => keys.Add(key);
        public static void Click(int button) => clicks.Add(button);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        internal static void Clear() { keys.Clear(); clicks.Clear(); axes.Clear(); mouseScrollDelta = default; }
    }

    public enum CursorLockMode { None, Locked }
    public static class Cursor { public static CursorLockMode lockState; }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Camera : Behaviour
    {
        // The cursor is locked in the screen's centre, so the ray runs along the camera's forward.
        public Ray ScreenPointToRay(Vector3 pos) => new Ray(transform.position, transform.forward);
    }

    public class MeshRenderer : Component { public bool enabled = true; }
    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>
        /// Tests every layer (-1), while Unity's default mask, Physics.DefaultRaycastLayers, leaves
        /// out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, -1);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (var box in Engine.Live<BoxCollider>().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= maxDistance && (hitInfo.collider == null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = box };
            }
            return hitInfo.collider != null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing; in Unity it draws a line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object: no Awake or OnEnable runs, unlike Unity's CreateInstance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SerializeField : Attribute { }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        internal static int frames;
        /// <summary>
        /// Each Engine.Frame adds exactly 0.02 s, so time counts frames rather than real elapsed
        /// time as in Unity.
        /// </summary>
        public static float time => frames * fixedDeltaTime;
    }

    /// <summary>The engine's own part, which the scripts never call: frames, prefabs, scenes.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<(float at, Object target)> destroys = new List<(float, Object)>();
        static List<Action> later = new List<Action>();
        internal static string pendingScene;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>A GameObject held out of the scene: no Awake, Start or Update, and Find does not see it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };
        public static void Later(Action action) => later.Add(action);
        public static IEnumerable<T> Live<T>() => all.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>Sets a serialized field, as a scene file would.</summary>
        public static void Set(Component component, string field, object value)
        {
            for (var t = component.GetType(); ; t = t.BaseType)
            {
                var f = t.GetField(field, Members);
                if (f != null) { f.SetValue(component, value); return; }
            }
        }

        public static void Frame()
        {
            var now = later;
            later = new List<Action>();
            now.ForEach(a => a());
            var live = Live<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var b in live)
                if (!b.started && Running(b)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live)
                if (b.started && Running(b)) Call(b, "Update");
            foreach (var d in destroys.Where(d => d.at <= Time.time + 0.001f).ToList()) { destroys.Remove(d); Remove(d.target); }
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                foreach (var g in all.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g);
                Scenes[scene]();
            }
            Input.Clear();
            Time.frames++;
        }

        /// <summary>Destroys every object and forgets what is queued, so a scene can be opened afresh.</summary>
        public static void Reset()
        {
            all.ToList().ForEach(Remove);
            later.Clear();
            destroys.Clear();
            pendingScene = null;
            Input.Clear();
            Cursor.lockState = CursorLockMode.None;
            Steamworks.Steam.Reset();
        }

        static bool Running(MonoBehaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Awake(MonoBehaviour b)
        {
            if (b.gameObject.inScene && b.gameObject.activeInHierarchy) Call(b, "Awake");
        }

        static void Call(Component c, string method)
        {
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(method, Members, Type.EmptyTypes);
                if (m == null) continue;
                try { m.Invoke(c, null); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
                return;
            }
        }

        internal static void Remove(Object o)
        {
            // Destroying a Transform is ignored silently here; Unity logs an error and keeps it.
            if (!o || o is Transform) return;
            o.destroyed = true;
            if (o is GameObject g)
            {
                // No OnDisable or OnDestroy is called on the removed behaviours, unlike Unity.
                g.transform.children.ToList().ForEach(child => Remove(child.gameObject));
                g.components.ToList().ForEach(Remove);
                g.transform.parent = null;
                all.Remove(g);
            }
            else
            {
                var c = (Component)o;
                c.gameObject.components.Remove(c);
                c.Gone();
            }
        }

        internal static void Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, where Unity names an instantiated root
            // "Name(Clone)". So GameObject.Find by the prefab's name finds the copies here.
            var g = new GameObject(source.name) { layer = source.layer };
            g.SetActive(source.activeSelf);
            g.transform.parent = parent;
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (var c in source.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children.ToList()) Copy(child.gameObject, g.transform, map);
        }

        // Serialized fields: public or [SerializeField], of Unity objects, strings, numbers, enums,
        // structs, arrays and lists. References into the copied hierarchy point at the copies.
        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            object Map(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
            for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(Members).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                {
                    var v = f.GetValue(from);
                    if (v is Array a)
                    {
                        var array = (Array)a.Clone();
                        for (int i = 0; i < a.Length; i++) array.SetValue(Map(a.GetValue(i)), i);
                        v = array;
                    }
                    else if (v is IList l)
                    {
                        var list = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in l) list.Add(Map(e));
                        v = list;
                    }
                    else if (!(v is null || v is Object || v is string || v.GetType().IsValueType)) continue;
                    f.SetValue(to, Map(v));
                }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        /// <summary>
        /// Only records the name. At the end of the current Engine.Frame every root object not
        /// passed to DontDestroyOnLoad is removed and the Scenes entry is called. That call throws
        /// for an unregistered name, where Unity logs an error.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour { }
}
