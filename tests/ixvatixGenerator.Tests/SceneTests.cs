/*
 * Builds the main scene from a reset player and runs it for ten frames. It then checks that
 * nothing logged an error or exception, and that the main screen shows the menu header, the
 * timeline, the grayed-out buttons and the default title.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TheSceneStartsWithoutErrorsAndShowsTheMainScreen()
    {
        Player.Reset();
        var errors = new List<string>();
        Application.logMessageReceived += (condition, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
            {
                errors.Add(type + ": " + condition + "\n" + stack);
            }
        };
        MainScene.Build();
        Player.Frames(10);

        // Joining the collected entries makes a failure show every logged error with its stack
        // trace.
        Assert.True(errors.Count == 0, string.Join("\n", errors));
        Assert.Equal(new[] { "File", "Tools", "Help" }, Player.Find("header").GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text));
        Assert.NotNull(Player.Find("timelineContent"));
        Assert.True(Player.Find("GrayOutButtons").activeInHierarchy);
        Assert.Equal("Untitled.ixvatixGallery", Player.Find("titleTextMesh").GetComponent<TMPro.TextMeshProUGUI>().text);
        Player.Reset();
    }
}
