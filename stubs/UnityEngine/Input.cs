// Stand-in for Unity's Input, KeyCode, Screen, Cursor and GUIUtility: keys pressed from the console, a fixed virtual display.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Queue<KeyCode[]> s_pending = new Queue<KeyCode[]>();
        static Vector2 s_pendingScroll;
        /// <summary>
        /// This setter exists only in the stub. Unity's mousePosition is read-only and follows the
        /// real pointer.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static string inputString { get; private set; } = "";
        /// <summary>
        /// Always 0 in this stub. Unity reports the current number of touches.
        /// </summary>
        public static int touchCount => 0;
        public static bool anyKeyDown => s_down.Count > 0;
        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static KeyCode ParseKey(string name)
        {
            string n = (name ?? "").Replace(" ", "").Trim();
            if (n.Length == 1 && char.IsDigit(n[0])) n = "Alpha" + n;
            n = n switch
            {
                "ctrl" or "Ctrl" or "control" or "Control" => "LeftControl",
                "shift" or "Shift" => "LeftShift",
                "alt" or "Alt" => "LeftAlt",
                "enter" or "Enter" => "Return",
                "esc" or "Esc" => "Escape",
                "del" or "Del" => "Delete",
                _ => n
            };
            if (Enum.TryParse(n, true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static void PressKeys(params KeyCode[] keys)
        {
            lock (s_pending) s_pending.Enqueue(keys);
        }

        internal static void Hold(KeyCode key) => s_held.Add(key);

        internal static void BeginFrame()
        {
            // Keys from one PressKeys entry are held for only the frame that dequeues them, and
            // they are reported as released on the next BeginFrame. In Unity a key counts as held
            // for as long as it is physically down.
            s_down.Clear();
            s_up.Clear();
            foreach (KeyCode k in s_held) s_up.Add(k);
            s_held.Clear();
            inputString = "";
            mouseScrollDelta = s_pendingScroll;
            s_pendingScroll = Vector2.zero;
            KeyCode[] press = null;
            lock (s_pending)
            {
                if (s_pending.Count > 0) press = s_pending.Dequeue();
            }
            if (press == null) return;
            bool shift = press.Contains(KeyCode.LeftShift) || press.Contains(KeyCode.RightShift);
            foreach (KeyCode k in press)
            {
                s_held.Add(k);
                s_down.Add(k);
                s_up.Remove(k);
                // Only letters, digits, space, return and backspace reach inputString here. Unity
                // also adds punctuation and other typed characters.
                if (k >= KeyCode.A && k <= KeyCode.Z)
                {
                    char c = (char)k;
                    inputString += shift ? char.ToUpperInvariant(c) : c;
                }
                else if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9 || k == KeyCode.Space) inputString += (char)k;
                else if (k == KeyCode.Return || k == KeyCode.KeypadEnter) inputString += "\n";
                else if (k == KeyCode.Backspace) inputString += "\b";
            }
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_down.Clear();
            s_up.Clear();
            lock (s_pending) s_pending.Clear();
            s_pendingScroll = Vector2.zero;
            mouseScrollDelta = Vector2.zero;
            mousePosition = Vector3.zero;
            inputString = "";
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public struct DisplayInfo
    {
        public ulong handle;
        public int width;
        public int height;
        public Rect workArea;
        public string name;
    }

    public static class Screen
    {
        static int s_width = 1920;
        static int s_height = 1080;
        static Vector2Int s_windowPos;
        public static int width => s_width;
        public static int height => s_height;
        public static bool fullScreen { get; set; }
        /// <summary>
        /// Fixed at 1920 x 1080 at 60 Hz whatever SetResolution sets. Unity reports the monitor's
        /// actual mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        public static Vector2Int mainWindowPosition => s_windowPos;
        static DisplayInfo Display0 => new DisplayInfo { handle = 1, width = 1920, height = 1080, workArea = new Rect(0, 0, 1920, 1040), name = "Display 1" };

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            s_width = w;
            s_height = h;
            fullScreen = fullscreen;
        }

        public static void GetDisplayLayout(List<DisplayInfo> displayLayout)
        {
            displayLayout.Clear();
            displayLayout.Add(Display0);
        }

        /// <summary>
        /// The display argument is ignored and the operation is returned already done. Unity moves
        /// the window to that display asynchronously.
        /// </summary>
        public static AsyncOperation MoveMainWindowTo(in DisplayInfo display, Vector2Int position)
        {
            s_windowPos = position;
            var op = new AsyncOperation();
            op.SetDone();
            return op;
        }

        internal static void Reset()
        {
            s_width = 1920;
            s_height = 1080;
            s_windowPos = Vector2Int.zero;
            fullScreen = false;
        }
    }

    public enum CursorMode { Auto = 0 }

    public static class Cursor
    {
        public static Texture2D current { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => current = texture;
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Kept in memory only. Unity reads and writes the system clipboard.
        /// </summary>
        public static string systemCopyBuffer { get; set; } = "";
    }
}
