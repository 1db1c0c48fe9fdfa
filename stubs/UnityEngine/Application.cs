// Stand-in for Unity's Application, Debug, Time and PlayerPrefs: paths under IXVATIX_ROOT, console logging, frame clock, prefs file.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Func<bool> wantsToQuit;
        public static event Action quitting;
        public static event Action<bool> focusChanged;
        public static readonly List<string> OpenedUrls = new List<string>();
        static Assembly s_app;

        /// <summary>
        /// All paths live under IXVATIX_ROOT, or under a .ixvatix-root folder in the current
        /// directory when it is unset, and each getter creates its folder on access; Unity uses
        /// fixed per-platform locations.
        /// </summary>
        public static string Root
        {
            get
            {
                string r = Environment.GetEnvironmentVariable("IXVATIX_ROOT");
                if (string.IsNullOrEmpty(r)) r = Path.Combine(Directory.GetCurrentDirectory(), ".ixvatix-root");
                return Dir(Path.GetFullPath(r));
            }
        }

        static string Dir(string p)
        {
            Directory.CreateDirectory(p);
            return p;
        }

        public static string persistentDataPath => Dir(Path.Combine(Root, "persistent"));
        public static string temporaryCachePath => Dir(Path.Combine(Root, "cache"));
        public static string dataPath => Dir(Path.Combine(Root, "data"));
        static Assembly AppAssembly
        {
            get
            {
                if (s_app != null) return s_app;
                bool UsesStubs(Assembly a) => a.GetReferencedAssemblies().Any(n => n.Name == "Stubs");
                bool IsTest(Assembly a) => a.GetReferencedAssemblies().Any(n => n.Name.StartsWith("xunit", StringComparison.OrdinalIgnoreCase) || n.Name.StartsWith("Microsoft.TestPlatform", StringComparison.Ordinal));
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null && UsesStubs(entry) && !IsTest(entry)) return s_app = entry;
                Assembly found = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => !a.IsDynamic && a.EntryPoint != null && UsesStubs(a) && !IsTest(a));
                if (found != null) s_app = found;
                return found ?? entry;
            }
        }

        static T Attr<T>() where T : Attribute => AppAssembly?.GetCustomAttribute<T>();
        public static string productName => Attr<AssemblyProductAttribute>()?.Product ?? AppAssembly?.GetName().Name ?? "Product";
        public static string companyName => Attr<AssemblyCompanyAttribute>()?.Company ?? "DefaultCompany";

        public static string version
        {
            get
            {
                string v = Attr<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? AppAssembly?.GetName().Version?.ToString() ?? "1.0";
                int plus = v.IndexOf('+');
                return plus >= 0 ? v.Substring(0, plus) : v;
            }
        }

        public static bool isPlaying => true;

        /// <summary>
        /// Only logs the URL and records it in OpenedUrls; no browser or handler is opened as in
        /// Unity.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
            lock (OpenedUrls) OpenedUrls.Add(url);
        }

        public static void Quit() => Quit(0);
        /// <summary>
        /// exitCode is ignored and the quit is handed to Player.RequestQuit, whereas Unity uses it
        /// as the process exit code.
        /// </summary>
        public static void Quit(int exitCode) => Player.RequestQuit();

        internal static bool AskWantsToQuit()
        {
            Func<bool> handlers = wantsToQuit;
            if (handlers == null) return true;
            foreach (Func<bool> h in handlers.GetInvocationList())
            {
                try
                {
                    if (!h()) return false;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return true;
        }

        internal static void RaiseQuitting() => quitting?.Invoke();

        internal static void RaiseLog(string condition, string stack, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stack, type);
            logMessageReceived?.Invoke(condition, stack, type);
        }

        internal static void ResetEvents()
        {
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            wantsToQuit = null;
            quitting = null;
            focusChanged = null;
            lock (OpenedUrls) OpenedUrls.Clear();
        }
    }

    public static class Debug
    {
        static readonly object s_lock = new object();
        [ThreadStatic]
        static bool s_inHandler;
        static void Write(LogType type, string msg, string stack)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "WARNING: " : type == LogType.Exception ? "EXCEPTION: " : "ERROR: ";
            lock (s_lock)
            {
                Console.Out.WriteLine(prefix + msg);
                Console.Out.Flush();
            }
            if (s_inHandler) return;
            s_inHandler = true;
            try
            {
                Application.RaiseLog(msg, stack, type);
            }
            catch (Exception e)
            {
                lock (s_lock) Console.Out.WriteLine("ERROR: in logMessageReceived handler: " + e);
            }
            finally
            {
                s_inHandler = false;
            }
        }

        static string Str(object o) => o == null ? "Null" : Convert.ToString(o, CultureInfo.CurrentCulture);
        public static void Log(object message) => Write(LogType.Log, Str(message), "");
        public static void LogWarning(object message) => Write(LogType.Warning, Str(message), "");
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(LogType.Error, Str(message), new StackTrace(1, false).ToString());
        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");
            lock (s_lock) Console.Out.WriteLine(exception.StackTrace);
        }

    }

    public static class Time
    {
        internal static double s_time, s_unscaledTime;
        internal static float s_delta, s_unscaledDelta;
        internal static int s_frameCount;
        public static float time => (float)s_time;
        public static double timeAsDouble => s_time;
        public static float deltaTime => s_delta;
        public static float unscaledTime => (float)s_unscaledTime;
        public static double unscaledTimeAsDouble => s_unscaledTime;
        public static float unscaledDeltaTime => s_unscaledDelta;
        /// <summary>
        /// Returns the frame clock summed by Advance, so it stays fixed within a frame, unlike
        /// Unity's, which reads real time on each call.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_unscaledTime;
        public static double realtimeSinceStartupAsDouble => s_unscaledTime;
        public static int frameCount => s_frameCount;
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        internal static void Advance(double realDt)
        {
            s_frameCount++;
            s_unscaledDelta = (float)realDt;
            s_unscaledTime += realDt;
            s_delta = (float)Math.Min(realDt, maximumDeltaTime) * timeScale;
            s_time += s_delta;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = 0;
            s_delta = s_unscaledDelta = 0;
            s_frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, (char, string)> s_data;
        static readonly object s_lock = new object();
        static string FilePath => Path.Combine(Application.Root, "playerprefs.txt");

        static Dictionary<string, (char, string)> Data
        {
            get
            {
                if (s_data != null) return s_data;
                s_data = new Dictionary<string, (char, string)>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3 && p[1].Length == 1) s_data[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
                    }
                }
                return s_data;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Every set rewrites playerprefs.txt at once, whereas Unity writes to disk on Save or on
        /// quit.
        /// </summary>
        static void Set(string key, char type, string value)
        {
            lock (s_lock)
            {
                Data[key] = (type, value);
                Save();
            }
        }

        static bool TryGet(string key, char type, out string value)
        {
            lock (s_lock)
            {
                value = null;
                if (key != null && Data.TryGetValue(key, out var e) && e.Item1 == type)
                {
                    value = e.Item2;
                    return true;
                }
                return false;
            }
        }

        public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, 's', value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => TryGet(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => TryGet(key, 's', out string v) ? v : defaultValue;

        public static bool HasKey(string key)
        {
            lock (s_lock) return key != null && Data.ContainsKey(key);
        }

        public static void Save()
        {
            lock (s_lock)
            {
                File.WriteAllLines(FilePath, Data.Select(p => Escape(p.Key) + "\t" + p.Value.Item1 + "\t" + Escape(p.Value.Item2)), Encoding.UTF8);
            }
        }

        internal static void ClearCache()
        {
            lock (s_lock) s_data = null;
        }
    }
}
