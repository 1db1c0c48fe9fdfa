/*
 * On start, downloads a web page and takes the latest version from the text between two fixed
 * phrases. It compares that version numerically with Application.version. If the download is
 * newer, the popup shows both versions for ten seconds, then it is hidden and the component is
 * disabled. Otherwise the popup is hidden and the component is disabled at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;

public class VersionChecker : MonoBehaviour
{
    public TextMeshProUGUI versionText;
	public GameObject newVersionPopUp;

    private string urlToCheck = "https://updates.example/ixvatixGenerator.html";

    void Start()
    {
        StartCoroutine(DownloadVersion());
    }

    IEnumerator DownloadVersion()
    {
        UnityWebRequest request = UnityWebRequest.Get(urlToCheck);
        yield return request.SendWebRequest();

        if (request.result == UnityWebRequest.Result.Success)
        {
            string content = request.downloadHandler.text;
            string latestVersion = ExtractVersionFromContent(content);
            CheckVersion(latestVersion);
        }
        else
        {
            Debug.Log(request.error);
        }
    }

    private string ExtractVersionFromContent(string content)
    {
        string startTag = "Download ixvatixGenerator ";
        string endTag = " for Microsoft Windows";

        // startIndex points just past the start phrase, so the substring holds only the text
        // between the two phrases, trimmed of surrounding spaces.
        int startIndex = content.IndexOf(startTag) + startTag.Length;
        int endIndex = content.IndexOf(endTag);

        return content.Substring(startIndex, endIndex - startIndex).Trim();
    }

    private void CheckVersion(string latestVersion)
    {
        if (IsNewVersionAvailable(latestVersion, Application.version))
        {
            newVersionPopUp.SetActive(true);
            versionText.text = "There is a new version " + latestVersion + " of ixvatixGenerator available. Your version is: " + Application.version + ". Download it at " + urlToCheck;
            StartCoroutine(ShowVersionMessageForSeconds());
        }
        else
        {
            newVersionPopUp.SetActive(false);
            this.enabled = false;
        }
    }

    private bool IsNewVersionAvailable(string latestVersion, string currentVersion)
    {
        // Parts are compared as integers from left to right, and the first part that differs
        // decides. Missing parts count as 0, so "1.2" equals "1.2.0", and "1.10" is newer than
        // "1.9".
        string[] latestVersionParts = latestVersion.Split('.');
        string[] currentVersionParts = currentVersion.Split('.');

        for (int i = 0; i < System.Math.Max(latestVersionParts.Length, currentVersionParts.Length); i++)
        {
            int latestPart = i < latestVersionParts.Length ? System.Convert.ToInt32(latestVersionParts[i]) : 0;
            int currentPart = i < currentVersionParts.Length ? System.Convert.ToInt32(currentVersionParts[i]) : 0;

            if (latestPart > currentPart)
                return true;
            if (latestPart < currentPart)
                return false;
        }
        return false;
    }

    IEnumerator ShowVersionMessageForSeconds()
    {
        // WaitForSeconds counts scaled game time, so the popup stays up for ten seconds at normal
        // time scale.
        yield return new WaitForSeconds(10f);
        newVersionPopUp.SetActive(false);
        this.enabled = false;
    }
}
