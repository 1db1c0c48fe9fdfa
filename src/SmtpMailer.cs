/*
 * Sends one email asynchronously over SSL with the shared static Settings as server, port, sender
 * and credentials, optionally attaching a file from disk. The caller's callback gets the outcome
 * from SendCompleted or, if setup or the send call throws, from the catch block; the message and
 * client are disposed on both paths.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.IO;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;

public class SmtpMailer
{
    public static SmtpConfig Settings = new SmtpConfig
    {
        Host = "",
        Port = 0,
        UserName = "",
        Password = ""
    };
    public static void RemindMailSecured(string to, string subject, string body, string attachmentPath, Action<object, AsyncCompletedEventArgs> onCompleted)
    {
        SmtpClient smtpClient = null;
        MailMessage mailMessage = null;
        try
        {
            smtpClient = new SmtpClient(Settings.Host, Settings.Port)
            {
                EnableSsl = true,
                Credentials = new NetworkCredential(Settings.UserName, Settings.Password)
            };
            // Replaces the process-wide callback on every call, accepting a server certificate
            // only when there are no policy errors.
            ServicePointManager.ServerCertificateValidationCallback = (object s, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) =>
            {
                return sslPolicyErrors == SslPolicyErrors.None;
            };
            mailMessage = new MailMessage(Settings.UserName, to);
            mailMessage.Subject = subject;
            mailMessage.Body = body;
            // A null or empty path sends without an attachment; a missing file is only logged and
            // the mail still goes out.
            if (attachmentPath != null && !attachmentPath.Equals(""))
            {
                if (File.Exists(attachmentPath))
                {
                    mailMessage.Attachments.Add(new Attachment(attachmentPath));
                    UnityEngine.Debug.Log("Log: attached file: " + attachmentPath);
                }
                else
                {
                    UnityEngine.Debug.Log("Log: tried to attach file but did not exist: " + attachmentPath);
                }
            }
            // Handlers run in subscription order, so the caller's callback sees the result before
            // the disposal handler runs.
            smtpClient.SendCompleted += new SendCompletedEventHandler(onCompleted.Invoke);
            smtpClient.SendCompleted += (sender, args) => { mailMessage.Dispose(); smtpClient.Dispose(); };
            smtpClient.SendAsync(mailMessage, "");
            UnityEngine.Debug.Log("Log: Sending");
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogWarning("Log sending: " + e);
            if (mailMessage != null) mailMessage.Dispose();
            if (smtpClient != null) smtpClient.Dispose();
            // Synchronous failures are reported as cancelled with the exception as Error.
            onCompleted.Invoke("", new AsyncCompletedEventArgs(e, true, ""));
        }
    }

    public struct SmtpConfig
    {
        public string Host;
        public int Port;
        public string UserName;
        public string Password;
    }
}
