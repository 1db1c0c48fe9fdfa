/*
 * Finds and checks the path to an adb executable and polls adb to tell whether a headset is
 * connected, then updates indicator objects, a status label and the VR export button. While the
 * dialogue is open, Update checks the path input field on every frame and records the result in
 * shared static state through AdbPathDetermined. SetExportWindowOpen starts or stops a coroutine
 * that runs "devices -l" once per interval and combines its answer with that state. The export
 * button is enabled only when both the path check and the device check pass.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using Crosstales.Common.Util;

public class ADBManager : MonoBehaviour
{
    public GameObject adbDialogue;
    public GameObject adbFound;
    public GameObject adbNotFound;
    public GameObject connectedPointGreen;
    public GameObject connectedPointRed;

    public Button vrExportButton;
    public TMP_InputField pathInputField;

    /// <summary>
    /// Static, so the checked path and flags are shared by every instance and outlive this
    /// component.
    /// </summary>
    public static string pathToAdb = "";
    private static bool foundAdbPath = false;
    private static bool connectedDevice = false;
    /// <summary>
    /// Starts false, so Update checks the field once on the first frame even when the dialogue is
    /// closed.
    /// </summary>
    private static bool labelFirstAndSecond = false;
    /// <summary>
    /// Together with exitCoroutine, this ensures only one polling coroutine exists; see
    /// SetExportWindowOpen.
    /// </summary>
    private static bool coroutineRunning = false;
    private static bool exitCoroutine = false;

    private const string defaultAdbPath =
        "C:\\Program Files (x86)\\Minimal ADB and Fastboot\\adb.exe";

    private bool useTextAsPath;
    public TextMeshProUGUI connectedDeviceText;
    private bool debug;
    void Start()
    {
    }

    public void CloseADBDialogue()
    {
        adbDialogue.SetActive(false);
        useTextAsPath = false;
    }

    public void OpenADBDialogue()
    {
        adbDialogue.SetActive(true);
        // Turns on the per-frame path check in Update until the dialogue is closed.
        useTextAsPath = true;
    }

    public void OpenAdbSearchField()
    {
        // The chosen file is only written into the field; Update validates it on the next frame
        // while the dialogue is open.
        pathInputField.text = Crosstales.Common.Util.Singleton<Crosstales.FB.FileBrowser>.Instance.OpenSingleFile(
                "Search adb.exe file",
                defaultAdbPath,
                "adb.exe",
                "exe"
            );
    }

    private void Update()
    {
        if (useTextAsPath || !labelFirstAndSecond)
        {
            labelFirstAndSecond = true;
            // Trimming first means a path pasted with spaces around it, such as " C:\tools\adb.exe
            // ", still passes File.Exists.
            pathInputField.text = pathInputField.text.Trim();

            try
            {
                if (System.IO.File.Exists(pathInputField.text))
                {
                    string fileName = "";
                    try
                    {
                        fileName = System.IO.Path.GetFileName(pathInputField.text);
                    }
                    catch (System.Exception e)
                    {
                        if(debug) Debug.Log("Error Thrown in ADBManager/ pathInputField.text: "+e.Message);
                        return;
                    }
                    // The match ignores case, so "ADB.EXE" is accepted; any other existing file
                    // counts as not found.
                    if (fileName.Equals("adb.exe", System.StringComparison.OrdinalIgnoreCase))
                    {
                        AdbPathDetermined(true, pathInputField);
                        return;
                    }
                }
                else
                {
                    if (debug) Debug.Log("File pathInputField.text doesn't Exists: " + pathInputField.text);
                }
            }
            catch (System.UnauthorizedAccessException)
            {
                // Handle permission issues
                if (debug) Debug.LogError("Access denied. The application does not have permission to access this file.");
            }
            catch (System.Exception ex)
            {
                // Handle other exceptions
                if (debug) Debug.LogError("An error occurred: " + ex.Message);
            }

            // Reached when the file is missing, has another name, or a check threw, so all of
            // these mark the path as not found.
            AdbPathDetermined(false, pathInputField);
        }
    }

    private void AdbPathDetermined(bool didFindAdbPath, TMP_InputField pathInputField)
    {
        adbFound.SetActive(didFindAdbPath);
        adbNotFound.SetActive(!didFindAdbPath);
        foundAdbPath = didFindAdbPath;
        if (didFindAdbPath)
        {
            pathToAdb = pathInputField.text;
            // Only a successful path is saved; a failed check clears pathToAdb but leaves the
            // saved preference as it was.
            PlayerPrefs.SetString("adbPath", pathToAdb);
        }
        else
        {
            pathToAdb = "";
        }
    }

    public void SetExportWindowOpen(bool exportWindowOpen)
    {
        if (exportWindowOpen)
        {
            exitCoroutine = false;
            // Opening again while a coroutine still runs only clears its exit flag, so that loop
            // keeps going and no second loop starts.
            if (!coroutineRunning)
            {
                StartCoroutine(ExecuteAfterTime360(1));
                coroutineRunning = true;
            }
        }
        else
        {
            // Closing only sets a stop request when a loop is running; the loop acts on it after
            // its current poll.
            exitCoroutine = coroutineRunning;
        }
    }

    /// <summary>
    /// Each pass polls adb first and checks for a stop request afterwards, so one last poll runs
    /// after the window closes. With seconds = 1, polls are about one second apart.
    /// </summary>
    IEnumerator ExecuteAfterTime360(float seconds)
    {
        while (true)
        {
            // Writes the result into the static connectedDevice field, because the argument names
            // that field.
            AdbCommandLine(out connectedDevice);
            // Of the four device-and-path cases, only connected with a found path turns the
            // indicator green and enables export.
            if (connectedDevice)
            {
                if (foundAdbPath)
                {
                    connectedPointRed.SetActive(false);
                    connectedPointGreen.SetActive(true);
                    vrExportButton.interactable = true;
                    connectedDeviceText.text = "Meta Quest connected";
                }
                else
                {
                    connectedPointRed.SetActive(true);
                    connectedPointGreen.SetActive(false);
                    vrExportButton.interactable = false;
                    connectedDeviceText.text = "Meta Quest connected, but no adb.exe found (check in \"Tools -> ADB\")";
                }
            }
            else
            {
                if (foundAdbPath)
                {
                    connectedPointRed.SetActive(true);
                    connectedPointGreen.SetActive(false);
                    vrExportButton.interactable = false;
                    connectedDeviceText.text = "Meta Quest not connected";
                }
                else
                {
                    connectedPointRed.SetActive(true);
                    connectedPointGreen.SetActive(false);
                    vrExportButton.interactable = false;
                    connectedDeviceText.text = "adb.exe required to connect to Meta Quest (check in \"Tools -> ADB\")";
                }
            }

            if (!exitCoroutine)
            {
                yield return new WaitForSeconds(seconds);
            }
            else
            {
                exitCoroutine = false;
                coroutineRunning = false;
                yield break;
            }
        }
    }

    private void AdbCommandLine(out bool connectedDevice)
    {
        // A null result is treated as no device.
        string output = ProjectManager.ExecuteAdbCommand("devices -l");
        if (output == null)
        {
            connectedDevice = false;
            return;
        }
        else
        {
            // Any output line that contains "Quest", in any case, counts as a connected device. No
            // other device type is recognised.
            if (output.Contains("Quest", System.StringComparison.OrdinalIgnoreCase))
            {
                if (debug)
                {
                    Debug.Log("Device is connected.");
                }
                connectedDevice = true;
                return;

            }
            else
            {
                if (debug)
                {
                    Debug.Log("No device connected.");
                }
                connectedDevice = false;
                return;
            }
        }

    }
}
