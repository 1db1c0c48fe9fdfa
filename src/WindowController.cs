/*
 * Moves, resizes, shows or restyles whichever window is active for the calling thread, through
 * direct user32 calls. Each public method looks up that window afresh with GetActiveWindow, so no
 * handle is cached and calls can come in any order. The result depends on which window is active
 * at the moment of the call. The move methods read the window's current screen rectangle, offset
 * its top-left corner by a Vector2 delta and apply an absolute width and height in one MoveWindow
 * call. The two style methods overwrite the whole window style and record the choice in the shared
 * static IsWindowed flag.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class WindowController
{
    /// <summary>
    /// Each import binds to the user32 export named in EntryPoint, and the native BOOL results are
    /// marshalled to bool.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "MoveWindow")]
    static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);
    [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
    static extern IntPtr GetActiveWindow();
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
    static extern bool GetWindowRect(IntPtr hWnd, out WindowRect rect);
    [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);
    /// <summary>
    /// The field order Left, Top, Right, Bottom matches the native RECT that GetWindowRect writes,
    /// and reordering the fields would put coordinates in the wrong members. Only Left and Top are
    /// read here, because callers supply width and height.
    /// </summary>
    private struct WindowRect { public int Left, Top, Right, Bottom; }
    /// <summary>
    /// This index makes SetWindowLong target the style word, which the style methods then replace
    /// outright.
    /// </summary>
    const int GWL_STYLE = -16;
    const int SW_MINIMIZE = 6;
    const int SW_MAXIMIZE = 3;
    const int SW_RESTORE = 9;
    const uint WS_VISIBLE = 0x10000000;
    const uint WS_POPUP = 0x80000000;
    const uint WS_BORDER = 0x800000;
    const uint WS_OVERLAPPED = 0;
    const uint WS_CAPTION = 0xC00000;
    const uint WS_SYSMENU = 0x00080000;
    const uint WS_THICKFRAME = 0x00040000;
    const uint WS_MINIMIZEBOX = 0x00020000;
    const uint WS_MAXIMIZEBOX = 0x00010000;
    /// <summary>
    /// The combined value is 0xC00000 | 0x80000 | 0x40000 | 0x20000 | 0x10000 = 0xCF0000: caption,
    /// system menu, resizable frame and both title-bar boxes.
    /// </summary>
    const uint WS_OVERLAPPEDWINDOW = (WS_CAPTION | WS_SYSMENU | WS_MINIMIZEBOX | WS_MAXIMIZEBOX |
          WS_THICKFRAME);

    /// <summary>
    /// posDelta is a relative offset, but width and height are absolute sizes, so a caller must
    /// pass the current size to move the window without resizing it.
    /// </summary>
    public static void MoveActiveWindowRepaint(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        // The casts truncate toward zero. From Left 100 and Top 200, a delta of (10.7, 5.2) gives
        // x 110 and y 195, and a delta of 0.9 or -0.9 moves nothing.
        var x = ec.Left + (int)posDelta.x;
        // Subtracting y makes a positive delta move the window up, because screen y grows
        // downward.
        var y = ec.Top - (int)posDelta.y;
        // Passing true asks Windows to repaint the window right after the move.
        MoveWindow(i, x, y, width, height, true);
    }
    public static void ShowWindowCommand6A()
    {
        // SW_MINIMIZE is 6, and the 6B, 6C and 6D variants send the same command.
        ShowWindow(GetActiveWindow(), SW_MINIMIZE);
    }
    /// <summary>
    /// Does the same move as above but passes false, so the move itself does not repaint the
    /// window.
    /// </summary>
    public static void MoveActiveWindowNoRepaint(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    /// <summary>
    /// Has the same effect as MoveActiveWindowRepaint.
    /// </summary>
    public static void MoveActiveWindowRepaintB(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void ShowWindowCommand7A()
    {
        // Passes the raw show command 7, as do variants 7B through 7E.
        ShowWindow(GetActiveWindow(), 7);
    }
    public static void ShowWindowCommand5A()
    {
        ShowWindow(GetActiveWindow(), 5);
    }
    public static void MoveActiveWindowRepaintC(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void MoveActiveWindowRepaintD(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void ShowWindowCommand4A()
    {
        ShowWindow(GetActiveWindow(), 4);
    }
    public static void ApplyWindowLongMinus16A()
    {
        // WS_POPUP | WS_VISIBLE is 0x90000000. Because the whole style is replaced, the caption,
        // frame and title-bar boxes are all dropped.
        SetWindowLong(GetActiveWindow(), GWL_STYLE, WS_POPUP | WS_VISIBLE);
        // IsWindowed only mirrors the last style these two methods wrote. It is never read back
        // from the window.
        IsWindowed = false;
    }
    public static void MoveActiveWindowNoRepaintB(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    public static void ApplyWindowLongMinus16B()
    {
        // 0x10000000 | 0xCF0000 gives 0x10CF0000, which restores a visible window with a caption
        // and a resizable frame.
        SetWindowLong(GetActiveWindow(), GWL_STYLE, WS_VISIBLE | WS_OVERLAPPEDWINDOW);
        IsWindowed = true;
    }
    public static void MoveActiveWindowRepaintE(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void MoveActiveWindowNoRepaintC(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    public static void ShowWindowCommand7B()
    {
        ShowWindow(GetActiveWindow(), 7);
    }
    public static void ShowWindowCommand8A()
    {
        // SW_MAXIMIZE + 5 evaluates to 3 + 5 = 8, so this sends command 8 and not a maximize.
        ShowWindow(GetActiveWindow(), SW_MAXIMIZE + 5);
    }
    public static void ShowWindowCommand0A()
    {
        ShowWindow(GetActiveWindow(), 0);
    }
    public static void ShowWindowCommand9()
    {
        // This is the only method that sends SW_RESTORE (9).
        ShowWindow(GetActiveWindow(), SW_RESTORE);
    }
    public static void MoveActiveWindowRepaintF(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void MoveActiveWindowRepaintG(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void MoveActiveWindowRepaintH(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void ShowWindowCommand3A()
    {
        ShowWindow(GetActiveWindow(), SW_MAXIMIZE);
    }
    public static void ShowWindowCommand1A()
    {
        ShowWindow(GetActiveWindow(), 1);
    }
    public static void ShowWindowCommand5B()
    {
        // 3 + 3 - 1 evaluates to 5, the same command that ShowWindowCommand5A passes as a literal.
        ShowWindow(GetActiveWindow(), SW_MAXIMIZE + SW_MAXIMIZE - 1);
    }
    public static void ShowWindowCommand8B()
    {
        // 6 + 3 - 1 evaluates to 8, which matches ShowWindowCommand8A.
        ShowWindow(GetActiveWindow(), SW_MINIMIZE + SW_MAXIMIZE - 1);
    }
    /// <summary>
    /// Forwards to ApplyWindowLongMinus16A, so it also sets IsWindowed to false.
    /// </summary>
    public static void InvokeApplyWindowLongMinus16()
    {
        ApplyWindowLongMinus16A();
    }
    public static void ShowWindowCommand3B()
    {
        ShowWindow(GetActiveWindow(), SW_MAXIMIZE);
    }
    public static void ShowWindowCommand6B()
    {
        ShowWindow(GetActiveWindow(), SW_MINIMIZE);
    }
    public static void ShowWindowCommand0B()
    {
        ShowWindow(GetActiveWindow(), 0);
    }
    public static void ShowWindowCommand2()
    {
        ShowWindow(GetActiveWindow(), 2);
    }
    public static void MoveActiveWindowNoRepaintD(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    public static void ShowWindowCommand5C()
    {
        ShowWindow(GetActiveWindow(), SW_MAXIMIZE + SW_MAXIMIZE - 1);
    }
    /// <summary>
    /// Starts true and changes only when ApplyWindowLongMinus16A sets it false or
    /// ApplyWindowLongMinus16B sets it true. If the window's style is changed by any other path,
    /// the flag no longer matches it.
    /// </summary>
    public static bool IsWindowed = true;
    public static void MoveActiveWindowNoRepaintE(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    public static void ShowWindowCommand3C()
    {
        ShowWindow(GetActiveWindow(), SW_MAXIMIZE);
    }
    public static void ShowWindowCommand1B()
    {
        ShowWindow(GetActiveWindow(), 1);
    }
    /// <summary>
    /// Like every other move variant, this one applies width and height on each call, so passing
    /// zeros sets the size request to zero.
    /// </summary>
    public static void MoveActiveWindowRepaintI(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void ShowWindowCommand7C()
    {
        ShowWindow(GetActiveWindow(), 7);
    }
    public static void MoveActiveWindowNoRepaintF(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    /// <summary>
    /// Sends command 7, as ShowWindowCommand7A, 7B, 7C and 7E do.
    /// </summary>
    public static void ShowWindowCommand7D()
    {
        ShowWindow(GetActiveWindow(), 7);
    }
    public static void ShowWindowCommand7E()
    {
        ShowWindow(GetActiveWindow(), 7);
    }
    public static void ShowWindowCommand6C()
    {
        ShowWindow(GetActiveWindow(), SW_MINIMIZE);
    }
    public static void MoveActiveWindowNoRepaintG(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    public static void MoveActiveWindowNoRepaintH(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    public static void MoveActiveWindowRepaintJ(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, true);
    }
    public static void ShowWindowCommand4B()
    {
        ShowWindow(GetActiveWindow(), 4);
    }
    public static void MoveActiveWindowNoRepaintI(Vector2 posDelta, int width, int height)
    {
        var i = GetActiveWindow();
        WindowRect ec;
        GetWindowRect(i, out ec);
        var x = ec.Left + (int)posDelta.x;
        var y = ec.Top - (int)posDelta.y;
        MoveWindow(i, x, y, width, height, false);
    }
    public static void ShowWindowCommand1C()
    {
        ShowWindow(GetActiveWindow(), 1);
    }
    public static void ShowWindowCommand6D()
    {
        ShowWindow(GetActiveWindow(), SW_MINIMIZE);
    }
    /// <summary>
    /// Sends command 1, as ShowWindowCommand1A, 1B and 1C do. The active window is looked up at
    /// call time, so repeated calls can reach different windows if the active window changes in
    /// between.
    /// </summary>
    public static void ShowWindowCommand1D()
    {
        ShowWindow(GetActiveWindow(), 1);
    }
}
