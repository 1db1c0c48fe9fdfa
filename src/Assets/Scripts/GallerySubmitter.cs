/*
 * Validates a gallery submission form and sends its contents as a text body through the
 * screenshotter's upload coroutine. SendEmail is the entry point: it checks connectivity, hides
 * earlier status messages, and on the first failed check shows one warning object and stops. When
 * every check passes, it saves the sender details to PlayerPrefs and starts the upload and
 * notification coroutines. getEmailBody builds the text from the input fields and passes the
 * gallery link through GetDownloadLink. The same GameObject must also carry a SupportEmailChecker.
 */
using System;
using System.Net.Mail;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class GallerySubmitter : MonoBehaviour
{
    public GameObject sendGalleryDialogue;

    public TMP_InputField senderName;
    public TMP_InputField senderEmail;
    public TMP_InputField galleryAuthor;
    public TMP_InputField galleryTitle;
    public TMP_InputField galleryDescription;
    public TMP_InputField galleryURL;
    public TMP_InputField desiredCaldevelURL;
    public TMP_InputField galleryCopyright;

    public GameObject incompleteSubmissionMessage;
    public GameObject dropboxFolderWarning;
    public GameObject successMessage;
    public GameObject errorMessage;
    public GameObject acceptTermsMessage;
    public UnityEngine.UI.Toggle acceptTermsAndConditions;

    public Screenshotter screenshotter;

    private string GetDownloadLink(string url)
    {
        // Only a trailing "&dl=0" is rewritten; a link ending in "?dl=0" is returned unchanged.
        if (url.EndsWith("&dl=0", StringComparison.OrdinalIgnoreCase))
        {
            // Removing the last four characters keeps the "&", so "...?rlkey=x&dl=0" becomes
            // "...?rlkey=x&dl=1".
            return url.Substring(0, url.Length - 4) + "dl=1";
        }
        return url;
    }

    public String getEmailBody()
    {
        String emailContents = "";
        if (senderName.text != String.Empty)
        {
            emailContents += senderName.text + " would like to submit their gallery for publishing!\n";
        }
        else
        {
            emailContents += "A user of ixvatixGenerator would like to submit their gallery for publishing!\n";
        }

        // After the first line, each line ends with a newline followed by a space.
        emailContents += "E-Mail: " + senderEmail.text + "\n ";

        emailContents += "Gallery Author: " + galleryAuthor.text + "\n ";
        emailContents += "Gallery Title: " + galleryTitle.text + "\n ";
        if (galleryDescription.text != String.Empty)
        {
            emailContents += "<b>Gallery Description: " + galleryDescription.text + "\n ";
        }
        emailContents += "Gallery URL: " + GetDownloadLink(galleryURL.text) + "\n ";
        if (desiredCaldevelURL.text != String.Empty)
        {
            // Only this field is lowercased before it is added.
            emailContents += "Preferred caldeVel URL: " + desiredCaldevelURL.text.ToLower() + "\n ";
        }
        if (galleryCopyright.text != String.Empty)
        {
            emailContents += "Music copyright: " + galleryCopyright.text + "\n ";
        }

        emailContents += "Date and time: " + DateTime.Now.ToString("yyyy-MM-dd---HH-mm-ss") + "\n ";
        emailContents += "Product: " + Application.productName + " Version: " + Application.version + " " + Startup.BUNDLE_VERSION_CODE + " 2025-06-30";
        return emailContents;
    }

    public void SendEmail()
    {
        Crosstales.OnlineCheck.OnlineCheck.Instance.Refresh(false); // ...and update the status.

        // When offline, the method returns without showing any message.
        if (!Crosstales.OnlineCheck.OnlineCheck.Instance.isInternetAvailable)
        {
            return;
        }

        // Clearing every message first means at most one warning is visible after a failed
        // attempt.
        SetSubmissionMessagesInactive();

        // An address that is filled in but fails IsValidEmail shows the same incomplete-submission
        // message as an empty field.
        if (senderName.text == string.Empty || senderEmail.text == string.Empty || !IsValidEmail(senderEmail.text) || galleryAuthor.text == string.Empty || galleryURL.text == string.Empty || senderName.text == string.Empty || galleryTitle.text == string.Empty)
        {
            incompleteSubmissionMessage.SetActive(true);
            return;
        }
        else if (galleryURL.text.Contains("/fo/", StringComparison.OrdinalIgnoreCase) && galleryURL.text.Contains("dropbox", StringComparison.OrdinalIgnoreCase))
        {
            dropboxFolderWarning.SetActive(true);
            return;
        }
        else if (!acceptTermsAndConditions.isOn)
        {
            acceptTermsMessage.SetActive(true);
            return;
        }

        // These values are saved only after all three checks pass.
        PlayerPrefs.SetString("email", senderEmail.text);
        PlayerPrefs.SetString("author", galleryAuthor.text);
        PlayerPrefs.SetString("name", senderName.text);

        string emailTitle = "Unnamed gallery submission";
        if (galleryTitle.text != String.Empty)
        {
            emailTitle = "Gallery submission \"" + galleryTitle.text + "\"";
        }
        StartCoroutine(screenshotter.UploadLogCoroutine(getEmailBody(), emailTitle));

        // Starts alongside the upload rather than after it, so it does not depend on whether the
        // upload succeeds.
        StartCoroutine(gameObject.GetComponent<SupportEmailChecker>().showMessageSentNotification(60));
    }

    public void SetSubmissionMessagesInactive()
    {
        incompleteSubmissionMessage.SetActive(false);
        dropboxFolderWarning.SetActive(false);
        successMessage.SetActive(false);
        errorMessage.SetActive(false);
        acceptTermsMessage.SetActive(false);
    }

    public bool IsValidEmail(string strIn)
    {
        String pattern = @"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$";

        return Regex.IsMatch(strIn, pattern);
    }
}
