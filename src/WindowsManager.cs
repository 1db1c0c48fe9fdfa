using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Reflection;

public class WindowsManager : MonoBehaviour
{
    public TextMeshProUGUI debugTextMesh;
    private int lastCurrentWidth;
	private int lastCurrentHeight;
    private bool lastCurrentFullscreen = false;
    [SerializeField] private int minWidth = 1280;
    [SerializeField] private int minHeight = 720;
    public void MinimizeWindow()
    {
    }

    private void Start() {
        // Get current screen properties
        lastCurrentWidth = Screen.width;
        lastCurrentHeight = Screen.height;
        lastCurrentFullscreen = Screen.fullScreen;

        // Force the screen mode
        ForceScreenModeUpdate();

        // Get the display layout
        List<DisplayInfo> displays = new List<DisplayInfo>();
        Screen.GetDisplayLayout(displays);

        // Print the display info for each display
        debugTextMesh.text = "";
        for (int i = 0; i < displays.Count; i++)
        {
            debugTextMesh.text = debugTextMesh.text+displays[i].name 
                    + " " + displays[i].width 
                    + " " + displays[i].height + "\n";
            
        }
    }
    private void Update()
    {
        int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		Vector2Int screenPos = Screen.mainWindowPosition;

		// Get the list of display layouts
		List<DisplayInfo> displays = new List<DisplayInfo>();
		Screen.GetDisplayLayout(displays);

		// Check if the width is too small
		if (screenWidth < minWidth)
		{
			debugTextMesh.text = "WindowsManager.Update: Screen width before change: " + screenWidth 
				+ " Min width " + minWidth + " screenPos: " + screenPos + "\n";
			screenWidth = Mathf.Max(screenWidth, minWidth);
			Screen.SetResolution(screenWidth, screenHeight,Screen.fullScreen);
			debugTextMesh.text = debugTextMesh.text + "WindowsManager.Update: Screen Width after change" + screenWidth 
				+ " screenPos after: " + Screen.mainWindowPosition;
			if (displays.Count > 0) Screen.MoveMainWindowTo(displays[0], screenPos);
		}

		// Check if the height is too small
		if (screenHeight < minHeight)
		{
			debugTextMesh.text = "WindowsManager.Update: Screen height before change: " + screenHeight 
				+ " Min height " + minHeight + " screenPos: " + screenPos + "\n";
			screenHeight = Mathf.Max(screenHeight, minHeight);
			Screen.SetResolution(screenWidth, screenHeight,Screen.fullScreen);
			debugTextMesh.text = debugTextMesh.text + "WindowsManager.Update: Screen height before change: " + screenHeight 
				+ " Min height " + minHeight + " screenPos: " + screenPos;
			if (displays.Count > 0) Screen.MoveMainWindowTo(displays[0], screenPos);
		}

		if (screenWidth != lastCurrentWidth || screenHeight != lastCurrentHeight || lastCurrentFullscreen != Screen.fullScreen) {
			if (!Screen.fullScreen) {
				lastCurrentWidth = screenWidth;
				lastCurrentHeight = screenHeight;
			}
			lastCurrentFullscreen = Screen.fullScreen;
		}
    }
    public void CloseWindow()
    {
        Application.Quit();
    }
	public void ToggleWindowMode()
    {
        // If we are going to fullscreen then no need to do anything fancy
        if (Screen.fullScreen)
        {
            // If we are changing from full screen to windowed
            Screen.fullScreen = false;
            Screen.SetResolution(lastCurrentWidth, lastCurrentHeight, false);
        } 
        // if we are changing from windowed to fullscreen
        else 
        {
            // Ccapture current dimensions that are about to be overwritten
            lastCurrentWidth = Screen.width;
            lastCurrentHeight = Screen.height;

            // Switch to fullscreen (this will actually change resolution)
            Screen.fullScreen = true;
            Screen.SetResolution(
                Screen.currentResolution.width, 
                Screen.currentResolution.height, 
                true
            );
        }

        // Force a screen mode update
        ForceScreenModeUpdate();
    }
	private void ForceScreenModeUpdate()
    {
        // Force the screen mode again just to be sure
        MethodInfo method = typeof(Screen).GetMethod("SetShowCursorDuringFullScreen", BindingFlags.NonPublic | BindingFlags.Static);
        if (method != null) {
            method.Invoke(null, new object[] { false });
        }
        MethodInfo SetResolutionMethodInfo = typeof(Screen).GetMethod("SetResolution", BindingFlags.NonPublic | BindingFlags.Static);
        if (SetResolutionMethodInfo != null) {
            SetResolutionMethodInfo.Invoke(null, new object[] { lastCurrentWidth, lastCurrentHeight, lastCurrentFullscreen });
        } 
    } 
}
