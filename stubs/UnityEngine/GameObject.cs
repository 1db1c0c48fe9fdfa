// Stand-in for Unity's GameObject, Component and Behaviour: active state, component lists and lookups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = (Transform)CreateComponent(typeof(Transform));
            Player.Register(this);
            foreach (Type t in components ?? Type.EmptyTypes) AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        /// <summary>
        /// This stub accepts any string as a tag. Unity's tag setter throws for a tag not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => m_activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_activeSelf) return false;
                Transform p = m_transform.m_parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            Lifecycle.HierarchyChanged(this, was);
        }

        public RectTransform EnsureRectTransform()
        {
            if (m_transform is RectTransform rt) return rt;
            var old = m_transform;
            rt = (RectTransform)CreateComponentObject(typeof(RectTransform));
            rt.CopyFrom(old);
            int i = m_components.IndexOf(old);
            m_components[i] = rt;
            m_transform = rt;
            if (old.m_parent != null)
            {
                int s = old.m_parent.m_children.IndexOf(old);
                old.m_parent.m_children[s] = rt;
            }
            foreach (Transform c in rt.m_children) c.m_parent = rt;
            old.m_destroyed = true;
            return rt;
        }

        Component CreateComponentObject(Type type)
        {
            Component.s_attachTo = this;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c.m_gameObject = this;
                return c;
            }
            finally
            {
                Component.s_attachTo = null;
            }
        }

        Component CreateComponent(Type type)
        {
            Component c = CreateComponentObject(type);
            m_components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return EnsureRectTransform();
            if (type == typeof(Transform)) return m_transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req != null && req != type && GetComponent(req) == null) AddComponent(req);
                }
            }
            Component c = CreateComponent(type);
            if (c is Behaviour b)
            {
                Player.RegisterBehaviour(b);
                if (activeInHierarchy) Lifecycle.Awake(b);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && IsAlive(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T t && IsAlive(c)) return t;
            }
            return default;
        }

        public T[] GetComponents<T>() => m_components.Where(IsAlive).OfType<T>().ToArray();
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (Transform child in m_transform.m_children.ToList())
            {
                foreach (GameObject g in child.gameObject.Walk(includeInactive))
                {
                    yield return g;
                }
            }
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Walk(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            if (activeInHierarchy) Lifecycle.Deactivate(this);
            foreach (GameObject g in Walk(true).ToList())
            {
                foreach (Component c in g.m_components.ToList())
                {
                    if (c is Behaviour b && b.m_awoken) Lifecycle.Call(b, "OnDestroy");
                    c.m_destroyed = true;
                    if (c is Behaviour bb) Player.UnregisterBehaviour(bb);
                }
                g.m_destroyed = true;
                Player.Unregister(g);
            }
            m_transform.m_parent?.m_children.Remove(m_transform);
        }
    }

    public class Component : Object
    {
        [ThreadStatic]
        internal static GameObject s_attachTo;
        internal GameObject m_gameObject;
        protected Component() => m_gameObject = s_attachTo;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.transform;

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set
            {
                if (m_gameObject != null) m_gameObject.name = value;
                else base.name = value;
            }
        }

        public bool CompareTag(string t) => m_gameObject.CompareTag(t);
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => m_gameObject.GetComponentInParent<T>(includeInactive);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_gameObject.GetComponentsInParent<T>(includeInactive);

        internal override void DestroyNow()
        {
            if (m_destroyed) return;
            // Destroying a Transform throws here. Unity logs an error instead and leaves the
            // Transform in place.
            if (this is Transform) throw new InvalidOperationException("Can't destroy Transform component of '" + name + "'.");
            if (this is Behaviour b)
            {
                if (b.m_enabledCalled)
                {
                    b.m_enabledCalled = false;
                    Lifecycle.Call(b, "OnDisable");
                }
                if (b.m_awoken) Lifecycle.Call(b, "OnDestroy");
                Player.UnregisterBehaviour(b);
            }
            m_destroyed = true;
            m_gameObject?.m_components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_enabledCalled;
        internal bool m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_gameObject != null && m_gameObject.activeInHierarchy && m_awoken) Lifecycle.SetEnabledState(this, value);
            }
        }

        public bool isActiveAndEnabled => m_enabled && IsAlive(this) && m_gameObject != null && m_gameObject.activeInHierarchy;

        internal void ResetState()
        {
            m_awoken = false;
            m_enabledCalled = false;
            m_started = false;
        }
    }
}
