// Stand-in for the game engine's object model (UnityEngine): Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour, in memory, with the engine's messages sent by reflection (Frames).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        // As in the engine: false for null and for a destroyed object.
        public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }

        public static Object Instantiate(Object original) { return Frames.instantiate(original); }
        public static void Destroy(Object obj) { Frames.destroyLater(obj, 0f); }
        public static void Destroy(Object obj, float t) { Frames.destroyLater(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target is Component c ? c.gameObject : target as GameObject;
            if (g != null)
                g.transform.root.gameObject.keep = true;
        }

        /// <summary>
        /// Gives just the name, unlike Unity, which adds the object's type in brackets after it.
        /// </summary>
        public override string ToString() { return name; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, isPrefab;
        bool _active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            attach(transform);
            Frames.objects.Add(this);
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        internal bool inScene { get { return !destroyed && !transform.root.gameObject.isPrefab; } }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            attach(c);
            return c;
        }

        internal void attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
                Frames.added(mb);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return null;
        }

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            _active = value;
            if (before != activeInHierarchy && inScene && !Frames.loading)
                propagate(value);
        }

        // Awake/OnEnable or OnDisable for this object and its active children.
        internal void propagate(bool on)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    if (on) Frames.enable(mb);
                    else Frames.disable(mb);
                }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject._active)
                    child.gameObject.propagate(on);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed)
                    Frames.send(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            // Compares whole names only, unlike Unity, which also reads a '/' in the name as a
            // path through the hierarchy.
            return Frames.objects.Find(g => g.name == name && g.inScene && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        internal virtual Component copy() { return (Component)MemberwiseClone(); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        // As the engine composes it: world = parent's world + local turned by the parent's turn about z.
        // No other rotation and no scale in the composition.
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + turn(localPosition, _parent.angleZ); }
            set { localPosition = _parent == null ? value : turn(value - _parent.position, -_parent.angleZ); }
        }

        float angleZ { get { return (_parent == null ? 0f : _parent.angleZ) + localEulerAngles.z; } }

        static Vector3 turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180.0;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 world = position;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = world;
            }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Matches direct children by exact name only, unlike Unity, which also takes a path of
        /// names joined by '/'.
        /// </summary>
        public Transform Find(string name) { return children.Find(c => c.name == name); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    Frames.send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Frames.Routine> routines = new List<Frames.Routine>();
        internal List<Frames.Repeat> repeats = new List<Frames.Repeat>();

        public void StartCoroutine(IEnumerator routine)
        {
            Frames.Routine r = new Frames.Routine(routine);
            routines.Add(r);
            if (!r.step())
                routines.Remove(r);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            routines.RemoveAll(r => r.root == routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            repeats.Add(new Frames.Repeat { method = methodName, next = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            repeats.RemoveAll(r => r.method == methodName);
        }

        // A copy made by Instantiate: a new instance (its own initialisers) with the serialised fields
        // (public or [SerializeField]) copied; lists are copied, other references are shared.
        internal override Component copy()
        {
            Component c = (Component)Activator.CreateInstance(GetType());
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object value = f.GetValue(this);
                    if (value is IList && !(value is Array))
                        value = Activator.CreateInstance(f.FieldType, value);
                    f.SetValue(c, value);
                }
            return c;
        }
    }
}
