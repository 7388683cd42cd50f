// Stand-in for the Unity 4 engine (UnityEngine): the objects, components and messages the game's
// scripts use, a fixed-step player loop (PlayerLoop), scenes built by registered builders, and
// physics as plain values that the host sets. No renderer, no real physics.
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
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        public static void Destroy(Object obj) => PlayerLoop.Destroy(obj);
        public static void Destroy(Object obj, float t) => PlayerLoop.Destroy(obj, t);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => PlayerLoop.Instantiate(original, position, rotation);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        internal virtual bool Alive => !destroyed;
        public static implicit operator bool(Object exists) => !ReferenceEquals(exists, null) && exists.Alive;
        public static bool operator ==(Object x, Object y)
        {
            if (ReferenceEquals(x, null) || !x.Alive) return ReferenceEquals(y, null) || !y.Alive;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public Rigidbody rigidbody => owner.rigidbody;
        public Renderer renderer => owner.renderer;
        public Collider collider => (Collider)owner.GetComponent(typeof(Collider));
        public AudioSource audio => (AudioSource)owner.GetComponent(typeof(AudioSource));
        public override string name { get => owner.name; set => owner.name = value; }
        internal override bool Alive => !destroyed && owner != null && owner.Alive;
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public Component[] GetComponentsInChildren(Type t) => owner.GetComponentsInChildren(t);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && owner != null && owner.activeInHierarchy && owner.InScene)
                    PlayerLoop.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => PlayerLoop.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => PlayerLoop.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvoke(this, methodName);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keepOnLoad, isAsset;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Add(new Transform());
            PlayerLoop.roots.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        void Add(Component c) { c.owner = this; components.Add(c); }
        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
        public Renderer renderer => (Renderer)GetComponent(typeof(Renderer));
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene
        {
            get
            {
                var root = transform.root.gameObject;
                return !root.isAsset && !root.destroyed && PlayerLoop.roots.Contains(root);
            }
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Add(c);
            // While a scene is being built, neither Awake nor OnEnable runs here; LoadScene wakes
            // the object after its builder returns. Unity's AddComponent runs them at once.
            if (c is MonoBehaviour mb && activeInHierarchy && InScene && !PlayerLoop.building) PlayerLoop.Wake(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was == activeInHierarchy || !InScene || PlayerLoop.building) return;
            foreach (var mb in Behaviours(true).ToList())
            {
                if (value) PlayerLoop.Wake(mb);
                else
                {
                    if (mb.enabled) PlayerLoop.Call(mb, "OnDisable");
                    PlayerLoop.StopCoroutines(mb);
                }
            }
        }

        /// <summary>Behaviours of this object and its children that are active in the hierarchy.</summary>
        internal IEnumerable<MonoBehaviour> Behaviours(bool ignoreActive = false)
        {
            if (!active && !ignoreActive) yield break;
            foreach (var c in components.ToList()) if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
            foreach (var child in transform.children.ToList())
                if (child.gameObject.active)
                    foreach (var mb in child.gameObject.Behaviours()) yield return mb;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public Component[] GetComponentsInChildren(Type type) => All().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();
        public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren(typeof(T)).Cast<T>().ToArray();
        internal IEnumerable<GameObject> All()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.All()) yield return g;
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, new[] { value }, options);
        public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, new object[0], options);
        void Send(string methodName, object[] args, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed) received |= PlayerLoop.Call(mb, methodName, args);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name) => PlayerLoop.Find(name);
        /// <summary>
        /// Any string is taken as a tag, and one with no match gives null. Unity throws for a tag
        /// its tag list does not define.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            PlayerLoop.roots.ToList().SelectMany(r => r.All()).FirstOrDefault(g => g.tag == tag && g.activeInHierarchy && g.InScene);
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentTransform;
        /// <summary>
        /// position is the world position, held as a plain value. Moving or turning a parent leaves
        /// its children where they are, unlike Unity, where children follow their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 scale = new Vector3(1, 1, 1);

        /// <summary>
        /// The parent's Euler angles are subtracted from this object's, instead of applying Unity's
        /// Inverse(parent.rotation) * rotation. The two agree only for turns about one shared axis,
        /// and the result here is not wrapped into 0 to 360.
        /// </summary>
        public Vector3 localEulerAngles
        {
            get => rotation.eulerAngles - (parent != null ? parent.rotation.eulerAngles : Vector3.zero);
            set => rotation = Quaternion.Euler(value + (parent != null ? parent.rotation.eulerAngles : Vector3.zero));
        }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 up => rotation * Vector3.up;
        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                else PlayerLoop.roots.Remove(gameObject);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                else PlayerLoop.roots.Add(gameObject);
            }
        }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        /// <summary>
        /// The matrix holds only position and rotation, with no scale, unlike Unity's full 4x4
        /// transform.
        /// </summary>
        public Matrix4x4 localToWorldMatrix => new Matrix4x4 { position = position, rotation = rotation };
        public Transform GetChild(int index) => children[index];
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.gameObject.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);
        /// <summary>
        /// Scale is ignored here, while Unity's InverseTransformPoint also divides by the object's
        /// scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 position) => Quaternion.Inverse(rotation) * (position - this.position);
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
        public void DetachChildren() { foreach (var c in children.ToList()) c.parent = null; }
    }

    /// <summary>The stand-in's player loop: scenes, frames, coroutines, Invoke, Destroy.</summary>
    public static class PlayerLoop
    {
        public const float FixedStep = 0.02f;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static bool building;
        public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static string pendingLevel;
        public static event Action FrameEnded;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static IEnumerable<GameObject> SceneObjects => roots.ToList().Where(r => !r.isAsset).SelectMany(r => r.All());

        public static GameObject Find(string name)
        {
            if (name.StartsWith("/")) name = name.Substring(1);
            var scene = roots.ToList().Where(r => !r.isAsset && !r.destroyed);
            if (name.Contains('/'))
            {
                var first = name.Substring(0, name.IndexOf('/'));
                foreach (var r in scene.Where(r => r.name == first && r.activeInHierarchy))
                {
                    var t = r.transform.Find(name.Substring(first.Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return scene.SelectMany(r => r.All()).FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.destroyed);
        }

        /// <summary>Marks an object as a prefab (an asset outside the scene, as Instantiate's original).</summary>
        public static GameObject Asset(GameObject go) { go.isAsset = true; go.active = false; return go; }

        static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls a message on a behaviour as Unity does (with its argument or without); a coroutine is started.</summary>
        public static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Method(mb.GetType(), name, args.Length);
            if (m == null && args.Length == 1) { m = Method(mb.GetType(), name, 0); args = new object[0]; }
            if (m == null) return false;
            var p = m.GetParameters();
            for (int i = 0; i < args.Length; i++)
                if (args[i] != null && !p[i].ParameterType.IsInstanceOfType(args[i]))
                    args[i] = Convert.ChangeType(args[i], p[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
            object result;
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
            return true;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in coroutines.Where(c => c.owner == mb).ToList()) { co.done = true; coroutines.Remove(co); }
        }

        static bool Waiting(Coroutine co)
        {
            switch (co.waitFor)
            {
                case WaitForSeconds w: return Time.time < w.until;
                case Coroutine c: return !c.done;
                case WWW www: return !www.isDone;
                default: return false;
            }
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                if (!top.MoveNext()) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
                co.waitFor = y;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) => invokes.Add((mb, method, Time.time + time, rate));
        internal static void CancelInvoke(MonoBehaviour mb, string method) => invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));

        public static void Destroy(Object obj, float t = 0)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.InScene)
                    foreach (var mb in go.Behaviours().ToList())
                    {
                        if (mb.enabled) Call(mb, "OnDisable");
                        Call(mb, "OnDestroy");
                    }
                foreach (var g in go.All().ToList())
                {
                    g.destroyed = true;
                    foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) StopCoroutines(mb); }
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                // A single destroyed behaviour is sent OnDisable only; Unity also sends it
                // OnDestroy.
                if (c is MonoBehaviour mb && c.owner.InScene && c.owner.activeInHierarchy && mb.enabled) Call(mb, "OnDisable");
                c.destroyed = true;
                c.owner.components.Remove(c);
                if (c is MonoBehaviour m) StopCoroutines(m);
            }
            else obj.destroyed = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = Clone(go, null, map);
            foreach (var c in map.Values.OfType<Component>().ToList()) Remap(c, map);
            copy.name = go.name + "(Clone)";
            copy.isAsset = false;
            // The clone is always made active, where Unity copies the original's active state.
            // Prefabs marked by Asset are inactive, so this step is what makes their clones run.
            copy.active = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!building) foreach (var mb in copy.Behaviours().ToList()) Wake(mb);
            return original is GameObject ? copy : map[original];
        }

        static GameObject Clone(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name) { active = go.active, tag = go.tag };
            copy.components.Clear();
            map[go] = copy;
            foreach (var c in go.components)
            {
                // Every field is copied, private and non-serialized ones included, where Unity's
                // Instantiate carries over only serialized fields.
                var cc = (Component)MemberwiseCloneOf(c);
                if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                if (cc is Transform t) { t.children = new List<Transform>(); t.parentTransform = null; }
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform.parent = parent;
            foreach (var child in go.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCloneOf(object o) => memberwise.Invoke(o, null);

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "children" || f.Name == "parentTransform" || f.IsInitOnly) continue;
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (v is Object[] arr && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Object[])arr.Clone();
                        for (int i = 0; i < copy.Length; i++) if (copy[i] != null && map.TryGetValue(copy[i], out var m)) copy[i] = m;
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && !(v is System.Array) && f.FieldType.IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(f.FieldType, list);
                        for (int i = 0; i < copy.Count; i++) if (copy[i] is Object e && map.TryGetValue(e, out var m)) copy[i] = m;
                        f.SetValue(c, copy);
                    }
                    else if (v is System.Array a && !f.FieldType.GetElementType().IsPrimitive) f.SetValue(c, a.Clone());
                }
        }

        /// <summary>Builds a scene: objects made by the builder are awoken once it has run, as a loaded scene is.</summary>
        public static void LoadScene(string name)
        {
            foreach (var r in roots.ToList()) if (!r.keepOnLoad && !r.isAsset) DestroyNow(r);
            Application.level = name;
            building = true;
            try { if (sceneBuilders.TryGetValue(name, out var build)) build(); else Debug.Log("No scene named " + name); }
            finally { building = false; }
            // Unlike Unity 4, no OnLevelWasLoaded message is sent to any object once the scene is
            // built.
            foreach (var mb in roots.ToList().Where(r => !r.isAsset).SelectMany(r => r.Behaviours()).ToList())
                if (!mb.awoken) Wake(mb);
        }

        /// <summary>One frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, then Destroy and LoadLevel.</summary>
        public static void Step()
        {
            var live = roots.ToList().Where(r => !r.isAsset).SelectMany(r => r.Behaviours()).ToList();
            foreach (var mb in live.Where(m => !m.started && m.enabled && m.Alive))
            {
                mb.started = true;
                Guard(() => Call(mb, "Start"));
            }
            // FixedUpdate runs exactly once per Step whenever timeScale is above zero. Unity runs
            // it zero or more times per frame to keep pace with time.
            if (Time.timeScale > 0) foreach (var mb in Live(live)) Guard(() => Call(mb, "FixedUpdate"));
            foreach (var mb in Live(live)) Guard(() => Call(mb, "Update"));
            invokes.RemoveAll(i => !i.owner.Alive);
            foreach (var inv in invokes.ToList())
            {
                if (inv.time > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.rate >= 0) invokes.Add((inv.owner, inv.method, inv.time + Math.Max(inv.rate, FixedStep), inv.rate));
                if (inv.owner.Alive && inv.owner.gameObject.activeInHierarchy) Guard(() => Call(inv.owner, inv.method));
            }
            foreach (var co in coroutines.ToList())
                if (!co.done && !Waiting(co)) Guard(() => Advance(co));
            foreach (var mb in Live(live)) Guard(() => Call(mb, "LateUpdate"));
            foreach (var d in doomed.ToList())
                if (d.time <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
            FrameEnded?.Invoke();
            Time.Tick();
            if (pendingLevel != null) { var l = pendingLevel; pendingLevel = null; LoadScene(l); }
        }

        /// <summary>As in Unity, a script's exception is logged and the frame goes on.</summary>
        static void Guard(Action call)
        {
            try { call(); }
            catch (Exception e) { Debug.Log("error: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]); }
        }

        static IEnumerable<MonoBehaviour> Live(List<MonoBehaviour> list) =>
            list.Where(m => m.Alive && m.enabled && m.started && m.gameObject.activeInHierarchy);

        /// <summary>Calls OnGUI on every live behaviour (the host's "gui" pass).</summary>
        public static void Gui() { foreach (var mb in Live(roots.ToList().SelectMany(r => r.Behaviours()).ToList())) Call(mb, "OnGUI"); }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 lhs, Vector3 rhs) => (lhs - rhs).magnitude < 1e-5f;
        public static bool operator !=(Vector3 lhs, Vector3 rhs) => !(lhs == rhs);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    /// <summary>A rotation, kept as a unit quaternion.</summary>
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        static Quaternion Axis(Vector3 axis, float degrees)
        {
            var h = degrees * Mathf.Deg2Rad / 2;
            var s = (float)Math.Sin(h);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h));
        }
        /// <summary>Unity's order: z, then x, then y.</summary>
        public static Quaternion Euler(Vector3 e) =>
            Axis(new Vector3(0, 1, 0), e.y) * Axis(new Vector3(1, 0, 0), e.x) * Axis(new Vector3(0, 0, 1), e.z);
        public Vector3 eulerAngles
        {
            get
            {
                if (x == 0 && y == 0 && z == 0 && w == 0) return Vector3.zero;
                var sx = 2 * (w * x - y * z);
                float ex = Math.Abs(sx) >= 1 ? Math.Sign(sx) * 90f : (float)(Math.Asin(sx) * Mathf.Rad2Deg);
                float ey = (float)(Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * Mathf.Rad2Deg);
                float ez = (float)(Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * Mathf.Rad2Deg);
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }
        static float Wrap(float a) { a %= 360; if (a < 0) a += 360; return Math.Abs(a - 360) < 1e-3f ? 0 : (float)Math.Round(a, 3); }
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion LookRotation(Vector3 forward)
        {
            var yaw = (float)(Math.Atan2(forward.x, forward.z) * Mathf.Rad2Deg);
            var flat = (float)Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
            var pitch = (float)(-Math.Atan2(forward.y, flat) * Mathf.Rad2Deg);
            return Euler(new Vector3(pitch, yaw, 0));
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Matrix4x4
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
        public static Color gray => grey;
        public static Color green => new Color(0, 1, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => (r, g, b, a).GetHashCode();
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = (float)(180 / Math.PI);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float Lerp(float from, float to, float t) => from + (to - from) * Clamp01(t);
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// NextDouble stays below 1, so max is never returned, whereas Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        public static float value => (float)random.NextDouble();
        public static int seed { set => random = new System.Random(value); }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed, unlike Unity's measured frame length: 0.02 s at timeScale 1, 0.01 s
        /// at 0.5, and 0 when paused.
        /// </summary>
        public static float deltaTime => timeScale * PlayerLoop.FixedStep;
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// This is no clock. Tick adds FixedStep to it every Step whatever timeScale is, so 50
        /// Steps read as 1 s however long they took.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        internal static void Tick() { time += deltaTime; realtimeSinceStartup += PlayerLoop.FixedStep; }
    }

    public static class Application
    {
        internal static string level = "";
        public static bool quit;
        /// <summary>The setting GAME_DATA_PATH chooses the folder; else "data" under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = System.IO.Path.Combine(Environment.CurrentDirectory, "data");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string loadedLevelName => level;
        /// <summary>
        /// The setting is dropped, since every frame lasts FixedStep.
        /// </summary>
        public static int targetFrameRate { set { } }
        public static void LoadLevel(string name) => PlayerLoop.pendingLevel = name;
        /// <summary>
        /// Nothing stops here. quit is only a flag for the host to read, and no OnApplicationQuit
        /// message is sent, unlike Unity.
        /// </summary>
        public static void Quit() { quit = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class Screen
    {
        public static int sleepTimeout { set { } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static System.IO.TextWriter output = Console.Out;
        public static void Log(object message) => output.WriteLine(message);
    }

    /// <summary>The device's vibration: printed, nothing shakes.</summary>
    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public float pitch { get; set; } = 1;
        /// <summary>
        /// isPlaying turns true and stays true, because no clip ever ends, whereas Unity's goes
        /// false once playback finishes.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object { }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>A wheel whose contact, rpm and ground force are plain values the host sets.</summary>
    public class WheelCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float steerAngle { get; set; }
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float rpm { get; set; }
        public bool isGrounded { get; set; } = true;
        public float force { get; set; }
        public float sidewaysSlip { get; set; }
        public JointSpring suspensionSpring { get; set; }
        public WheelFrictionCurve forwardFriction { get; set; } = new WheelFrictionCurve { stiffness = 1, asymptoteSlip = 2 };
        public WheelFrictionCurve sidewaysFriction { get; set; } = new WheelFrictionCurve { stiffness = 1, asymptoteSlip = 2 };
        public bool GetGroundHit(out WheelHit hit)
        {
            // The hit is filled in even when isGrounded is false. Its point is fixed below the
            // wheel along -up, at radius 0.5 plus half of 0.3, so 0.65 by default, whereas Unity
            // takes the point from the real ground contact.
            hit = new WheelHit { point = transform.position - transform.up * (radius + suspensionDistance / 2), force = force, sidewaysSlip = sidewaysSlip };
            return isGrounded;
        }
    }

    public struct WheelHit
    {
        public Vector3 point { get; set; }
        public float force { get; set; }
        public float sidewaysSlip { get; set; }
    }

    public struct JointSpring
    {
        public float spring;
    }

    public struct WheelFrictionCurve
    {
        public float stiffness { get; set; }
        public float asymptoteSlip { get; set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public Vector3 centerOfMass { get; set; }
        public bool sleeping;
        /// <summary>
        /// The force is dropped and velocity is never integrated, so a body moves only when a
        /// script or the host sets its transform. IsSleeping reports the sleeping field the host
        /// sets.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
        public bool IsSleeping() => sleeping;
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; set; }
        public GameObject gameObject { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        Material mat;
        /// <summary>
        /// The first read makes a blank white Material, where Unity gives an instance copied from
        /// the shared material.
        /// </summary>
        public Material material { get => mat ?? (mat = new Material()); set => mat = value; }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh();
    }

    public class Mesh : Object
    {
        /// <summary>
        /// Nothing is combined, and the mesh keeps its old content.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine) { }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }
        /// <summary>
        /// The texture is dropped.
        /// </summary>
        public void SetTexture(string propertyName, Texture texture) { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Every name gives a new Shader, even a name Unity would not find and would answer with
        /// null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class ParticleSystem : Component
    {
        public bool enableEmission { get; set; }
        public Color startColor { get; set; }
    }

    public class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public class LightmapSettings : Object
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
    }

    public enum KeyCode { JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10 }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    public class HideInInspector : Attribute { }
}
