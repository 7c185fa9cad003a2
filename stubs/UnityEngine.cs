/*
 * Stand-in for the Unity engine (not Unity itself): a small working engine with only the members
 * the scripts call. Objects, components and the lifecycle (Awake, OnEnable, Start, Update,
 * OnDisable), a transform hierarchy with world positions, Instantiate, Find, SendMessage and
 * Resources.Load of JSON prefabs. World euler angles are the sum of the parents' angles, which
 * holds for the single-axis turns the scripts use. Engine.Step plays the host's frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;
using N = System.Numerics;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// Destruction here takes effect at once. The subtree leaves the scene and compares equal
        /// to null immediately, and a destroyed component's OnDisable runs right away. OnDestroy is
        /// never called. Unity defers Destroy until the end of the current frame and does call
        /// OnDestroy.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject go) {
                var all = go.Subtree().ToList();
                foreach (var g in all) g.inScene = false;
                go.transform.parent = null;
                foreach (var g in all) { Engine.scene.Remove(g); g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            } else if (obj is Component c) {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour b && b.onEnabled) { b.onEnabled = false; b.Call("OnDisable"); }
                c.destroyed = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        /// <summary>Copies a GameObject's hierarchy; public fields that point inside it point at the copies.</summary>
        public static Object Instantiate(Object original) {
            // Only a GameObject can be copied here, because any other Object fails this cast.
            // Unity also clones a component together with its GameObject and returns the copied
            // component.
            var src = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(src, null, map);
            // Only the public instance fields of the copied components carry over. Unity also
            // copies private fields marked SerializeField.
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(c), map));
            copy.name = src.name + "(Clone)";
            Engine.Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
            var go = new GameObject();
            map[src] = go;
            map[src.transform] = go.transform;
            go.name = src.name;
            go.activeSelfValue = src.activeSelf;
            go.transform.parentValue = parent;
            if (parent != null) parent.children.Add(go.transform);
            var t = (RectTransform)go.transform;
            var s = (RectTransform)src.transform;
            t.localPosition = s.localPosition; t.localEulerAngles = s.localEulerAngles;
            t.localScale = s.localScale; t.sizeDelta = s.sizeDelta;
            foreach (var c in src.components.Where(c => !(c is Transform))) map[c] = go.Attach(c.GetType());
            foreach (var child in s.children.ToList()) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map) {
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (v is UnityEvent e) return new UnityEvent { persistent = e.persistent.Select(p => new KeyValuePair<Object, string>((Object)CopyValue(p.Key, map), p.Value)).ToList() };
            if (v is IList list && v.GetType().IsGenericType) {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            return v;
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = !Resources.loading;
        internal bool activeSelfValue = true;
        public Transform transform { get; private set; }

        public GameObject() {
            transform = (Transform)Attach(typeof(RectTransform));
            if (inScene) Engine.scene.Add(this);
        }

        internal Component Attach(Type type) {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObjectValue = this;
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component {
            var c = (T)Attach(typeof(T));
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) {
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        internal IEnumerable<GameObject> Subtree() {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Subtree()));
        }

        public static GameObject Find(string name) {
            return Engine.scene.FirstOrDefault(g => g.inScene && g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName) {
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                received |= b.Call(methodName);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object {
        internal GameObject gameObjectValue;
        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component {
        /// <summary>
        /// A plain field. Setting it runs neither OnEnable nor OnDisable until Engine.Refresh
        /// visits the object. In Unity, the enabled setter calls them at once.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started, onEnabled;

        internal bool Call(string method) {
            var m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            m?.Invoke(this, null);
            return m != null;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute {
        public ContextMenu(string itemName) { }
    }

    public class Transform : Component {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles {
            get { return euler; }
            set { euler = Wrap(value); }
        }

        static Vector3 Wrap(Vector3 v) {
            Func<float, float> wrap = angle => (angle % 360f + 360f) % 360f;
            return new Vector3(wrap(v.x), wrap(v.y), wrap(v.z));
        }

        public Transform parent { get { return parentValue; } set { SetParent(value); } }

        /// <summary>
        /// The local position is kept, so the world position shifts with the new parent. Unity's
        /// SetParent and its parent setter keep the world position by default.
        /// </summary>
        public void SetParent(Transform newParent) {
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            Engine.Refresh(gameObject);
        }

        N.Matrix4x4 World {
            get {
                const float rad = (float)(Math.PI / 180);
                var local = N.Matrix4x4.CreateScale(localScale.x, localScale.y, localScale.z)
                    * N.Matrix4x4.CreateFromYawPitchRoll(euler.y * rad, euler.x * rad, euler.z * rad)
                    * N.Matrix4x4.CreateTranslation(localPosition.x, localPosition.y, localPosition.z);
                return parent == null ? local : local * parent.World;
            }
        }

        public Vector3 position {
            get { var p = World.Translation; return new Vector3(p.X, p.Y, p.Z); }
            set {
                N.Matrix4x4 inverse;
                N.Matrix4x4.Invert(parent == null ? N.Matrix4x4.Identity : parent.World, out inverse);
                var p = N.Vector3.Transform(new N.Vector3(value.x, value.y, value.z), inverse);
                localPosition = new Vector3(p.X, p.Y, p.Z);
            }
        }

        public Vector3 eulerAngles {
            get { return parent == null ? euler : Wrap(parent.eulerAngles + euler); }
            set { localEulerAngles = parent == null ? value : value - parent.eulerAngles; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Matches a direct child by exact name only. Unity's FindChild, an alias of
        /// Transform.Find, also follows paths such as "A/B".
        /// </summary>
        public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }
        public int GetSiblingIndex() { return parent == null ? 0 : parent.children.IndexOf(this); }
        public void SetSiblingIndex(int index) {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
    }

    /// <summary>Anchors are taken as centred, so anchoredPosition is localPosition's x and y.</summary>
    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    public class Sprite : Object { }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public Vector3 normalized { get { float m = Distance(this, zero); return m > 1e-5f ? this * (1f / m) : zero; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static float Distance(Vector3 a, Vector3 b) {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public static class Mathf {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int RoundToInt(float f) { return (int)Math.Round(f); }
    }

    public static class Debug {
        public static void Log(object message) { Console.WriteLine(message); }
        internal static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Screen {
        /// <summary>Set by the host.</summary>
        public static int width = 800;
    }

    public static class Time {
        public static float deltaTime, unscaledDeltaTime;
        public static float timeScale = 1f;
    }

    /// <summary>Loads a prefab from Resources/NAME.json beside the program: an asset outside the scene.</summary>
    public static class Resources {
        internal static bool loading;

        public static Object Load(string path) {
            // A missing file throws here. Unity's Resources.Load returns null instead.
            var json = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")));
            loading = true;
            try {
                var fields = new List<Action>();
                var root = Build(json.RootElement, null, fields);
                fields.ForEach(set => set());
                return root;
            } finally { loading = false; }
        }

        /// <summary>
        /// A node is {"name", "components": [{"type", field: value}], "children"}. A field that holds an
        /// object names its path from the root ("" for the root, "Body/Ok"); a UnityEvent field lists
        /// {"target", "type", "method"} calls.
        /// </summary>
        static GameObject Build(JsonElement node, GameObject root, List<Action> fields) {
            var go = new GameObject { name = node.GetProperty("name").GetString() };
            root = root ?? go;
            if (node.TryGetProperty("components", out var components))
                foreach (var spec in components.EnumerateArray()) {
                    var type = FindType(spec.GetProperty("type").GetString());
                    var c = go.Attach(type);
                    foreach (var p in spec.EnumerateObject().Where(p => p.Name != "type")) {
                        var f = type.GetField(p.Name);
                        var value = p.Value;
                        fields.Add(() => f.SetValue(c, Value(f.FieldType, value, root)));
                    }
                }
            if (node.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray())
                    Build(child, root, fields).transform.SetParent(go.transform);
            return go;
        }

        static object Value(Type type, JsonElement value, GameObject root) {
            if (type == typeof(UnityEvent))
                return new UnityEvent { persistent = value.EnumerateArray().Select(call => new KeyValuePair<Object, string>(
                    (Object)Value(FindType(call.GetProperty("type").GetString()), call.GetProperty("target"), root), call.GetProperty("method").GetString())).ToList() };
            if (!typeof(Object).IsAssignableFrom(type)) return value.Deserialize(type);
            var go = value.GetString().Split('/', StringSplitOptions.RemoveEmptyEntries)
                .Aggregate(root.transform, (t, childName) => t.FindChild(childName)).gameObject;
            return type == typeof(GameObject) ? go : go.components.First(type.IsInstanceOfType);
        }

        static Type FindType(string name) {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }
    }

    /// <summary>The host's side of the stand-in: the scene's objects and the frame loop.</summary>
    public static class Engine {
        internal static readonly List<GameObject> scene = new List<GameObject>();

        /// <summary>Runs Awake and OnEnable, or OnDisable, where an object's state has changed.</summary>
        internal static void Refresh(GameObject go) {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) {
                bool live = go.inScene && go.activeInHierarchy && !b.destroyed;
                if (live && !b.awoken) { b.awoken = true; b.Call("Awake"); }
                bool on = live && b.enabled && go.inScene && go.activeInHierarchy;
                if (on != b.onEnabled) { b.onEnabled = on; b.Call(on ? "OnEnable" : "OnDisable"); }
            }
            foreach (var child in go.transform.children.ToList()) Refresh(child.gameObject);
        }

        /// <summary>One frame: the times, pending Starts, Updates, then the tweens.</summary>
        public static void Step(float delta) {
            Time.unscaledDeltaTime = delta;
            Time.deltaTime = delta * Time.timeScale;
            var live = scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in live.Where(b => b.onEnabled && !b.started)) { b.started = true; b.Call("Start"); }
            foreach (var b in live.Where(b => b.onEnabled)) b.Call("Update");
            DG.Tweening.DOTween.Step();
        }

        /// <summary>Empties the scene, stops the tweens and restores time, as loading a new scene does.</summary>
        public static void Reset() {
            foreach (var go in scene.Where(g => g.transform.parent == null).ToList()) Object.Destroy(go);
            DG.Tweening.DOTween.tweens.Clear();
            Time.timeScale = 1f;
        }
    }
}
