// Stand-in for UnityEngine.Events: UnityEvent and UnityAction with runtime listeners, deep-copied by Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase : ICloneableForInstantiate
    {
        List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                m_Calls.Add(call);
            }
        }

        /// <summary>
        /// Removes only the first matching listener; Unity removes every registration of the same
        /// target and method.
        /// </summary>
        protected void RemoveCall(Delegate call)
        {
            int i = m_Calls.FindIndex(d => d.Equals(call));
            if (i >= 0)
            {
                m_Calls.RemoveAt(i);
            }
        }

        protected Delegate[] Calls()
        {
            return m_Calls.ToArray();
        }

        /// <summary>
        /// Instantiate copies runtime listeners in this stub, remapping their targets to the
        /// copies; in Unity, listeners added with AddListener are not serialized, so Instantiate
        /// does not copy them.
        /// </summary>
        public object CloneFor(Func<object, object> remap)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.m_Calls = new List<Delegate>();
            foreach (Delegate d in m_Calls)
            {
                object target = RemapTarget(d.Target, remap);
                copy.m_Calls.Add(ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }

        static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object RemapTarget(object target, Func<object, object> remap)
        {
            if (target == null)
            {
                return null;
            }
            if (target is Object)
            {
                return remap(target);
            }
            Type type = target.GetType();
            if (!type.IsDefined(typeof(CompilerGeneratedAttribute), false) || type.IsValueType)
            {
                return target;
            }
            object copy = null;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object value = f.GetValue(target);
                object mapped = value is Object || (value != null && value.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false)) ? RemapTarget(value, remap) : value;
                if (!ReferenceEquals(mapped, value))
                {
                    copy = copy ?? s_memberwiseClone.Invoke(target, null);
                    f.SetValue(copy, mapped);
                }
            }
            return copy ?? target;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
