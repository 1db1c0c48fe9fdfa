// Stand-in for Unity's MonoBehaviour: lifecycle messages by name, coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Player.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = Lifecycle.CallByName(this, methodName, value, true) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine c = StartCoroutine(routine);
            if (c != null) c.m_method = methodName;
            return c;
        }

        public void StopCoroutine(IEnumerator routine) => Player.StopCoroutines(c => c.m_owner == this && c.m_root == routine);
        public void StopCoroutine(string methodName) => Player.StopCoroutines(c => c.m_owner == this && c.m_method == methodName);
        public void Invoke(string methodName, float time) => Player.AddInvoke(this, methodName, time);
        public void CancelInvoke(string methodName) => Player.CancelInvoke(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_yieldFrame;
        internal double m_until;
        internal bool m_done;

        internal bool Step()
        {
            while (!m_done)
            {
                if (m_stack.Count == 0)
                {
                    m_done = true;
                    break;
                }
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    break;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator e2 && !(cur is CustomYieldInstruction))
                {
                    m_stack.Push(e2);
                    continue;
                }
                m_wait = cur;
                m_yieldFrame = Time.frameCount;
                if (cur is WaitForSeconds ws) m_until = Time.timeAsDouble + ws.m_Seconds;
                return true;
            }
            return false;
        }

        internal bool OwnerAlive => Object.IsAlive(m_owner) && m_owner.gameObject != null && m_owner.gameObject.activeInHierarchy;

        internal bool Ready(bool endOfFrame)
        {
            object w = m_wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            try
            {
                switch (w)
                {
                    case WaitForSeconds _:
                        return Time.timeAsDouble >= m_until;
                    case CustomYieldInstruction c:
                        return !c.keepWaiting;
                    case AsyncOperation op:
                        return op.isDone;
                    case Coroutine co:
                        return co.m_done;
                    default:
                        return Time.frameCount > m_yieldFrame;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                m_done = true;
                return false;
            }
        }

        internal bool WaitsOnOutside => m_wait is CustomYieldInstruction || m_wait is AsyncOperation;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double m_until = -1;
        public WaitForSecondsRealtime(float time) => waitTime = time;
        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_until < 0) m_until = Time.realtimeSinceStartupAsDouble + waitTime;
                if (Time.realtimeSinceStartupAsDouble < m_until) return true;
                m_until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) => m_predicate = predicate;
        public override bool keepWaiting => !m_predicate();
    }

    /// <summary>
    /// Unity's AsyncOperation also reports progress and raises a completed event; this stub only
    /// keeps a done flag, which SetDone raises.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        volatile bool m_isDone;
        public virtual bool isDone => m_isDone;
        protected internal void SetDone() => m_isDone = true;
    }

    static class Lifecycle
    {
        static readonly ConcurrentDictionary<(Type, string, int), MethodInfo> s_cache = new ConcurrentDictionary<(Type, string, int), MethodInfo>();

        static MethodInfo Find(Type type, string name, int argc)
        {
            return s_cache.GetOrAdd((type, name, argc), key =>
            {
                for (Type t = key.Item1; t != null && t != typeof(Behaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == key.Item2 && m.GetParameters().Length == key.Item3 && !m.ContainsGenericParameters) return m;
                    }
                }
                return null;
            });
        }

        internal static object Call(Object b, string name, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, b);
            }
            catch (Exception e)
            {
                Debug.LogException(e, b);
            }
            return null;
        }

        internal static object CallByName(MonoBehaviour b, string name, object value, bool quiet = false)
        {
            if (value != null && Find(b.GetType(), name, 1) != null) return Call(b, name, value);
            if (Find(b.GetType(), name, 0) != null) return Call(b, name);
            if (!quiet) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
            return null;
        }

        internal static void Awake(Behaviour b)
        {
            if (b.m_awoken || !Object.IsAlive(b)) return;
            b.m_awoken = true;
            Call(b, "Awake");
            if (b.enabled && Object.IsAlive(b) && b.gameObject.activeInHierarchy) SetEnabledState(b, true);
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (on && !b.m_enabledCalled)
            {
                b.m_enabledCalled = true;
                Call(b, "OnEnable");
            }
            else if (!on && b.m_enabledCalled)
            {
                b.m_enabledCalled = false;
                Call(b, "OnDisable");
            }
        }

        static IEnumerable<GameObject> WalkSelfActive(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.m_children.ToList())
            {
                if (c.gameObject.m_activeSelf && !c.gameObject.m_destroyed)
                {
                    foreach (GameObject g in WalkSelfActive(c.gameObject))
                    {
                        yield return g;
                    }
                }
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActive) Activate(go);
            else if (!now && wasActive) Deactivate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in WalkSelfActive(go).ToList())
            {
                foreach (Component c in g.m_components.ToList())
                {
                    if (!g.activeInHierarchy) break;
                    if (c is Behaviour b && Object.IsAlive(b))
                    {
                        if (!b.m_awoken) Awake(b);
                        else if (b.enabled) SetEnabledState(b, true);
                    }
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in WalkSelfActive(go).ToList())
            {
                foreach (Component c in g.m_components.ToList())
                {
                    if (c is Behaviour b)
                    {
                        SetEnabledState(b, false);
                        if (b is MonoBehaviour mb) Player.StopCoroutines(co => co.m_owner == mb);
                    }
                }
            }
        }
    }
}
