// Project class (ixvatixGenerator, missing from the first commit): mails a submission or log through SmtpMailer and shows the result.
using System;
using System.Collections;
using System.ComponentModel;
using UnityEngine;

/// <summary>
/// Sends a submission or a log by e-mail through SmtpMailer and shows the result on the send dialog.
/// The mail server is read from IXVATIX_SMTP ("host:port:user:password").
/// </summary>
public class Screenshotter : MonoBehaviour
{
    public GallerySubmitter gallerySubmitter;

    void Awake()
    {
        string[] smtp = (Environment.GetEnvironmentVariable("IXVATIX_SMTP") ?? "").Split(':');
        if (smtp.Length == 4)
        {
            SmtpMailer.Settings = new SmtpMailer.SmtpConfig { Host = smtp[0], Port = int.Parse(smtp[1]), UserName = smtp[2], Password = smtp[3] };
        }
    }

    public IEnumerator UploadLogCoroutine(string body, string title)
    {
        AsyncCompletedEventArgs result = null;
        SmtpMailer.RemindMailSecured(SmtpMailer.Settings.UserName, title, body, null, (sender, args) => result = args);
        yield return new WaitUntil(() => result != null);
        if (result.Error != null)
        {
            Debug.LogWarning("Mail not sent: " + result.Error.Message);
        }
        gallerySubmitter.successMessage.SetActive(result.Error == null);
        gallerySubmitter.errorMessage.SetActive(result.Error != null);
    }
}
