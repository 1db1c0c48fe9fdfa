// Stand-in for Unity's Object: identity, fake-null semantics, Destroy and Instantiate (deep clone with reference remapping).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public interface ICloneableForInstantiate
    {
        object CloneFor(Func<object, object> remap);
    }

    public class Object
    {
        static int s_nextId;
        int m_id = Interlocked.Increment(ref s_nextId);
        string m_name = "";
        internal bool m_destroyed;
        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => m_id;
        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;
        public static implicit operator bool(Object o) => IsAlive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = !IsAlive(a), bn = !IsAlive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other == null) return !IsAlive(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() => m_id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal virtual void DestroyNow() => m_destroyed = true;
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj)) Player.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsAlive(obj)) obj.DestroyNow();
        }

        /// <summary>
        /// This stub's DontDestroyOnLoad does nothing. Unity's version keeps the target alive
        /// through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in Player.AllObjects)
            {
                if (typeof(T) == typeof(GameObject))
                {
                    if (includeInactive || go.activeInHierarchy) list.Add(go as T);
                    continue;
                }
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_components)
                {
                    if (c is T t && IsAlive(c)) list.Add(t);
                }
            }
            return list.ToArray();
        }

        public static T FindAnyObjectByType<T>() where T : Object => FindObjectOfType<T>();
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        internal Object ShallowCopy()
        {
            Object o = (Object)MemberwiseClone();
            o.m_id = Interlocked.Increment(ref s_nextId);
            o.m_destroyed = false;
            return o;
        }

        internal virtual void AfterClone() { }
    }

    static class Cloner
    {
        static readonly HashSet<Type> s_coreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour)
        };

        public static Object Clone(Object original, Transform parent, bool worldStays)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An Object with no GameObject behind it is copied member by member here, so any
                // reference-type field such as a list or array stays shared with the original.
                // Unity's Instantiate copies the serialized data of such an object instead.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                copy.AfterClone();
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(srcGo, null, map);
            root.name = srcGo.name + "(Clone)";
            Func<object, object> remap = o => o != null && map.TryGetValue(o, out object n) ? n : o;
            foreach (var pair in map.ToList())
            {
                if (pair.Value is Component c && !(c is Transform))
                {
                    RemapFields(c, c.GetType(), remap, 0);
                    c.AfterClone();
                }
            }
            if (parent != null) root.transform.SetParentRaw(parent, worldStays);
            foreach (var pair in map.ToList())
            {
                if (pair.Value is GameObject g) Player.Register(g);
            }
            foreach (var pair in map.ToList())
            {
                if (pair.Value is Behaviour b) Player.RegisterBehaviour(b);
            }
            if (root.activeInHierarchy) Lifecycle.Activate(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = (GameObject)src.ShallowCopy();
            go.m_components = new List<Component>();
            map[src] = go;
            foreach (Component c in src.m_components)
            {
                if (!Object.IsAlive(c)) continue;
                Component nc = CloneComponent(c, go);
                if (nc is Transform t)
                {
                    t.m_children = new List<Transform>();
                    t.m_parent = null;
                    go.m_transform = t;
                }
                go.m_components.Add(nc);
                map[c] = nc;
            }
            if (parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }
            foreach (Transform child in src.transform.m_children) CloneTree(child.gameObject, go.m_transform, map);
            return go;
        }

        static Component CloneComponent(Component c, GameObject go)
        {
            Component nc = null;
            if (!(c is Transform))
            {
                Component.s_attachTo = go;
                try
                {
                    nc = (Component)Activator.CreateInstance(c.GetType(), true);
                }
                catch (Exception)
                {
                }
                finally
                {
                    Component.s_attachTo = null;
                }
            }
            if (nc == null) nc = (Component)c.ShallowCopy();
            else
            {
                for (Type t = c.GetType(); t != null && !s_coreTypes.Contains(t); t = t.BaseType)
                {
                    bool stub = t.Assembly == typeof(Object).Assembly;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (stub || IsSerialized(f)) f.SetValue(nc, f.GetValue(c));
                    }
                }
            }
            nc.m_gameObject = go;
            if (nc is Behaviour b)
            {
                b.ResetState();
                b.m_enabled = ((Behaviour)c).m_enabled;
            }
            return nc;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly
                || (!t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly);
        }

        static void RemapFields(object target, Type type, Func<object, object> remap, int depth)
        {
            for (Type t = type; t != null && !s_coreTypes.Contains(t) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    object v = f.GetValue(target);
                    object nv = CloneValue(v, remap, depth);
                    if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
                }
            }
        }

        static object CloneValue(object v, Func<object, object> remap, int depth)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object) return remap(v);
            if (v is ICloneableForInstantiate c) return c.CloneFor(remap);
            if (depth > 8) return v;
            Type type = v.GetType();
            if (v is Array arr && arr.Rank == 1)
            {
                var na = (Array)arr.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(CloneValue(na.GetValue(i), remap, depth + 1), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) list.Add(CloneValue(item, remap, depth + 1));
                return list;
            }
            bool own = type.Assembly != typeof(object).Assembly && type.IsDefined(typeof(SerializableAttribute), false);
            if (own && !type.IsValueType)
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                RemapFields(copy, type, remap, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
