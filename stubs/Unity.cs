// Stand-in for the Unity engine (namespace UnityEngine): the object tree, components, the MonoBehaviour
// lifecycle, Invoke and coroutines by game time. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        string _name;
        public virtual string name { get => _name; set => _name = value; }
        static bool IsNull(Object o) => (object)o == null || o.dead;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
        public static void Destroy(Object o) { if (o) Engine.destroyQueue.Add(o); }
        /// <summary>
        /// Only marks the object dead. Unity's DestroyImmediate sends OnDisable and OnDestroy and
        /// removes the object at once, but here a component stays in its object's list and a
        /// GameObject stays in its tree.
        /// </summary>
        public static void DestroyImmediate(Object o) { if (o) o.dead = true; }   // an asset such as a material
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        /// <summary>
        /// The position and rotation are ignored: the copy keeps the original's local position and
        /// rotation, where Unity places the clone at the given ones.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null);
        internal Object MemberwiseCopy() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, blank, asset;
        public Transform transform => (Transform)comps[0];
        public GameObject(string name = "New Game Object") : this(name, false) { Engine.roots.Add(this); }
        /// <summary>
        /// Each object that is not bare starts with a RectTransform, where Unity gives a plain new
        /// GameObject a Transform.
        /// </summary>
        internal GameObject(string name, bool blank, bool bare = false) { this.name = name; this.blank = blank; if (!bare) Attach(new RectTransform()); }
        internal void Attach(Component c) { c.gameObject = this; comps.Add(c); }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !dead && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !asset);
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.Propagate(this, !was);
        }
        public T GetComponent<T>() where T : class => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            foreach (var c in comps) if (!c.dead && t.IsInstanceOfType(c)) return c;
            // On a blank placeholder, a missing UnityEngine type or a type in Engine.autoTypes is
            // added and returned. Unity returns null.
            return blank && Engine.AutoAdd(t) ? AddComponent(t) : null;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy && Engine.live) Engine.Wake(mb);
            return c;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class =>
            Engine.Walk(this, includeInactive).SelectMany(g => g.comps).Where(c => !c.dead).OfType<T>().ToArray();
        public static GameObject Find(string path) => Engine.Find(path);
        // Calls the method on every script of the object that has it.
        public void SendMessage(string method, object value = null)
        {
            // A script without the method is skipped silently. Unity's SendMessage, with its
            // default options, logs an error when no component receives the message.
            foreach (var mb in comps.OfType<MonoBehaviour>().ToList()) if (value == null) Engine.Send(mb, method); else Engine.Send(mb, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        /// <summary>
        /// Only local positions are added up. Unity also applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position { get => _parent != null ? _parent.position + localPosition : localPosition; set => localPosition = _parent != null ? value - _parent.position : value; }
        /// <summary>
        /// The parents' rotations are not applied: the world rotation equals the local one.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            var go = gameObject;
            bool was = go.activeInHierarchy;
            // worldPositionStays is ignored and localPosition is kept, so the world position moves
            // with the new parent. Unity's default keeps the world position.
            if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(go);
            _parent = p;
            if (p != null) p.children.Add(this); else if (!go.asset) Engine.roots.Add(go);
            if (was != go.activeInHierarchy) Engine.Propagate(go, !was);
        }
        // Finds a child by relative path. A path nothing created becomes a blank placeholder, as the scene
        // would have held it, except rows of a list ("grid") that the code creates itself (not "child").
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var n in path.TrimEnd('/').Split('/')) // a trailing slash names the same object, as in Unity
            {
                var c = t.children.FirstOrDefault(x => x.name == n);
                if (c == null)
                {
                    // While a scene is being built, or under a blank object outside a "grid", a
                    // missing child is created instead of found. Unity's Transform.Find returns
                    // null.
                    if (!Engine.building && (t.name == "grid" && n != "child" || !t.gameObject.blank)) return null;
                    c = Engine.Blank(n, t).transform;
                }
                t = c;
            }
            return t;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awake && gameObject.activeInHierarchy)
                {
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
                    if (value && !mb.started) Engine.toStart.Add(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Call { mb = this, method = method, due = Engine.time + time });
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { mb = this, it = routine };
            // Runs the coroutine even when the object is inactive. Unity refuses to start it and
            // logs an error.
            if (Engine.Step(c)) Engine.coroutines.Add(c);
            return c;
        }
    }

    public sealed class Coroutine { internal MonoBehaviour mb; internal IEnumerator it; internal double due; internal int frame; }
    public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class AsyncOperation { public bool isDone; }
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    public class ExecuteInEditMode : Attribute { }

    // The engine's state and frame loop; UnityHost drives it.
    internal static class Engine
    {
        internal class Call { public MonoBehaviour mb; public string method; public double due; }
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Call> invokes = new List<Call>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        internal static HashSet<Type> autoTypes = new HashSet<Type>();
        internal static List<string> errors = new List<string>();
        internal static double time;
        internal static float deltaTime;
        internal static int frame;
        internal static bool live = true, building, quit;
        internal static Action<GameObject> onBlank;
        const double Eps = 1e-4;

        internal static bool AutoAdd(Type t) => autoTypes.Contains(t) || t.Namespace != null && t.Namespace.StartsWith("UnityEngine");

        internal static GameObject Blank(string name, Transform parent)
        {
            var g = new GameObject(name, true);
            g.transform.SetParent(parent);
            onBlank?.Invoke(g);
            return g;
        }

        internal static GameObject Find(string path)
        {
            var parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            if (parts.Length == 2)
            {
                var r = roots.FirstOrDefault(g => g.name == parts[0] && !g.dead);
                return r?.transform.Find(parts[1])?.gameObject;
            }
            // Inactive objects are found too. Unity's GameObject.Find returns only active ones.
            return roots.FirstOrDefault(g => g.name == path && !g.dead) ?? roots.SelectMany(r => Walk(r, true)).FirstOrDefault(g => g.name == path && !g.dead);
        }

        // The object and its descendants (only the active ones unless inactiveToo).
        internal static IEnumerable<GameObject> Walk(GameObject g, bool inactiveToo)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                if (inactiveToo || c.gameObject.active)
                    foreach (var x in Walk(c.gameObject, inactiveToo)) yield return x;
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject g, bool inactiveToo) =>
            Walk(g, inactiveToo).SelectMany(x => x.comps.OfType<MonoBehaviour>().ToList());

        internal static IEnumerable<MonoBehaviour> Active() =>
            roots.Where(r => r.active).ToList().SelectMany(r => Behaviours(r, false)).Where(m => !m.dead && m.enabled);

        // The object's activeInHierarchy changed: Awake/OnEnable (and Start later), or OnDisable.
        internal static void Propagate(GameObject g, bool on)
        {
            if (!live) return;
            foreach (var mb in Behaviours(g, false).ToList())
            {
                if (on) Wake(mb);
                else if (mb.enabled && mb.awake) { Send(mb, "OnDisable"); coroutines.RemoveAll(c => c.mb == (object)mb); }
            }
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awake) { mb.awake = true; Send(mb, "Awake"); }
            if (mb.enabled) { Send(mb, "OnEnable"); if (!mb.started) toStart.Add(mb); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(t, name)] = m;
        }

        // Calls a message as Unity does: a missing method is skipped, an exception is logged and play goes on.
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = args.Length == 0 ? Method(mb.GetType(), name) : mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { var r = m.Invoke(mb, args); if (r is IEnumerator e) mb.StartCoroutine(e); }
            catch (TargetInvocationException e) { Error(e.InnerException); }
        }

        internal static void Error(Exception e)
        {
            errors.Add(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static void RunStarts()
        {
            while (toStart.Count > 0)
            {
                var list = toStart.ToList(); toStart.Clear();
                foreach (var mb in list)
                    if (!mb.started && !mb.dead && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Send(mb, "Start"); }
            }
        }

        // Runs a coroutine to its next yield; false when it has ended.
        internal static bool Step(Coroutine c)
        {
            try { if (!c.it.MoveNext()) return false; }
            catch (Exception e) { Error(e); return false; }
            // Only WaitForSeconds delays. Any other yielded value, including a Coroutine or an
            // AsyncOperation, resumes on the next frame, where Unity waits for that routine or
            // load to finish.
            c.due = c.it.Current is WaitForSeconds w ? time + w.seconds : time;
            c.frame = frame;
            return true;
        }

        internal static void Frame(float dt)
        {
            frame++; time += dt; deltaTime = dt;
            RunStarts();
            foreach (var mb in Active().ToList()) if (mb.started && !mb.dead) Send(mb, "Update");
            foreach (var c in invokes.Where(c => c.due <= time + Eps).OrderBy(c => c.due).ToList())
            {
                invokes.Remove(c);
                if (c.mb) Send(c.mb, c.method);
            }
            foreach (var c in coroutines.ToList())
                if (c.frame < frame && c.due <= time + Eps && coroutines.Remove(c) && c.mb && c.mb.gameObject.activeInHierarchy && Step(c)) coroutines.Add(c);
            foreach (var mb in Active().ToList()) if (mb.started && !mb.dead) Send(mb, "LateUpdate");
            foreach (var mb in Active().ToList()) if (mb.started && !mb.dead) Send(mb, "OnGUI");
            Event.current = new Event(); Input.drag = Vector2.zero; Input.mouseDown = false; Input.keyUp = null;
            EndOfFrame();
        }

        internal static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList(); destroyQueue.Clear();
                foreach (var o in list) Kill(o);
            }
            PlayerPrefs.Flush();
            UnityEngine.SceneManagement.SceneManager.Finish();
        }

        internal static void Kill(Object o)
        {
            if (o.dead) return;
            if (o is Component c)
            {
                // No OnDestroy is sent to the component or, further down, to any script of a
                // destroyed GameObject, as Unity would.
                if (c is MonoBehaviour mb && mb.awake && mb.enabled && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                if (c is Transform) { Kill(c.gameObject); return; }
                c.dead = true; c.gameObject.comps.Remove(c);
                return;
            }
            var g = (GameObject)o;
            if (g.activeInHierarchy) Propagate(g, false);
            foreach (var x in Walk(g, true).ToList()) { x.dead = true; foreach (var k in x.comps) k.dead = true; }
            invokes.RemoveAll(c => c.mb.dead); coroutines.RemoveAll(c => c.mb.dead);
            g.transform.SetParent(null); roots.Remove(g);
        }

        // Instantiate: copies the tree and each component's fields; references into the copied tree go to the copies.
        internal static Object Clone(Object original, Transform parent)
        {
            var srcGo = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var all = Walk(srcGo, true).ToList();
            foreach (var s in all)
            {
                var d = new GameObject(s.name, s.blank, true) { active = s.active };
                map[s] = d;
                foreach (var c in s.comps)
                {
                    var k = (Component)c.MemberwiseCopy();
                    if (k is MonoBehaviour mb) mb.awake = mb.started = false;
                    map[c] = k; d.comps.Add(k);
                }
            }
            foreach (var k in map.Values.OfType<Component>().ToList()) Remap(k, map);
            var root = (GameObject)map[srcGo];
            root.name = srcGo.name + "(Clone)";
            root.transform._parent = null;
            bool wasLive = live; live = false;
            root.transform.SetParent(parent);
            live = wasLive;
            if (root.activeInHierarchy) Propagate(root, true);
            return original is Component ? (Object)map[original] : root;
        }

        static void Remap(object k, Dictionary<object, object> map)
        {
            for (var t = k.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(k);
                    if (v == null) continue;
                    if (map.TryGetValue(v, out var m)) f.SetValue(k, m);
                    else if (v is Array a) { var n = (Array)a.Clone(); for (int i = 0; i < n.Length; i++) if (n.GetValue(i) is object e && map.TryGetValue(e, out var me)) n.SetValue(me, i); f.SetValue(k, n); }
                    else if (v is IList l && v.GetType().IsGenericType)
                    { var n = (IList)Activator.CreateInstance(v.GetType()); foreach (var e in l) n.Add(e != null && map.TryGetValue(e, out var me) ? me : e); f.SetValue(k, n); }
                }
        }
    }
}
