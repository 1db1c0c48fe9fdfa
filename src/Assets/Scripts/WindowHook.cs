// Project class (ixvatixGenerator, missing from the first commit): keeps the program's window at least a minimum size.
using UnityEngine;

public static class WindowHook
{
    public static int minimumWidth;
    public static int minimumHeight;
    public static bool hooked;

    public static void SetMinimumSize(int width, int height)
    {
        minimumWidth = Mathf.Max(0, width);
        minimumHeight = Mathf.Max(0, height);
        hooked = true;

        int newWidth = Mathf.Max(Screen.width, minimumWidth);
        int newHeight = Mathf.Max(Screen.height, minimumHeight);
        if (newWidth != Screen.width || newHeight != Screen.height)
        {
            Screen.SetResolution(newWidth, newHeight, Screen.fullScreen);
        }
    }

    public static void ReleaseHook()
    {
        hooked = false;
        minimumWidth = 0;
        minimumHeight = 0;
    }
}
