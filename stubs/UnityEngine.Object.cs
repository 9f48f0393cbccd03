// Stands in for the Unity engine's object model: Object, GameObject, Component, Transform (scene tree, ids, destroy, clone).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object o) => (o == null || o is Object) && this == (Object)o;

        static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static void Destroy(Object o) => Destroy(o, 0f);
        public static void Destroy(Object o, float t)
        {
            if ((object)o != null) Scene.destroyQueue.Add((o, Time.time + t));
        }
        public static void DestroyImmediate(Object o) => Scene.DestroyNow(o);

        public static Object Instantiate(Object original) => Scene.Clone(original);

        public static Object FindObjectOfType(Type t) => Scene.FindAll(t, false).FirstOrDefault();
        public static Object[] FindObjectsOfType(Type t) => Typed(t, Scene.FindAll(t, false).ToArray());
        public static Object[] FindObjectsOfTypeAll(Type t) => Typed(t, Scene.FindAll(t, true).ToArray());
        static Object[] Typed(Type t, Object[] a) { var r = (Object[])System.Array.CreateInstance(t, a.Length); a.CopyTo(r, 0); return r; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfFlag = true, wasActive = true, isAsset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Scene.objects.Add(this);
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        internal GameObject root => transform.root.gameObject;

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; (object)t != null; t = t.parentT)
                    if (!t.gameObject.activeSelfFlag || t.gameObject.isAsset || t.gameObject.destroyed) return false;
                return true;
            }
        }
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActive(bool value)
        {
            activeSelfFlag = value;
            Scene.RefreshActive(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
        }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Scene.Activate(mb);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component Own(Type t) => comps.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));

        public Component GetComponent(Type t)
        {
            var c = Own(t);
            // With Host.Placeholders on, asking for an engine component the object lacks adds a
            // blank one and returns it, unlike Unity, which returns null. Renderer and Collider
            // become MeshRenderer and BoxCollider through Scene.Concrete.
            if (c == null && Scene.Inventable(t) && !destroyed) c = AddComponent(Scene.Concrete(t));
            return c;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component[] GetComponents(Type t) => comps.Where(c => !c.destroyed && t.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) =>
            transform.Subtree().Where(x => includeInactive || x.gameObject.activeInHierarchy)
                .SelectMany(x => x.gameObject.GetComponents(t)).ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component GetComponentInChildren(Type t)
        {
            var c = GetComponentsInChildren(t).FirstOrDefault();
            // As in GetComponent, a missing engine component is added to this object instead of
            // giving null as Unity does.
            if (c == null && Scene.Inventable(t) && !destroyed) c = AddComponent(Scene.Concrete(t));
            return c;
        }
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public Animation animation => GetComponent<Animation>();

        public static GameObject Find(string path) => Scene.Find(path);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public bool active { get => go.active; set => go.active = value; }

        public Component GetComponent(Type t) => go.GetComponent(t);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component[] GetComponents(Type t) => go.GetComponents(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component GetComponentInChildren(Type t) => go.GetComponentInChildren(t);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

        public Renderer renderer => go.renderer;
        public Collider collider => go.collider;
        public Camera camera => go.camera;
        public Animation animation => go.animation;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;
        bool HasParent => (object)parentT != null;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => HasParent ? parentT.TransformPoint(lp) : lp;
            set => lp = HasParent ? parentT.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => HasParent ? parentT.rotation * lr : lr;
            set => lr = HasParent ? Quaternion.Inverse(parentT.rotation) * value : value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        internal Vector3 lossyScale => HasParent ? Vector3.Scale(parentT.lossyScale, ls) : ls;

        internal Vector3 TransformPoint(Vector3 p)
        {
            var v = lp + lr * Vector3.Scale(ls, p);
            return HasParent ? parentT.TransformPoint(v) : v;
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (HasParent) p = parentT.InverseTransformPoint(p);
            var v = Quaternion.Inverse(lr) * (p - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent { get => parentT; set => SetParent(value); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                var s = HasParent ? parentT.lossyScale : Vector3.one;
                ls = new Vector3(s.x == 0 ? ls.x : ws.x / s.x, s.y == 0 ? ls.y : ws.y / s.y, s.z == 0 ? ls.z : ws.z / s.z);
            }
            Scene.RefreshActive(go);
        }
        internal void Link(Transform p)
        {
            if (HasParent) parentT.children.Remove(this);
            parentT = p;
            if (HasParent) p.children.Add(this);
        }
        internal Transform root { get { var t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public int GetChildCount() => children.Count;
        public Transform GetChild(int i) => children[i];
        public void Rotate(float x, float y, float z) => lr = lr * Quaternion.Euler(x, y, z);
        public bool IsChildOf(Transform p) { for (var t = this; (object)t != null; t = t.parentT) if (t == p) return true; return false; }

        /// <summary>
        /// With Host.Placeholders on, a path that does not exist is built out of new empty
        /// children, unless its last name is listed in Host.Absent. Unity returns null for a
        /// missing child.
        /// </summary>
        public Transform Find(string path) => Path(path, Host.Placeholders && !Host.Absent.Contains(path.Substring(path.LastIndexOf('/') + 1)));
        public Transform FindChild(string path) => Find(path);
        internal Transform Path(string path, bool create)
        {
            var t = this;
            foreach (var seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                var next = t.children.FirstOrDefault(c => !c.destroyed && c.go.name == seg);
                if (next == null)
                {
                    if (!create || t.destroyed) return null;
                    next = new GameObject(seg).transform;
                    next.Link(t);
                    Scene.RefreshActive(next.go);
                }
                t = next;
            }
            return t;
        }
        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.Subtree()) yield return d;
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    // Scene bookkeeping shared by the stand-in types.
    static class Scene
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal static IEnumerable<GameObject> Live() => objects.ToArray().Where(g => !g.destroyed && !g.root.isAsset);

        internal static IEnumerable<Object> FindAll(Type t, bool all)
        {
            var gos = all ? objects.Where(g => !g.destroyed) : Live().Where(g => g.activeInHierarchy);
            foreach (var g in gos.ToArray())
            {
                if (t.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.comps.ToArray()) if (!c.destroyed && t.IsInstanceOfType(c)) yield return c;
            }
            if (all)
                foreach (var a in assets.Values.Distinct()) if (!(a is GameObject) && !a.destroyed && t.IsInstanceOfType(a)) yield return a;
        }

        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            var segs = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (var g in Live())
            {
                if (g.name != segs[0] || !g.activeInHierarchy || (rooted && g.transform.parentT != null)) continue;
                var t = segs.Length > 1 ? g.transform.Path(segs[1], false) : g.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        // Engine components (defined in this assembly) that a scene would have held are made blank on first look-up.
        internal static bool Inventable(Type t) => Host.Placeholders && t != null && t.Assembly == typeof(Object).Assembly
            && typeof(Component).IsAssignableFrom(t) && !Concrete(t).IsAbstract
            && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);
        internal static Type Concrete(Type t) => t == typeof(Renderer) ? typeof(MeshRenderer) : t == typeof(Collider) ? typeof(BoxCollider) : t;

        internal static void RefreshActive(GameObject g)
        {
            if (g.destroyed) return;
            bool now = g.activeInHierarchy;
            if (now != g.wasActive)
            {
                g.wasActive = now;
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                    {
                        if (now) Activate(mb);
                        else { Disable(mb); mb.StopAllCoroutines(); }
                    }
            }
            foreach (var c in g.transform.children.ToArray()) RefreshActive(c.go);
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabledFlag && !mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
        }
        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
        }

        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static MethodInfo Method(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
                m = ms.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? ms.FirstOrDefault();
            }
            return methods[(type, name, withArg)] = m;
        }
        internal static bool Has(MonoBehaviour mb, string name) => Method(mb.GetType(), name, false) != null;

        // Calls a script message by name; a returned enumerator runs as a coroutine; errors are logged as Unity does.
        internal static void Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            var m = Method(mb.GetType(), name, withArg && arg != null);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (Exception e) { Log(e is TargetInvocationException t ? t.InnerException : e); }
        }
        internal static void Log(Exception e) => Console.WriteLine("Exception: " + e);

        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                var all = g.transform.Subtree().Reverse().ToArray();
                foreach (var t in all)
                    foreach (var c in t.go.comps.ToArray())
                        if (c is MonoBehaviour mb) { Disable(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
                g.transform.Link(null);
                foreach (var t in all)
                {
                    foreach (var c in t.go.comps) Kill(c);
                    t.go.destroyed = true;
                    objects.Remove(t.go);
                }
            }
            else if (o is Transform) { }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { Disable(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
                c.go.comps.Remove(c);
                Kill(c);
            }
            else o.destroyed = true;
        }
        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        // Instantiate: copies a hierarchy with its components; references inside it point at the copies.
        internal static Object Clone(Object original)
        {
            if (original is GameObject || original is Component)
            {
                var src = original is Component oc ? oc.go : (GameObject)original;
                var map = new Dictionary<object, object>();
                var pairs = new List<(Component, Component)>();
                var copy = CloneTree(src, map, pairs);
                foreach (var (a, b) in pairs) CopyFields(a, b, map);
                copy.name = src.name + "(Clone)";
                RefreshActive(copy);
                return (Object)map[original];
            }
            // Any other object is copied one level deep, so reference fields are shared by the
            // original and the copy; for example, a Material's property table. Unity's Instantiate
            // gives an independent asset. The copy gets a fresh id.
            var o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            o.id = ++Object.lastId;
            o.name = original.name + "(Clone)";
            return o;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag, wasActive = false };
            map[src] = g;
            var st = src.transform;
            var t = g.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (var c in src.comps.Skip(1))
            {
                if (c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in st.children.ToArray())
                if (!ch.destroyed) CloneTree(ch.go, map, pairs).transform.Link(t);
            return g;
        }

        static readonly Type[] baseTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            if (from is Behaviour bf) ((Behaviour)to).enabledFlag = bf.enabledFlag;
            for (var t = from.GetType(); t != null && Array.IndexOf(baseTypes, t) < 0 && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && !f.CustomAttributes.Any(a => a.AttributeType.Name == "SerializeField")) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, engine, depth));
                }
            }
        }
        static bool Serializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly);
        }
        static object CopyValue(object v, Dictionary<object, object> map, bool engine, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, engine, depth), i);
                return n;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(CopyValue(x, map, engine, depth));
                return n;
            }
            if (v is IDictionary d)
            {
                var n = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in d) n[e.Key] = CopyValue(e.Value, map, engine, depth);
                return n;
            }
            // Serializable classes held by a script field more than six levels down are shared
            // with the original instead of copied. The same goes for any class held by an engine
            // component. Unity's Instantiate gives the copy its own instances.
            if (engine || depth > 6 || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
