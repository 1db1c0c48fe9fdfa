// Project classes (ixvatixGenerator, missing from the first commit): the OS drop hook that reports files dropped on the window, and the drop position.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The position at which files were dropped on the window.
/// </summary>
public class DropEventArgs
{
    public int x;
    public int y;

    public DropEventArgs(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}

/// <summary>
/// The OS drop hook: raises FilesDropped when files are dropped on the program's window.
/// </summary>
public static class FileDropNotifier
{
    public static event Action<List<string>, DropEventArgs> FilesDropped;

    private static bool hooked;

    public static void InstallHook()
    {
        if (hooked)
        {
            return;
        }
        hooked = true;
        Player.FilesDropped += OnDropped;
    }

    public static void UninstallHook()
    {
        hooked = false;
        Player.FilesDropped -= OnDropped;
        FilesDropped = null;
    }

    private static void OnDropped(List<string> files)
    {
        Vector3 mouse = Input.mousePosition;
        FilesDropped?.Invoke(files, new DropEventArgs((int)mouse.x, (int)mouse.y));
    }
}
