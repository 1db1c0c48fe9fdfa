/*
 * Tests small UI helpers, each on hand-built objects: the file-name validator, the numeric field
 * corrector, Tab navigation between input fields, and the file download handler. The first three
 * reset the player and build only the GameObjects they need. The download test serves a response
 * from a local HttpListener and checks the progress and resume behaviour of DownloadHandlerFile.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Xunit;

public class UiHelperRulesTests
{
    [Fact]
    public void FileNameValidatorDropsCharactersThatWindowsForbids()
    {
        Player.Reset();
        GameObject go = new GameObject("fileName");
        go.AddComponent<TMP_InputField>();
        go.AddComponent<SetupInputFieldValidator>().inputField = go.GetComponent<TMP_InputField>();
        Player.Frame();
        // Each of < > : " / \ | ? * and the tab is dropped while the space and the dot stay,
        // giving abcdefghijk l.txt.
        Player.Execute("set fileName a<b>c:d\"e/f\\g|h?i*j\tk l.txt");
        Assert.Equal("abcdefghijk l.txt", go.GetComponent<TMP_InputField>().text);
    }

    [Fact]
    public void FieldCorrectorClampsToTheRangeButKeepsTheSpecialValue()
    {
        Player.Reset();
        GameObject go = new GameObject("angle");
        TMP_InputField field = go.AddComponent<TMP_InputField>();
        InputFieldCorrector corrector = go.AddComponent<InputFieldCorrector>();
        corrector.minumumValue = 0;
        corrector.maximumValue = 180;
        corrector.specialValue = -1;
        Player.Frame();
        // A value above the maximum clamps to 180 and one below the minimum to 0; the special
        // value -1 stays, and text that is no number becomes 0.
        foreach (var (typed, expected) in new[] { ("200", "180"), ("-5", "0"), ("-1", "-1"), ("90", "90"), ("abc", "0") })
        {
            field.text = typed;
            corrector.CorrectField();
            Assert.Equal(expected, field.text);
        }
    }

    [Fact]
    public void TabWalksTheFieldsInOrderSkippingUnusableOnesAndShiftTabWalksBack()
    {
        Player.Reset();
        TMP_InputField[] fields = new TMP_InputField[4];
        for (int i = 0; i < fields.Length; i++)
        {
            GameObject row = new GameObject("row" + i);
            // Each field is named by one letter from a to d and sits in its own row object, so a
            // row can be hidden without changing the field's own active flag.
            fields[i] = new GameObject("abcd".Substring(i, 1)).AddComponent<TMP_InputField>();
            fields[i].transform.SetParent(row.transform);
        }
        // b is not interactable and c's row is inactive, so Tab goes a, d, then wraps to a;
        // Shift+Tab then wraps back to d and returns to a.
        fields[1].interactable = false;
        fields[2].transform.parent.gameObject.SetActive(false);
        GameObject pm = new GameObject("projectManager");
        pm.SetActive(false);
        InputFieldNavigation nav = new GameObject("nav").AddComponent<InputFieldNavigation>();
        nav.inputFields = fields;
        nav.dropdowns = new TMP_Dropdown[0];
        nav.projectManager = pm.AddComponent<ProjectManager>();
        nav.projectManager.timelineContent = new GameObject("timeline");
        string walked = "";
        foreach (string key in new[] { "Tab", "Tab", "Tab", "Shift+Tab", "Shift+Tab" })
        {
            Player.Execute("key " + key);
            walked += EventSystem.current.currentSelectedGameObject.name;
        }
        Assert.Equal("adada", walked);
        Assert.True(fields[0].isFocused);
        Assert.False(fields[3].isFocused);
    }

    [Fact]
    public void DownloadHandlerReportsTheFractionAndResumesByAppending()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ixv-dl-" + Guid.NewGuid())).FullName;
        int port = FreePort();
        using HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        using SemaphoreSlim secondHalf = new SemaphoreSlim(0);
        listener.BeginGetContext(ar =>
        {
            HttpListenerResponse response = listener.EndGetContext(ar).Response;
            // The response declares 8 bytes but sends only the first 4 until the semaphore is
            // released, so progress can be checked at exactly half.
            response.ContentLength64 = 8;
            response.OutputStream.Write(Encoding.ASCII.GetBytes("ABCD"));
            response.OutputStream.Flush();
            secondHalf.Wait();
            response.OutputStream.Write(Encoding.ASCII.GetBytes("EFGH"));
            response.Close();
        }, null);

        string target = Path.Combine(dir, "data.zip");
        DownloadHandlerFile handler = new DownloadHandlerFile(target, false);
        using (UnityWebRequest www = UnityWebRequest.Get("http://127.0.0.1:" + port + "/data.zip"))
        {
            www.downloadHandler = handler;
            Assert.Equal(0f, handler.ComputeDownloadFraction03());
            var op = www.SendWebRequest();
            Assert.True(SpinWait.SpinUntil(() => handler.BytesDownloaded == 4, 10000));
            // 4 of the 8 declared bytes give 0.5.
            Assert.Equal(0.5f, handler.ComputeDownloadFraction03());
            secondHalf.Release();
            Assert.True(SpinWait.SpinUntil(() => op.isDone, 10000));
            Assert.Equal(1f, handler.ComputeDownloadFraction03());
        }
        Assert.Equal("ABCDEFGH", File.ReadAllText(target));

        string rest = Path.Combine(dir, "rest.bin");
        File.WriteAllText(rest, "IJ");
        // Opened with append true, the handler counts the 8 bytes already in data.zip and adds IJ
        // after them, making 10.
        DownloadHandlerFile resumed = new DownloadHandlerFile(target, true);
        Assert.Equal(8, resumed.BytesDownloaded);
        using (UnityWebRequest www = UnityWebRequest.Get("file://" + rest))
        {
            www.downloadHandler = resumed;
            www.SendWebRequest();
        }
        Assert.Equal(10, resumed.BytesDownloaded);
        Assert.Equal("ABCDEFGHIJ", File.ReadAllText(target));
        Directory.Delete(dir, true);
    }

    private static int FreePort()
    {
        // Port 0 lets the system choose a free port, which is read and released so the
        // HttpListener can bind it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
