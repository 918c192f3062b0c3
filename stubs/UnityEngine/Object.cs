// Stand-in for Unity's objects, scene and behaviours (UnityEngine); not the real engine.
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

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Gives only the name, while Unity's Object.ToString adds the type in parentheses after
        /// it.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj)
        {
            if (obj) Engine.doomed.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) obj.DestroyNow();
        }

        internal virtual void DestroyNow() => destroyed = true;

        internal Object Copy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);

        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when a tag not defined
        /// in the project is set or searched for.
        /// </summary>
        public string tag = "Untagged";

        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Collider collider => GetComponent<Collider>();

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b && !Engine.loading && activeInHierarchy) Engine.Wake(b);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy) return null;
            return GetComponent(type) ?? transform.children.Select(t => t.gameObject.GetComponentInChildren(type)).FirstOrDefault(c => c != null);
        }

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

        /// <summary>
        /// A message that no behaviour handles is dropped silently here, while Unity's default
        /// RequireReceiver option logs an error for it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            var root = Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == path[0] && (path.Length == 1 || g.transform.parent == null));
            if (root == null || path.Length == 1) return root;
            var t = root.transform.Find(string.Join("/", path.Skip(1)));
            return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        internal override void DestroyNow()
        {
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyNow();
            foreach (var c in components.ToList()) c.DestroyNow();
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public Collider collider => GetComponent<Collider>();

        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public Renderer renderer => GetComponent<Renderer>();

        public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal virtual void OnCloned() { }

        internal override void DestroyNow()
        {
            // OnDestroy runs here on any behaviour, even one that was never awoken, while Unity
            // calls it only on objects that were active before.
            if (this is Behaviour b && b.Live) b.Call("OnDisable");
            (this as Behaviour)?.Call("OnDestroy");
            gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool Live => !destroyed && isEnabled && gameObject.activeInHierarchy;

        internal override void OnCloned() => awoken = started = false;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal MethodInfo Method(string name)
        {
            if (!methods.TryGetValue((GetType(), name), out var m))
            {
                for (var t = GetType(); m == null && t != typeof(Component); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                methods[(GetType(), name)] = m;
            }
            return m;
        }

        internal object Call(string name, object value = null)
        {
            var m = Method(name);
            if (m == null) return null;
            try
            {
                return m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null, false);

        public Coroutine StartCoroutine(string methodName, object value = null) =>
            Engine.StartRoutine(this, (IEnumerator)Call(methodName, value), methodName, false);

        public void StopCoroutine(string methodName)
        {
            foreach (var r in Engine.routines.Where(r => r.owner == this && r.name == methodName)) r.done = true;
        }

        public void Invoke(string methodName, float time) => Engine.StartRoutine(this, InvokeAfter(methodName, time), methodName, true);

        IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Call(methodName);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal bool done, invoke;
        internal int frame;
        internal float until;
        internal Coroutine waitFor;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    // The host's part: the scene's objects and the frame loop that the Unity editor would run.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static bool loading;
        static int frame;

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame();
            var all = objects.ToList().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            foreach (var b in all.Where(b => b.Live && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            // FixedUpdate and OnGUI run exactly once per step in this stub, while Unity runs
            // FixedUpdate zero or more times a frame on a fixed timestep and OnGUI once per GUI
            // event, which can be several times a frame.
            Run(all, "FixedUpdate");
            Run(all, "Update");
            foreach (var r in routines.ToList()) Advance(r);
            routines.RemoveAll(r => r.done);
            Run(all, "LateUpdate");
            GUI.labels.Clear();
            Run(all, "OnGUI");
            var dead = doomed.ToList();
            doomed.Clear();
            dead.ForEach(Object.DestroyImmediate);
        }

        static void Run(List<Behaviour> all, string method)
        {
            foreach (var b in all)
                if (b.Live && b.started) b.Call(method);
        }

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                b.Call("Awake");
            }
            if (b.Live) b.Call("OnEnable");
        }

        internal static void ActiveChanged(GameObject g, bool nowActive)
        {
            foreach (var b in g.components.OfType<Behaviour>().ToList())
            {
                if (nowActive) Wake(b);
                else if (b.enabled && b.awoken) b.Call("OnDisable");
            }
            if (!nowActive)
                foreach (var r in routines.Where(r => r.owner.gameObject == g && !r.invoke)) r.done = true;
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        static void WakeAll(IEnumerable<GameObject> built)
        {
            foreach (var g in built)
                if (g.activeInHierarchy)
                    foreach (var b in g.components.OfType<Behaviour>().ToList()) Wake(b);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name, bool invoke)
        {
            var r = new Coroutine { owner = owner, routine = routine, name = name, invoke = invoke };
            routines.Add(r);
            Advance(r);
            return r;
        }

        static void Advance(Coroutine r)
        {
            if (r.done || frame < r.frame || Time.time < r.until || (r.waitFor != null && !r.waitFor.done)) return;
            if (r.owner.destroyed || !r.routine.MoveNext())
            {
                r.done = true;
                return;
            }
            r.frame = frame + 1;
            r.until = r.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
            r.waitFor = r.routine.Current as Coroutine;
        }

        internal static void Clear()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) g.DestroyNow();
            routines.Clear();
        }

        internal static void Load(Action build)
        {
            loading = true;
            int first = objects.Count;
            try { build(); }
            finally { loading = false; }
            WakeAll(objects.Skip(first).ToList());
        }

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try { copy = CloneTree(source, map); }
            finally { loading = wasLoading; }
            copy.name = source.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!loading) WakeAll(map.Values.OfType<GameObject>());
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // The clone copies every field, including private and non-serialized ones, and
                // shares lists and other reference fields with the source. Remap then redirects
                // only single Object fields and Object arrays. Unity's Instantiate copies only
                // serialized fields, duplicates serialized lists and arrays, and remaps references
                // inside lists too.
                var clone = (Component)c.Copy();
                clone.gameObject = copy;
                clone.OnCloned();
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var m)) f.SetValue(c, m);
                    else if (v is Object[] array && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out m)) copy[i] = m;
                        f.SetValue(c, copy);
                    }
                }
        }
    }
}
