/*
 * Drives the image properties panel of the built scene end to end and checks both the
 * ImageDrariTec fields and the panel widgets. Each test builds a SceneEnv over a temp folder and
 * imports two JPEGs through Import. It then steps the UI with Player console commands ("set",
 * "click", "key", "wait") and frame advances. A dialog answer has to be queued in Player.Answers
 * before the click that opens that dialog. Many tests round-trip through SaveAndReopen and must
 * use the list it returns, because the timeline then holds new image objects. Saved reads the
 * per-image text files the save writes, to check exact saved lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ColorPickerUtil;
using Paroxe.SuperCalendar;
using TMPro;
using UnityEngine;
using Xunit;
using static SceneEnv;

// Image properties, GPS, effects, phobias, audio and capture time, from the built scene with imported images.
public class PropertyJobsTests
{
    // The scene started and a.jpg and b.jpg (64x32) imported through the file dialog; a.jpg, the current image, carries EXIF GPS (48.5 N, 11.25 E)
    // and a capture date, b.jpg none.
    static List<ImageDrariTec> Import(SceneEnv env)
    {
        // Both files must exist before the file dialog is answered. Exif later stores 48.5 as 48
        // degrees 30 minutes and 11.25 as 11 degrees 15 minutes, north and east because both are
        // positive.
        string a = Jpeg(Path.Combine(env.Dir, "a.jpg"), 64, 32), b = Jpeg(Path.Combine(env.Dir, "b.jpg"), 64, 32);
        // Make, model and lens are null, so Exif writes no camera tags; only a.jpg gets a capture
        // time and GPS.
        Exif(a, null, null, null, new DateTime(2024, 5, 6, 7, 8, 9), 48.5f, 11.25f);
        // Start resets the Player, clears static state an earlier scene left, builds the scene and
        // runs two frames, so it has to come after the files are written.
        env.Start();
        // One dialog answer carries both paths joined by '|'; it is queued before the click that
        // consumes it.
        Player.Answers.Enqueue(a + "|" + b);
        Player.Execute("click OpenFiles");
        // One second lets the image loads finish. The tests rely on index 0 of the returned list
        // being a.jpg, the image with EXIF data.
        Player.Execute("wait 1");
        return Images();
    }

    static List<ImageDrariTec> Images()
    {
        // Builds a new list from the timeline's children on every call, so after a close and
        // reopen it reflects the current timeline rather than an earlier list.
        return MainScene.Get<GrayOutButtons>().timelineContent.GetComponentsInChildren<ImageDrariTec>().ToList();
    }

    // A plain click on the image's thumbnail (named for the console, as all thumbnails share the prefab's name).
    static void Select(ImageDrariTec image)
    {
        // The sibling index makes the name unique within the timeline. Two frames let the panel
        // take up the newly selected image.
        image.name = "thumb " + image.transform.GetSiblingIndex();
        Player.Execute("click " + image.name);
        Player.Frames(2);
    }

    /// <summary>
    /// Looked up on each use rather than cached.
    /// </summary>
    static GrayOutButtons Panel => MainScene.Get<GrayOutButtons>();

    /// <summary>
    /// Saves, closes and reopens one project path. The caller must replace its image list with the
    /// returned one.
    /// </summary>
    static List<ImageDrariTec> SaveAndReopen(string project)
    {
        Player.Answers.Enqueue(project);
        Player.Execute("click SaveProjectAs");
        Player.Execute("wait 0.3");
        Player.Execute("click CloseProject");
        Player.Execute("wait 0.3");
        // Closing must empty the timeline, so the returned list can only hold images that came
        // back from the saved file.
        Assert.Empty(Images());
        Player.Answers.Enqueue(project);
        Player.Execute("click OpenProject");
        // One second for the reopened images to load, as in Import.
        Player.Execute("wait 1");
        return Images();
    }

    static string[] Saved(string project, string image)
    {
        // For <Dir>/P.ixvatixGallery the per-image files live in <Dir>/P. Single fails the test
        // unless exactly one file holds the line "imageURL " plus the path with backslashes turned
        // into forward slashes.
        string folder = Path.Combine(Path.GetDirectoryName(project), Path.GetFileNameWithoutExtension(project));
        return Directory.GetFiles(folder, "*.caldeVel").Select(File.ReadAllLines).Single(lines => lines.Contains("imageURL " + image.Replace("\\", "/")));
    }

    [Fact]
    public void PropertiesPanelChangesGoToEverySelectedImageAndSurviveSaveAndReopen()
    {
        using var env = new SceneEnv(false);
        List<ImageDrariTec> images = Import(env);
        // Ctrl+A selects both images, so every panel change below must reach both.
        Player.Execute("key LeftControl+A");
        Player.Frame();
        Assert.Equal(2, ImageSelector.currentlySelected.Count);
        Player.Execute("set descriptionInputField A long day");
        Player.Execute("set imageFormatDropdown Regular 3D L/R");
        // A frame passes after the 3D format is chosen and before the swap toggle is set.
        Player.Frame();
        Player.Execute("set swapLRToggle on");
        Player.Execute("set cinemaWallSlider 0.5");
        Player.Execute("set imageAutoswitchInputField 7");
        Player.Execute("set minimumAge 12");
        Player.Execute("set ambientBackgroundForLovFovToggle off");
        Player.Execute("set allowMoreAliasingToggle on");
        Player.Execute("set showExifInformationToggle off");
        Player.Execute("set showDateToggle off");
        Player.Execute("set showOnlyYearToggle on");
        Player.Execute("set copyrightInputField ACM");
        Player.Frame();
        Assert.False(Panel.copyrightToggleButton.interactable);
        Player.Execute("set copyrightInputField ACME Corp");
        Player.Frame();
        Player.Execute("set copyrightToggleButton on");
        Player.Frame();
        foreach (ImageDrariTec image in images)
        {
            // Tuple equality compares every listed field at once and reports the whole tuple on
            // mismatch.
            Assert.Equal(("A long day", ImageDrariTec.ImageFormat.Regular_3D, true, 0.5f, 7f, 12), (image.description, image.imageFormat, image.swapLeftRight, image.cinemaWallOffset, image.autoSwitchToNextImageSeconds, image.minimumAgeRequiredToWatch));
            // The mapping is inverted: switching the ambient-background toggle off sets
            // disabledBackgroundForLowFov to true.
            Assert.Equal((true, true, false, false, true, "ACME Corp", true), (image.disabledBackgroundForLowFov, image.allowMoreAliasing, image.showExif, image.showDate, image.showOnlyYear, image.copyright, image.showCopyright));
        }
        // From here changes go to one image at a time. images[1] gets a name, VR360 and a 90
        // degree start rotation; images[0] gets a cylindrical format with 200 horizontal degrees.
        Select(images[1]);
        Player.Execute("set nameInputField Second");
        Player.Execute("set imageFormatDropdown VR360 mono equirect.");
        Player.Frame();
        Player.Execute("set startRotationSlider 90");
        Select(images[0]);
        Player.Execute("set imageFormatDropdown Cylindrical 2D Panorama");
        Player.Frame();
        Player.Execute("set panoramaHorizontalDegreesInputField 200");
        Player.Frame();
        Assert.Equal(("Second", 90f), (images[1].imageName, images[1].startRotationOffsetFor360));

        string project = Path.Combine(env.Dir, "P.ixvatixGallery");
        images = SaveAndReopen(project);
        // images[0] was never renamed, so its name is the file name without extension. Its swap
        // flag from the shared edit survives the later format change.
        Assert.Equal(("a", ImageDrariTec.ImageFormat.Cylinder_mono, 200f, true), (images[0].imageName, images[0].imageFormat, images[0].cylinderPanoramaHorizontalDegrees, images[0].swapLeftRight));
        Assert.Equal(("Second", ImageDrariTec.ImageFormat.VR_360_mono, 90f, "A long day"), (images[1].imageName, images[1].imageFormat, images[1].startRotationOffsetFor360, images[1].description));
        Assert.Equal((0.5f, 7f, 12, true, true, "ACME Corp", true), (images[1].cinemaWallOffset, images[1].autoSwitchToNextImageSeconds, images[1].minimumAgeRequiredToWatch, images[1].swapLeftRight, images[1].allowMoreAliasing, images[1].copyright, images[1].showCopyright));
        Assert.Equal((true, false, false, true), (images[1].disabledBackgroundForLowFov, images[1].showExif, images[1].showDate, images[1].showOnlyYear));
        Select(images[1]);
        // Selecting images[1] after the reopen must fill the panel back from the loaded image,
        // including the dropdown label and the age as text.
        Assert.Equal(("Second", "VR360 mono equirect.", "ACME Corp", true, "12"), (Panel.nameInputField.text, Panel.imageFormatDropdown.options[Panel.imageFormatDropdown.value].text, Panel.copyrightInputField.text, Panel.swapLRToggle.isOn, Panel.minimumAge.text));
        // The ambient toggle shows off again, the inverse of the stored
        // disabledBackgroundForLowFov.
        Assert.Equal((false, true, false, false, true), (Panel.ambientBackgroundForLovFovToggle.isOn, Panel.allowMoreAliasingToggle.isOn, Panel.showExifInformationToggle.isOn, Panel.showDateToggle.isOn, Panel.showOnlyYearToggle.isOn));
    }

    [Fact]
    public void EveryFormatLabelMapsToItsImageFormatAndShowsAgainAfterAnImageSwitch()
    {
        using var env = new SceneEnv(false);
        List<ImageDrariTec> images = Import(env);
        // Covers only some labels. Any other label is checked only to map to a known format.
        var expected = new Dictionary<string, ImageDrariTec.ImageFormat>
        {
            { "Automatic", ImageDrariTec.ImageFormat.Unknown }, { "Regular 2D", ImageDrariTec.ImageFormat.Regular_mono },
            { "VR180 Stereo L/R equirect.", ImageDrariTec.ImageFormat.VR_180_stereo_left_right }, { "VR360 mono equirect.", ImageDrariTec.ImageFormat.VR_360_mono },
            { "VR180 stereo T/B  fisheye", ImageDrariTec.ImageFormat.VR_180_stereo_fisheye_top_down }, { "Regular 3D T/B", ImageDrariTec.ImageFormat.Regular_3D_top_down },
            { "Regular 3D half T/B", ImageDrariTec.ImageFormat.Regular_3D_top_down_half }, { "Cylindrical 3D Panorama half T/B", ImageDrariTec.ImageFormat.Cylinder_stereo_top_down_half }
        };
        TMP_Dropdown dropdown = Panel.imageFormatDropdown;
        // ToList takes a snapshot of the options, so the loop does not depend on the dropdown's
        // live list.
        foreach (TMP_Dropdown.OptionData option in dropdown.options.ToList())
        {
            Select(images[0]);
            Player.Execute("set imageFormatDropdown " + option.text);
            if (expected.TryGetValue(option.text, out ImageDrariTec.ImageFormat format))
            {
                Assert.Equal(format, images[0].imageFormat);
            }
            // Only "Automatic" may leave the format Unknown. The label is the failure message.
            Assert.True(option.text == "Automatic" || images[0].imageFormat != ImageDrariTec.ImageFormat.Unknown, option.text);
            // Switching away and back makes the panel reload from images[0], so the label shown
            // must come from the stored format, not the last selection.
            Select(images[1]);
            Select(images[0]);
            Assert.Equal(option.text, dropdown.options[dropdown.value].text);
        }
    }

    [Fact]
    public void GpsFromExifTypedResetAppliedToAllCopiedAndOpenedInMapsSurvivesSaveAndReopen()
    {
        using var env = new SceneEnv(false);
        List<ImageDrariTec> images = Import(env);
        // EXIF coordinates appear with six decimals.
        Assert.Equal(("48.500000", "11.250000"), (Panel.LatitudeInputField.text, Panel.LongitudeInputField.text));
        Player.Execute("set LatitudeInputField 40.25");
        Player.Execute("set LongitudeInputField -3.5");
        Player.Frame();
        // The vector holds longitude in x, latitude in y and altitude in z.
        Assert.Equal(new Vector3(-3.5f, 40.25f, 0), images[0].gpsLongLatAltitude);
        Player.Execute("click OpenGpsInBrowser");
        // The maps link uses hemisphere letters with absolute values, so longitude -3.5 becomes
        // W3.500000 and latitude 40.25 becomes N40.250000.
        Assert.Equal("https://www.google.com/maps?q=N40.250000,W3.500000", Application.OpenedUrls.Last());
        Player.Execute("click ResetGpsToImageMetadata");
        Player.Frame();
        // The reset restores the EXIF position over the typed one.
        Assert.Equal(new Vector3(11.25f, 48.5f, 0), images[0].gpsLongLatAltitude);
        Player.Execute("click OnCopyButtonClicked");
        // Copy writes latitude then longitude, comma-separated, in short form.
        Assert.Equal("48.5,11.25", GUIUtility.systemCopyBuffer);
        // With GPS display switched off for images[0], apply-to-all must copy both the position
        // and the off flag to images[1].
        Player.Execute("set showGpsToggleButton off");
        Player.Execute("click applyGPSToAllButton");
        Assert.Equal((new Vector3(11.25f, 48.5f, 0), false), (images[1].gpsLongLatAltitude, images[1].showGPS));

        Select(images[1]);
        // The clipboard is set directly. The paste has to accept a comma followed by a space.
        GUIUtility.systemCopyBuffer = "-33.75, 151.25";
        Player.Execute("click OnPasteButtonClicked");
        Player.Frame();
        Assert.Equal(new Vector3(151.25f, -33.75f, 0), images[1].gpsLongLatAltitude);
        string project = Path.Combine(env.Dir, "G.ixvatixGallery");
        images = SaveAndReopen(project);
        string[] saved = Saved(project, images[1].imageURL);
        // Saved as longitude, latitude and altitude with six decimals. The whole file is the
        // failure message.
        Assert.True(saved.Contains("gpsLongLatAltitude 151.250000 -33.750000 0"), string.Join("\n", saved));
        // images[0] keeps the off flag set before apply-to-all.
        Assert.Equal((new Vector3(11.25f, 48.5f, 0), false), (images[0].gpsLongLatAltitude, images[0].showGPS));
        Select(images[1]);
        Assert.Equal(("-33.750000", "151.250000", false), (Panel.LatitudeInputField.text, Panel.LongitudeInputField.text, Panel.showGpsToggleButton.isOn));
    }

    [Fact]
    public void GpsPasteTakesAPairWithCommaOrSpaceOrOneValueIntoAnEmptyFieldAndRejectsTheRest()
    {
        // Start(1) builds the scene with no images, so only the panel's text fields are read.
        using var env = new SceneEnv(false).Start(1);
        TMP_InputField lat = Panel.LatitudeInputField, lon = Panel.LongitudeInputField;
        // The cases show the rules the test expects. A pair split by a comma or a single space is
        // taken, with outer whitespace trimmed, and it replaces existing values. A double space, a
        // third value, a semicolon, text, decimal commas or an empty clipboard change nothing. A
        // lone value fills the first empty field, latitude before longitude, and is dropped when
        // both are filled.
        var cases = new (string clip, string lat0, string lon0, string lat1, string lon1)[]
        {
            ("12.5,-7.25", "", "", "12.5", "-7.25"),
            (" 1.5 2.5 \n", "", "", "1.5", "2.5"),
            ("1.5  2.5", "", "", "", ""),
            ("3.75 4", "9", "9", "3.75", "4"),
            ("8.125", "", "", "8.125", ""),
            ("8.125", "1", "", "1", "8.125"),
            ("8.125", "1", "2", "1", "2"),
            ("abc", "1", "2", "1", "2"),
            ("1,2,3", "1", "2", "1", "2"),
            ("1;2", "", "", "", ""),
            ("", "1", "2", "1", "2"),
            ("48,5 11,2", "1", "2", "1", "2"),
        };
        foreach (var c in cases)
        {
            // Fields are set directly before each paste, so the cases do not depend on each other.
            lat.text = c.lat0;
            lon.text = c.lon0;
            GUIUtility.systemCopyBuffer = c.clip;
            Player.Execute("click OnPasteButtonClicked");
            Assert.True((c.lat1, c.lon1) == (lat.text, lon.text), "'" + c.clip + "' gave " + lat.text + " / " + lon.text);
        }
    }

    [Fact]
    public void EnvironmentEffectColourFromPickerSwatchAndEyedropperIsSavedAndReopened()
    {
        using var env = new SceneEnv(false);
        List<ImageDrariTec> images = Import(env);
        // The colour picker stays disabled until an environment effect is chosen.
        Assert.False(Panel.colorPicker.interactable);
        Player.Execute("set sfxDropdown Snow");
        Assert.Equal(ImageDrariTec.ImageEnvironment.Snow, images[0].imageEnvironment);
        Assert.True(Panel.colorPicker.interactable);

        ColorPicker picker = MainScene.Get<ColorPicker>();
        Player.Execute("click colorPicker");
        // initColor is set between opening and ending the pick. EndPick is expected to carry that
        // value to the image.
        picker.initColor = new Color32(200, 40, 10, 255);
        Player.Execute("click EndPick");
        Player.Frame();
        Assert.Equal(new Color32(200, 40, 10, 255), (Color32)images[0].imageEnvironmentEffectColor);

        Player.Execute("click colorPicker");
        // AddColor stores the current colour as swatch 0. initColor is then set to white, so the
        // swatch click alone must bring back the earlier colour.
        Player.Execute("click AddColor");
        picker.initColor = Color.white;
        Player.Execute("click Swatch 0");
        Assert.Equal(new Color32(200, 40, 10, 255), (Color32)picker.CurrentColor);
        picker.initColor = new Color32(20, 120, 220, 255);
        Player.Execute("click EndPick");
        Player.Frame();
        Assert.Equal(new Color32(20, 120, 220, 255), (Color32)images[0].imageEnvironmentEffectColor);

        Select(images[1]);
        Player.Execute("set sfxDropdown Underwater");
        Player.Execute("click eyeDropper");
        Player.Frame();
        // The eyedropper is armed, then a mouse press at this point samples the screen. Alpha is
        // forced to 1 in the comparison, so only the colour channels must be black.
        Input.mousePosition = new Vector3(300, 200, 0);
        Input.PressKeys(KeyCode.Mouse0);
        Player.Frames(2);
        Assert.Equal(Color.black, images[1].imageEnvironmentEffectColor with { a = 1 });

        string project = Path.Combine(env.Dir, "E.ixvatixGallery");
        images = SaveAndReopen(project);
        // The colour is saved as three 0–255 channels, without alpha.
        Assert.Contains("imageEnvironmentEffectColor 20 120 220", Saved(project, images[0].imageURL));
        Assert.Equal((ImageDrariTec.ImageEnvironment.Snow, new Color32(20, 120, 220, 255)), (images[0].imageEnvironment, (Color32)images[0].imageEnvironmentEffectColor));
        Assert.Equal((ImageDrariTec.ImageEnvironment.Underwater, Color.black), (images[1].imageEnvironment, images[1].imageEnvironmentEffectColor with { a = 1 }));
        // After the reopen the panel shows images[0]'s effect and colour.
        Assert.Equal("Snow", Panel.sfxDropdown.options[Panel.sfxDropdown.value].text);
        Assert.Equal(new Color32(20, 120, 220, 255), (Color32)Panel.environmentEffectColor.color);
    }

    [Fact]
    public void PhobiaLevelsBecomePhobiaLinesOffRemovesThem()
    {
        using var env = new SceneEnv(false);
        List<ImageDrariTec> images = Import(env);
        string project = Path.Combine(env.Dir, "L.ixvatixGallery");
        // Each step adds a level. The same project path is saved again after each one, and the
        // line must appear in that image's file.
        var steps = new (string dropdown, string level, string line)[]
        {
            ("acrophobiaDropdown", "Medium", "phobia acrophobia medium"), ("acrophobiaDropdown", "High", "phobia acrophobia high"),
            ("hematophobiaDropdown", "High", "phobia hematophobia high"), ("claustrophobiaDropdown", "High", "phobia claustrophobia high")
        };
        foreach (var step in steps)
        {
            Player.Execute("set " + step.dropdown + " " + step.level);
            Player.Answers.Enqueue(project);
            Player.Execute("click SaveProjectAs");
            Player.Execute("wait 0.3");
            Assert.Contains(step.line, Saved(project, images[0].imageURL));
        }
        // Setting two dropdowns Off must remove their lines, and only the untouched claustrophobia
        // line may remain.
        Player.Execute("set acrophobiaDropdown Off");
        Player.Execute("set hematophobiaDropdown Off");
        Player.Answers.Enqueue(project);
        Player.Execute("click SaveProjectAs");
        Player.Execute("wait 0.3");
        // Assert.Equal on sequences also checks that exactly one phobia line is left.
        Assert.Equal(new[] { "phobia claustrophobia high" }, Saved(project, images[0].imageURL).Where(l => l.StartsWith("phobia")));
    }

    [Fact]
    public void PhobiaDropdownsAndADrawnRectangleAreSavedAndComeBackOnReopen()
    {
        using var env = new SceneEnv(false);
        List<ImageDrariTec> images = Import(env);
        Player.Execute("set arachnophobiaDropdown High");
        Player.Execute("set acrophobiaDropdown Medium");
        // With the full image sized 400x200, a drag from local (-100,-50) to (100,50) covers the
        // middle half. x = (-100+200)/400 = 0.25, y = (-50+100)/200 = 0.25, width 200/400 = 0.5,
        // height 100/200 = 0.5, as expected on the next assert.
        RectTransform full = (RectTransform)MainScene.Get<LocalGallery>().rawImageFull.transform;
        full.sizeDelta = new Vector2(400, 200);
        Player.Execute("click Cynophobia");
        Player.Frame();
        Input.mousePosition = full.TransformPoint(new Vector3(-100, -50, 0));
        // Press, then move on a later frame. The two frames let the drag complete into a stored
        // rectangle.
        Input.PressKeys(KeyCode.Mouse0);
        Player.Frame();
        Input.mousePosition = full.TransformPoint(new Vector3(100, 50, 0));
        Player.Frames(2);
        GraphicsOption rect = images[0].phobiaElements.Single(e => e.Name == "cynophobia");
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), rect.ScreenRect);

        string project = Path.Combine(env.Dir, "F.ixvatixGallery");
        images = SaveAndReopen(project);
        // Order counts: the dropdown lines in the order they were set, then the rectangle as x, y,
        // width and height.
        Assert.Equal(new[] { "phobia arachnophobia high", "phobia acrophobia medium", "phobia cynophobia 0.25 0.25 0.5 0.5" }, Saved(project, images[0].imageURL).Where(l => l.StartsWith("phobia")));
        Assert.Equal(("High", "Medium"), (Panel.arachnophobiaDropdown.options[Panel.arachnophobiaDropdown.value].text, Panel.acrophobiaDropdown.options[Panel.acrophobiaDropdown.value].text));
        GameObject shown = PhobiaRect.currentActiveRects.Single();
        // The reopened rectangle is shown at half of 400x200, matching its stored 0.5 size.
        Assert.Equal(new Vector2(200, 100), ((RectTransform)shown.transform).sizeDelta);

        // The rectangle's close button must remove both the stored element and the shown
        // rectangle.
        Player.Execute("click Cynophobia X");
        Assert.DoesNotContain(images[0].phobiaElements, e => e.Name == "cynophobia");
        Assert.Empty(PhobiaRect.currentActiveRects);
    }

    [Fact]
    public void BackgroundAudioAndVoiceOverLoadPlaySeekClearApplyToAllAndSurviveSaveAndReopen()
    {
        using var env = new SceneEnv(false);
        List<ImageDrariTec> images = Import(env);
        // A 75 second and a 3 second WAV, written as 16-bit mono at 8 kHz.
        string music = Wav(Path.Combine(env.Dir, "music.wav"), 75), voice = Wav(Path.Combine(env.Dir, "voice.wav"), 3);
        AudioSource background = MainScene.Get<GlobalAudioSource>().backgroundAudio;

        Player.Execute("set builtInSounds Silence");
        Player.Frames(2);
        // The built-in Silence sound is stored by its Resources path, and its length shows as
        // mm:ss.
        Assert.Equal(("Assets/Resources/backgroundAudio/Silence.mp3", "00:01"), (images[0].audioBackgroundFile, Panel.backgroundTotalLengthText.text));
        Player.Answers.Enqueue(music);
        Player.Execute("click OpenBackgroundAudioFile");
        Player.Frames(3);
        // 75 seconds show as 01:15.
        Assert.Equal((music, "01:15"), (Panel.backgroundAudioPath.text, Panel.backgroundTotalLengthText.text));
        Player.Answers.Enqueue(voice);
        Player.Execute("click OpenVoiceOverAudioFile");
        Player.Frames(3);
        Assert.Equal((voice, "00:03"), (images[0].audioVoiceOverFile, Panel.voiceoverTotalLengthText.text));

        Player.Execute("click BackgroundAudioPlay");
        // After 1.2 seconds the elapsed text reads 00:01, so partial seconds are dropped.
        Player.Execute("wait 1.2");
        Assert.True(background.isPlaying);
        Assert.Equal("00:01", MainScene.Get<AudioPlaybackManager>().backgroundElapsedText.text);
        // The slider value is in seconds. The range allows for playback moving on during the
        // frame.
        Player.Execute("set backgroundTimelineSlider 62");
        Player.Frame();
        Assert.InRange(background.time, 62f, 62.5f);
        Player.Execute("set backgroundVolumeSlider 0.4");
        // 0.4 goes to the source, the image and the label as 40%.
        Assert.Equal((0.4f, 0.4f, "40%"), (background.volume, images[0].scaleAudioBackgroundVolume, MainScene.Get<AudioPlaybackManager>().backgroundVolumePercentage.text));
        // Background looping starts on. Switching it off must clear both the image flag and the
        // source.
        Assert.True(background.loop);
        Player.Execute("set backgroundLoopButton off");
        Assert.False(images[0].loopAudioBackground || background.loop);
        Player.Execute("click BackgroundAudioStop");
        Assert.False(background.isPlaying);
        Player.Execute("set voiceoverLoopButton on");
        Player.Execute("click VoiceoverAudioPlay");
        // Four seconds outlast the 3 second voice-over, so it is still playing only because
        // looping is on.
        Player.Execute("wait 4");
        Assert.True(MainScene.Get<GlobalAudioSource>().voiceoverAudio.isPlaying);
        Player.Execute("click VoiceoverAudioStop");

        Player.Execute("click SetBackgroundAudioToAll");
        Player.Frames(3);
        // Apply-to-all copies the file and volume and loads the clip, whose length must be 75
        // seconds.
        Assert.Equal((music, 0.4f, 75f), (images[1].audioBackgroundFile, images[1].scaleAudioBackgroundVolume, images[1].audioBackgroundClip.length));
        Player.Execute("click ClearVoiceoverdAudio");
        Assert.Equal(("", ""), (images[0].audioVoiceOverFile, Panel.voiceoverAudioPath.text));

        string project = Path.Combine(env.Dir, "A.ixvatixGallery");
        images = SaveAndReopen(project);
        Assert.Contains("audioBackgroundFile " + music, Saved(project, images[0].imageURL));
        // The cleared voice-over and the loop setting come back unchanged after the reopen.
        Assert.Equal((music, 0.4f, false, ""), (images[0].audioBackgroundFile, images[0].scaleAudioBackgroundVolume, images[0].loopAudioBackground, images[0].audioVoiceOverFile));
        Assert.Equal(music, images[1].audioBackgroundFile);
        Assert.Equal((music, 0.4f, false), (Panel.backgroundAudioPath.text, Panel.backgroundVolumeSlider.value, Panel.backgroundLoopButton.isOn));
        Player.Execute("click ClearBackgroundAudio");
        // Clearing the background audio also returns the built-in sound dropdown to its first
        // entry.
        Assert.Equal(("", 0), (images[0].audioBackgroundFile, Panel.builtInSounds.value));
    }

    [Fact]
    public void CaptureDateFromExifCalendarApplyClearAndDefaultAreSavedAndReopened()
    {
        using var env = new SceneEnv(false);
        List<ImageDrariTec> images = Import(env);
        Assert.Equal((2024, 5, 6, 7, 8, 9), (images[0].captureTimeYear, images[0].captureTimeMonth, images[0].captureTimeDay, images[0].captureTimeHour, images[0].captureTimeMinute, images[0].captureTimeSecond));
        // A year of -1 marks an image with no capture time, as for b.jpg without EXIF.
        Assert.Equal(-1, images[1].captureTimeYear);
        Calendar calendar = MainScene.Get<Calendar>();
        Player.Execute("click SetDefaultTimeAndDate");
        // SetDefaultTimeAndDate loads the current image's EXIF capture time into the calendar.
        Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), calendar.CurrentDate);

        string days = MainScene.Get<Paroxe.SuperCalendar.Internal.CalendarDayPicker>().name;
        // The test expects this day cell to change only the day and keep the time of day.
        Player.Execute("click " + days + "/Cell 22");
        Assert.Equal(new DateTime(2024, 5, 20, 7, 8, 9), calendar.CurrentDate);
        // Apply writes the calendar time into the selected image's capture fields.
        Player.Execute("click ApplyTimeAndDateToImage");
        Select(images[1]);
        Player.Execute("click ClearTimeAndDateOfImage");
        Assert.Equal(-1, images[1].captureTimeYear);
        // The calendar date is set directly, then applied to images[1] after it was cleared.
        calendar.CurrentDate = new DateTime(1999, 12, 31, 23, 59, 58);
        Player.Execute("click ApplyTimeAndDateToImage");

        string project = Path.Combine(env.Dir, "C.ixvatixGallery");
        images = SaveAndReopen(project);
        Assert.Equal((2024, 5, 20, 7, 8, 9), (images[0].captureTimeYear, images[0].captureTimeMonth, images[0].captureTimeDay, images[0].captureTimeHour, images[0].captureTimeMinute, images[0].captureTimeSecond));
        Assert.Equal((1999, 12, 31, 23, 59, 58), (images[1].captureTimeYear, images[1].captureTimeMonth, images[1].captureTimeDay, images[1].captureTimeHour, images[1].captureTimeMinute, images[1].captureTimeSecond));
        Select(images[0]);
        // The console addresses thumbnails by name, so images[1] is renamed before the ctrl+click
        // adds it to the selection.
        images[1].name = "thumb 1";
        Player.Execute("click ctrl+thumb 1");
        // With both images selected, only images[0] has EXIF data to reset to, so images[1] keeps
        // its applied year.
        Player.Execute("click SetDefaultTimeAndDate");
        Assert.Equal((2024, 5, 6), (images[0].captureTimeYear, images[0].captureTimeMonth, images[0].captureTimeDay));
        Assert.Equal(1999, images[1].captureTimeYear);
    }

    // The panel as a user meets it: the image's name field is not the user's stored name, the panel's apply-to-all button applies, and a click
    // in the colour picker's area and bar picks the effect colour.
    [Fact]
    public void PanelNameFieldApplyButtonAndPickAreaActOnTheImages()
    {
        // The default constructor also points IXVATIX_ROOT into the temp folder.
        using var env = new SceneEnv();
        List<ImageDrariTec> images = Import(env);
        Player.Execute("set nameInputField Alps");
        Player.Execute("set copyrightInputField ACME Corp");
        Player.Execute("click applyCopyrightToAllButton");
        Player.Frames(2);
        // "empty" is GetString's fallback, so the name typed in the panel must not be stored under
        // the "name" preference.
        Assert.Equal(("Alps", "ACME Corp", "empty"), (images[0].imageName, images[1].copyright, PlayerPrefs.GetString("name", "empty")));
        // a second click within the button's pause is refused, one after it is taken
        Player.Execute("set copyrightInputField Other");
        Player.Execute("click applyCopyrightToAllButton");
        Player.Frames(2);
        Assert.Equal("ACME Corp", images[1].copyright);
        // Three seconds pass the button's pause, so the next click is applied.
        Player.Execute("wait 3");
        Player.Execute("click applyCopyrightToAllButton");
        Player.Frames(2);
        Assert.Equal("Other", images[1].copyright);
        Player.Execute("set sfxDropdown Snow");
        Player.Execute("click colorPicker");
        // The expected colour is what plain clicks on the pick area and bar give, read after
        // EndPick.
        Player.Execute("click PickArea");
        Player.Execute("click PickBar");
        Player.Execute("click EndPick");
        Assert.Equal(new Color32(64, 128, 128, 255), (Color32)images[0].imageEnvironmentEffectColor);
    }
}
