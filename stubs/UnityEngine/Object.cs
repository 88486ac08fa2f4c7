// Stand-in for the Unity engine, not the engine: objects, components and their lifecycle, with
// only the members the project's scripts call. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) { return !(o is null) && !o.destroyed; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        internal virtual void DestroyNow() { destroyed = true; }

        public static void Destroy(Object obj)
        {
            if (!Engine.destroys.Contains(obj)) Engine.destroys.Add(obj);
        }

        public static void DestroyImmediate(Object obj) { obj.DestroyNow(); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be passed: the cast throws InvalidCastException for a
            // component, which Unity accepts by cloning its GameObject and returning the matching
            // component.
            return (T)(Object)Clone((GameObject)(Object)original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = Clone((GameObject)(Object)original, null);
            // The rotation argument is ignored, where Unity gives it to the clone.
            clone.transform.position = position;
            return (T)(Object)clone;
        }

        // Copies the object, its components' fields and its children; a field pointing into the
        // original's hierarchy points into the clone's. The clone is woken once it is whole.
        static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = Copy(original, map);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component)) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // As Unity serializes: public or [SerializeField] fields, not [NonSerialized] ones.
                        if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                        object v = f.GetValue(pair.Key);
                        Object mapped;
                        // A non-Object reference such as an array or list is shared with the
                        // original, where Unity's serialization gives the clone its own copy.
                        f.SetValue(pair.Value, v is Object o && map.TryGetValue(o, out mapped) ? mapped : v);
                    }
            }
            root.Change(() => { root.transform.Attach(parent); root.active = original.active; });
            return root;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { active = false };
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (Component c in original.components)
                if (!(c is Transform)) map[c] = g.Attach(c.GetType());
            foreach (Transform child in original.transform)
            {
                GameObject copy = Copy(child.gameObject, map);
                copy.transform.Attach(g.transform);
                copy.active = child.gameObject.active;
            }
            return g;
        }
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform, where Unity's new GameObject gets a plain
            // Transform; Scene.cs relies on this when it reads RectTransform from plain objects.
            transform = (Transform)Attach(typeof(RectTransform));
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active != value) Change(() => active = value);
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
            Component c = Attach(type);
            if (activeInHierarchy && c is MonoBehaviour b) b.Wake();
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            T c = GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in transform)
            {
                c = child.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        List<GameObject> Subtree()
        {
            var all = new List<GameObject> { this };
            foreach (Transform child in transform) all.AddRange(child.gameObject.Subtree());
            return all;
        }

        // Runs a change to activity or parent, then wakes what became active in the hierarchy and
        // puts to sleep what stopped being so.
        internal void Change(Action change)
        {
            List<GameObject> all = Subtree();
            bool[] before = all.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i].activeInHierarchy == before[i]) continue;
                foreach (MonoBehaviour b in all[i].components.OfType<MonoBehaviour>().ToArray())
                    if (before[i]) b.Sleep(); else b.Wake();
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            Change(() => destroyed = true);
            foreach (Transform child in transform) child.gameObject.DestroyNow();
            foreach (Component c in components)
            {
                // OnDestroy runs even on a script never awoken, where Unity calls it only on
                // objects that had been active.
                if (c is MonoBehaviour b) b.Call("OnDestroy");
                c.destroyed = true;
            }
            transform.Attach(null);
        }
    }

    public class Component : Object
    {
        GameObject owner;
        // As in Unity, reaching the object of a destroyed component throws.
        public GameObject gameObject
        {
            // This throws InvalidOperationException; Unity throws MissingReferenceException.
            get { if (destroyed) throw new InvalidOperationException(GetType().Name + " has been destroyed"); return owner; }
            internal set { owner = value; }
        }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) { Console.Error.WriteLine(message); }

        internal object Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { return m?.Invoke(this, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled) Call("OnEnable");
            if (!started && !Engine.starts.Contains(this)) Engine.starts.Add(this);
        }

        internal void Sleep()
        {
            if (enabled) Call("OnDisable");
            StopAllCoroutines();
        }

        // Runs the routine to its first yield at once; none starts on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) { return Run((IEnumerator)Call(methodName, value), methodName); }

        Coroutine Run(IEnumerator routine, string methodName)
        {
            if (!isActiveAndEnabled) return null;
            var c = new Coroutine { owner = this, routine = routine, name = methodName };
            Engine.routines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.routines.Where(c => c.owner == this && c.name == methodName).ToArray()) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.routines.Where(c => c.owner == this).ToArray()) c.Stop();
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal double wake;
        internal int frame;
        internal bool stopped;

        // Null resumes next frame, WaitForSeconds after that much game time.
        internal void Step()
        {
            if (!routine.MoveNext()) { Stop(); return; }
            frame = Engine.frameCount;
            // Any other yielded value, a nested IEnumerator or Coroutine included, resumes next
            // frame too, where Unity waits until that routine ends.
            wake = Engine.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal void Stop()
        {
            stopped = true;
            Engine.routines.Remove(this);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localEulerAngles;
        /// <summary>
        /// A plain field, not derived from the parent; in Unity position is the world position,
        /// computed through the parents.
        /// </summary>
        public Vector3 position;

        public Transform parent { get { return parentT; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        internal void Attach(Transform p)
        {
            if (!(parentT is null)) parentT.children.Remove(this);
            parentT = p;
            if (!(p is null)) p.children.Add(this);
        }

        public void SetParent(Transform p) { gameObject.Change(() => Attach(p)); }
        /// <summary>
        /// The flag is ignored; in Unity, false keeps the local values and true adjusts them to
        /// keep the world position.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays) { SetParent(p); }
    }

    // The pivot is at the centre: rect size = parent's rect size x (anchorMax - anchorMin) + sizeDelta.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 offsetMin
        {
            get { return anchoredPosition - sizeDelta / 2; }
            set { Vector2 o = value - offsetMin; sizeDelta -= o; anchoredPosition += o / 2; }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + sizeDelta / 2; }
            set { Vector2 o = value - offsetMax; sizeDelta += o; anchoredPosition += o / 2; }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta;
                if (parentT is RectTransform p)
                {
                    Rect pr = p.rect;
                    size += new Vector2(pr.width * (anchorMax.x - anchorMin.x), pr.height * (anchorMax.y - anchorMin.y));
                }
                return new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
