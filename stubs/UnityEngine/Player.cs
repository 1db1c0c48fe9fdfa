// Stand-in for Unity's player loop: runs frames (Start/Update/coroutines/LateUpdate/destroy) and reads console commands from standard input.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly HashSet<GameObject> s_objectSet = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<(Object obj, double at)> s_destroy = new List<(Object, double)>();
        static readonly ConcurrentQueue<Action> s_posted = new ConcurrentQueue<Action>();
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static BlockingCollection<string> s_lines = new BlockingCollection<string>();
        static Thread s_reader;
        static double s_lastReal = -1;
        static bool s_inFrame, s_quitRequested, s_hasQuit, s_initDone;
        public const float FrameTime = 1f / 60f;
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();
        public static readonly Dictionary<string, Action<string>> Commands = new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase);
        public static event Action<List<string>> FilesDropped;
        public static event Action OnFrame;
        public static bool RealTimeWait = Environment.GetEnvironmentVariable("IXVATIX_REALTIME_WAIT") == "1";

        static Player()
        {
            Commands["wait"] = arg => Wait(double.Parse(arg.Trim(), CultureInfo.InvariantCulture));
            Commands["quit"] = arg => { Application.Quit(); ProcessQuit(); };
            Commands["key"] = arg =>
            {
                Input.PressKeys(arg.Split('+').Select(k => Input.ParseKey(k.Trim())).ToArray());
                Frame();
            };
            Commands["drop"] = arg =>
            {
                List<string> paths = SplitPaths(arg);
                Debug.Log("Dropped: " + string.Join(" | ", paths));
                FilesDropped?.Invoke(paths);
            };
        }

        public static IReadOnlyList<GameObject> AllObjects => s_objects.ToList();
        public static bool HasQuit => s_hasQuit;
        public static List<string> SplitPaths(string arg) => (arg ?? "").Split('|').Select(p => p.Trim().Trim('"')).Where(p => p.Length > 0).ToList();

        internal static void Register(GameObject go)
        {
            if (s_objectSet.Add(go)) s_objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            if (s_objectSet.Remove(go)) s_objects.Remove(go);
        }

        internal static void RegisterBehaviour(Behaviour b) => s_behaviours.Add(b);
        internal static void UnregisterBehaviour(Behaviour b) => s_behaviours.Remove(b);
        internal static int RootIndex(GameObject go) => s_objects.Where(g => g.transform.parent == null).ToList().IndexOf(go);
        /// <summary>
        /// This lookup also returns inactive objects, taking an inactive match only when no active
        /// one exists, and it accepts the NAME#n form described below. Unity's GameObject.Find
        /// returns only active objects.
        /// </summary>
        public static GameObject Find(string nameOrPath) => FindObject(nameOrPath, true);

        // NAME#n (or NAME#n/child, a/b#n): the n-th match (from 1) in hierarchy order, for objects that share a name such as clones.
        internal static GameObject FindObject(string nameOrPath, bool includeInactive)
        {
            if (string.IsNullOrEmpty(nameOrPath)) return null;
            int hash = nameOrPath.IndexOf('#'), slash = hash < 0 ? -1 : nameOrPath.IndexOf('/', hash), end = slash < 0 ? nameOrPath.Length : slash, nth = 0;
            if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1, end - hash - 1), out nth)) nameOrPath = nameOrPath.Remove(hash, end - hash);
            string[] parts = nameOrPath.Trim('/').Split('/');
            var found = new List<GameObject>();
            foreach (GameObject g in s_objects.ToList())
            {
                if (g.name != parts[0] || (nameOrPath.StartsWith("/") && g.transform.parent != null)) continue;
                Transform t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) found.Add(t.gameObject);
            }
            if (nth > 0) return found.Where(g => includeInactive || g.activeInHierarchy).OrderBy(HierarchyOrder, StringComparer.Ordinal).Skip(nth - 1).FirstOrDefault();
            return found.FirstOrDefault(g => g.activeInHierarchy) ?? (includeInactive ? found.FirstOrDefault() : null);
        }

        static string HierarchyOrder(GameObject g)
        {
            var keys = new List<string>();
            for (Transform t = g.transform; t != null; t = t.parent) keys.Insert(0, (t.parent == null ? RootIndex(t.gameObject) : t.GetSiblingIndex()).ToString("D6"));
            return string.Join(".", keys);
        }

        public static void Post(Action action) => s_posted.Enqueue(action);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var co = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            co.Step();
            return co;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in s_coroutines.Where(match).ToList()) c.m_done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) => s_invokes.Add(new Invocation { owner = owner, method = method, due = Time.timeAsDouble + time });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => s_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        internal static void QueueDestroy(Object obj, float t) => s_destroy.Add((obj, Time.timeAsDouble + t));

        internal static void RequestQuit() => s_quitRequested = true;

        public static void Frame()
        {
            double now = s_clock.Elapsed.TotalSeconds;
            // Delta time is never below FrameTime here, so a frame that really took less than 1/60
            // s still advances game time by 1/60 s. Unity's deltaTime reports the measured frame
            // time, which can be shorter.
            double dt = s_lastReal < 0 ? FrameTime : Math.Max(FrameTime, now - s_lastReal);
            s_lastReal = now;
            Step(dt);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !s_hasQuit; i++) Frame();
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void Step(double dt)
        {
            if (s_inFrame) return;
            s_inFrame = true;
            try
            {
                DestroyDue(); // what was destroyed between frames (a console action, a test) went at the end of the frame it happened in
                Time.Advance(dt);
                Input.BeginFrame();
                while (s_posted.TryDequeue(out Action a)) Guard(a);
                Behaviour[] all = s_behaviours.ToArray();
                foreach (Behaviour b in all)
                {
                    if (b.m_awoken && !b.m_started && b.isActiveAndEnabled)
                    {
                        b.m_started = true;
                        if (Lifecycle.Call(b, "Start") is IEnumerator e && b is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                        {
                            StartCoroutine(mb, e, "Start");
                        }
                    }
                }
                // FixedUpdate runs exactly once per frame here, with the same frame delta time,
                // whatever the elapsed time. Unity calls it zero or more times per frame on its
                // own fixed timestep.
                foreach (Behaviour b in all)
                {
                    if (b.m_started && b.isActiveAndEnabled) Lifecycle.Call(b, "FixedUpdate");
                }
                foreach (Behaviour b in all)
                {
                    if (b.m_started && b.isActiveAndEnabled) Lifecycle.Call(b, "Update");
                }
                AudioSource.TickAll(Time.unscaledDeltaTime);
                if (OnFrame != null) Guard(OnFrame);
                RunInvokes();
                RunCoroutines(false);
                foreach (Behaviour b in all)
                {
                    if (b.m_started && b.isActiveAndEnabled) Lifecycle.Call(b, "LateUpdate");
                }
                RunCoroutines(true);
                DestroyDue();
            }
            finally
            {
                s_inFrame = false;
            }
            ProcessQuit();
        }

        static void DestroyDue()
        {
            foreach (var d in s_destroy.Where(d => d.at <= Time.timeAsDouble).ToList())
            {
                s_destroy.Remove(d);
                if (Object.IsAlive(d.obj)) Guard(d.obj.DestroyNow);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_invokes.ToList())
            {
                if (!s_invokes.Contains(inv)) continue;
                if (!Object.IsAlive(inv.owner))
                {
                    s_invokes.Remove(inv);
                    continue;
                }
                if (Time.timeAsDouble < inv.due) continue;
                s_invokes.Remove(inv);
                if (inv.owner.gameObject.activeInHierarchy) Lifecycle.CallByName(inv.owner, inv.method, null);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (co.m_done || !co.OwnerAlive)
                {
                    co.m_done = true;
                    continue;
                }
                if (co.Ready(endOfFrame)) co.Step();
            }
            s_coroutines.RemoveAll(c => c.m_done);
        }

        static void ProcessQuit()
        {
            if (!s_quitRequested || s_hasQuit || s_inFrame) return;
            s_quitRequested = false;
            if (!Application.AskWantsToQuit())
            {
                Debug.Log("Quit was cancelled.");
                return;
            }
            DoQuit();
        }

        static void DoQuit()
        {
            s_hasQuit = true;
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (Object.IsAlive(b) && b.m_awoken) Lifecycle.Call(b, "OnApplicationQuit");
            }
            Guard(Application.RaiseQuitting);
            Debug.Log("Application quit.");
        }

        public static void Wait(double seconds)
        {
            double gameStart = Time.unscaledTimeAsDouble;
            double end = gameStart + seconds;
            var real = Stopwatch.StartNew();
            while (Time.unscaledTimeAsDouble < end - 1e-9 && !s_hasQuit)
            {
                Step(Math.Min(FrameTime, Math.Max(end - Time.unscaledTimeAsDouble, 0.001)));
                bool pace = RealTimeWait || !s_posted.IsEmpty
                    || s_coroutines.Any(c => !c.m_done && c.WaitsOnOutside && !(c.m_wait is WaitForSecondsRealtime));
                double ahead = (Time.unscaledTimeAsDouble - gameStart) - real.Elapsed.TotalSeconds;
                Thread.Sleep(pace && ahead > 0 ? (int)Math.Ceiling(ahead * 1000) : 0);
                s_lastReal = s_clock.Elapsed.TotalSeconds;
            }
        }

        public static void Execute(string line)
        {
            line = line?.Trim();
            if (string.IsNullOrEmpty(line) || line.StartsWith("#")) return;
            int sp = line.IndexOfAny(new[] { ' ', '\t' });
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            if (!Commands.TryGetValue(cmd, out Action<string> action))
            {
                Console.Out.WriteLine("Unknown command: " + cmd + " (commands: " + string.Join(", ", Commands.Keys.OrderBy(k => k)) + ")");
                return;
            }
            try
            {
                action(arg);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (!s_inFrame) DestroyDue();
        }

        public static string Answer(string title)
        {
            Console.Out.WriteLine(title);
            Console.Out.Flush();
            if (Answers.TryDequeue(out string a)) return a;
            if (s_reader != null) return s_lines.TryTake(out string l, Timeout.Infinite) ? l : null;
            return Console.In.ReadLine();
        }

        static void StartReader()
        {
            if (s_reader != null) return;
            BlockingCollection<string> lines = s_lines;
            s_reader = new Thread(() =>
            {
                string l;
                while ((l = Console.In.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true, Name = "Player stdin" };
            s_reader.Start();
        }

        public static void InitializeOnLoad()
        {
            if (s_initDone) return;
            s_initDone = true;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(n => n.Name == "Stubs")))
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                foreach (MethodInfo m in types.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
                {
                    if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)) && m.GetParameters().Length == 0)
                    {
                        Guard(() => m.Invoke(null, null));
                    }
                }
            }
        }

        public static void Run()
        {
            StartReader();
            InitializeOnLoad();
            Frames(2); // what the first frame's Start made has started too before the first input, as in Unity
            foreach (Behaviour b in s_behaviours.ToArray())
            {
                if (Object.IsAlive(b) && b.m_awoken) Lifecycle.Call(b, "OnApplicationFocus", true);
            }
            while (!s_hasQuit)
            {
                double start = s_clock.Elapsed.TotalSeconds;
                if (s_lines.TryTake(out string line)) Execute(line);
                else if (s_lines.IsCompleted)
                {
                    Application.Quit();
                    ProcessQuit();
                    if (!s_hasQuit)
                    {
                        Debug.Log("End of input: quitting.");
                        DoQuit();
                    }
                    break;
                }
                if (s_hasQuit) break;
                Frame();
                double left = FrameTime - (s_clock.Elapsed.TotalSeconds - start);
                if (left > 0) Thread.Sleep((int)(left * 1000));
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in s_objects.Where(g => g.transform.parent == null).ToList()) Guard(go.DestroyNow);
            foreach (GameObject go in s_objects.ToList()) go.m_destroyed = true;
            s_objects.Clear();
            s_objectSet.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroy.Clear();
            while (s_posted.TryDequeue(out _))
            {
            }
            while (Answers.TryDequeue(out _))
            {
            }
            if (s_reader == null) s_lines = new BlockingCollection<string>();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.ClearCache();
            Application.ResetEvents();
            Camera.ResetAll();
            AudioSource.ResetAll();
            GUIUtility.systemCopyBuffer = "";
            FilesDropped = null;
            s_quitRequested = false;
            s_hasQuit = false;
            s_lastReal = -1;
        }
    }
}
