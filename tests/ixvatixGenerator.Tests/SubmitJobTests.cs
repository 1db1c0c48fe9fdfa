/*
 * Drives the gallery send dialog against a local SMTP server created for each test, and checks
 * what the dialog shows and what mail the server receives. Each test builds a server with port 0
 * and hands server.Port to Scene, which points the program's mail and online-check settings at it.
 * Fill types the form and a click on SendEmail starts the attempt. The outcome is read from which
 * message objects are active, and QuotedPrintable decodes the received body so its text can be
 * compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using StandIns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneEnv;

// The send dialog mails the submission through the SMTP stand-in (STARTTLS, AUTH LOGIN) or shows why it does not.
public class SubmitJobTests
{
    const string User = "submit@ixvatix.test", Password = "secret";
    /// <summary>
    /// One folder under the temp path is shared by every test; SmtpServer.AuthorityFile turns it
    /// into the certificate file named in SSL_CERT_FILE.
    /// </summary>
    static readonly string authorityFolder = Path.Combine(Path.GetTempPath(), "ixvatix-tests-smtp-authority");

    /// <summary>
    /// setenv from libc writes the variable into the native process environment; the final argument
    /// 1 replaces any value already set.
    /// </summary>
    [DllImport("libc", EntryPoint = "setenv")]
    static extern int SetNativeEnvironment(string name, string value, int overwrite);

    // The test process trusts the stand-in's certificate authority the way a user's machine does with SSL_CERT_FILE, before any TLS use; the mailer still validates in full.
#pragma warning disable CA2255
    [ModuleInitializer]
#pragma warning restore CA2255
    internal static void TrustTheStandInAuthority()
    {
        SetNativeEnvironment("SSL_CERT_FILE", SmtpServer.AuthorityFile(authorityFolder), 1);
    }

    [Fact]
    public void ValidSubmissionIsMailedShowsSuccessCoolsDownTheSendButtonAndKeepsTheSender()
    {
        using var server = new SmtpServer(0, User, Password, authorityFolder);
        using var env = Scene(server.Port, Password);
        // Turning the toggle on and clicking ActivateSendGalleryScreen opens the dialog before the
        // fields are filled.
        Player.Execute("set sendGalleryToggle on");
        Player.Execute("click ActivateSendGalleryScreen");
        Fill("Ann Example", "ann@example.com", "Ann", "Alps", "https://www.dropbox.com/scl/fi/abc/g.zip?rlkey=x&dl=0", true);
        Player.Execute("set galleryDescription Snow and rock");
        Player.Execute("click SendEmail");

        // RunUntil runs the scene until either outcome message is active, and the following lines
        // then check that it was the success one.
        Assert.True(RunUntil(() => Active("successMessage") || Active("errorMessage")));
        Assert.True(Active("successMessage"));
        Assert.False(Active("errorMessage"));
        ReceivedMail mail = Assert.Single(server.Received);
        // The mail goes from the configured account to itself: the login user, the envelope sender
        // and the single recipient all equal User.
        Assert.Equal((User, User, User), (mail.User, mail.From, mail.To.Single()));
        Assert.Contains("Subject: Gallery submission \"Alps\"", mail.Data);
        string body = QuotedPrintable(mail.Data);
        Assert.Contains("Ann Example would like to submit their gallery for publishing!\nE-Mail: ann@example.com\n Gallery Author: Ann\n Gallery Title: Alps\n", body);
        Assert.Contains("Gallery Description: Snow and rock", body);
        // The dl=0 at the end of the typed Dropbox link comes out as dl=1 in the body.
        Assert.Contains("Gallery URL: https://www.dropbox.com/scl/fi/abc/g.zip?rlkey=x&dl=1\n", body);

        Button send = Player.Find("GallerySubmitter/SendEmail").GetComponent<Button>();
        Assert.False(send.interactable);
        Assert.True(Active("successNotif"));
        // A second click while the button is not interactable must not send; after three frames
        // the server still holds one mail.
        Player.Execute("click SendEmail");
        Player.Frames(3);
        Assert.Single(server.Received);
        MainScene.Get<IdleDetection>().enabled = false; // its idle nap of 0.125 s a frame would stretch the minute of frames to minutes
        // Sixty-one seconds passes the minute after which the button is interactable again and the
        // success notice is gone.
        Player.Execute("wait 61");
        Assert.True(send.interactable);
        Assert.False(Active("successNotif"));

        // env.Start() is called again before the form is read, and the three sender fields must
        // still hold what was typed.
        env.Start();
        GallerySubmitter form = MainScene.Get<GallerySubmitter>();
        Assert.Equal(("Ann Example", "ann@example.com", "Ann"), (form.senderName.text, form.senderEmail.text, form.galleryAuthor.text));
    }

    [Fact]
    public void RefusedMailShowsTheErrorMessage()
    {
        using var server = new SmtpServer(0, User, Password, authorityFolder);
        // The scene gets the wrong password, so the login is refused and no mail reaches the
        // server.
        using var env = Scene(server.Port, "wrong");
        Fill("Ann", "ann@example.com", "Ann", "Alps", "https://example.com/g.zip", true);
        Player.Execute("click SendEmail");

        Assert.True(RunUntil(() => Active("successMessage") || Active("errorMessage")));
        Assert.True(Active("errorMessage"));
        Assert.False(Active("successMessage"));
        Assert.Empty(server.Received);
    }

    [Fact]
    public void IncompleteInvalidFolderLinkOrUnacceptedSubmissionsAndOfflineShowTheirMessageAndSendNothing()
    {
        using var server = new SmtpServer(0, User, Password, authorityFolder);
        using var env = Scene(server.Port, Password);
        var sending = new List<string>();
        // Lines starting with "Log: Sending" are recorded so the test can show that no send
        // attempt began in any of the refused cases.
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (text.StartsWith("Log: Sending"))
            {
                sending.Add(text);
            }
        };
        // Each case breaks one rule: an empty author, an email with no top-level domain, a Dropbox
        // folder link (the /fo/ path rather than /fi/), or terms not accepted.
        var cases = new (string email, string author, string url, bool terms, string message)[]
        {
            ("ann@example.com", "", "https://example.com/g.zip", true, "incompleteSubmissionMessage"),
            ("ann@example", "Ann", "https://example.com/g.zip", true, "incompleteSubmissionMessage"),
            ("ann@example.com", "Ann", "https://www.dropbox.com/scl/fo/abc/def?rlkey=x&dl=0", true, "dropboxFolderWarning"),
            ("ann@example.com", "Ann", "https://example.com/g.zip", false, "acceptTermsMessage"),
        };
        foreach (var c in cases)
        {
            Fill("Ann", c.email, c.author, "Alps", c.url, c.terms);
            Player.Execute("click SendEmail");
            Player.Frames(2);
            // Messages.Where(Active) lists every message object that is on, so the equality proves
            // that exactly the expected message shows and no other.
            string[] shown = Messages.Where(Active).ToArray();
            Assert.Equal(new[] { c.message }, shown);
        }

        // The online check is pointed at port 1 on loopback, and with terms accepted the attempt
        // still ends showing acceptTermsMessage.
        Environment.SetEnvironmentVariable("IXVATIX_ONLINECHECK_URL", "tcp://127.0.0.1:1");
        Fill("Ann", "ann@example.com", "Ann", "Alps", "https://example.com/g.zip", true);
        Player.Execute("click SendEmail");
        Player.Frames(2);
        Assert.True(Active("acceptTermsMessage"));

        Assert.Empty(sending);
        Assert.Empty(server.Received);
        // The "none" default shows that no refused attempt stored a sender email in PlayerPrefs.
        Assert.Equal("none", PlayerPrefs.GetString("email", "none"));
        Assert.True(Player.Find("GallerySubmitter/SendEmail").GetComponent<Button>().interactable);
    }

    static readonly string[] Messages = { "incompleteSubmissionMessage", "dropboxFolderWarning", "successMessage", "errorMessage", "acceptTermsMessage" };

    /// <summary>
    /// Clears all five fields directly, then types only the non-empty values through Player
    /// commands, so an empty value leaves its field blank instead of issuing a set command with
    /// nothing after the name.
    /// </summary>
    static void Fill(string name, string email, string author, string title, string url, bool terms)
    {
        GallerySubmitter form = MainScene.Get<GallerySubmitter>();
        form.senderName.text = form.senderEmail.text = form.galleryAuthor.text = form.galleryTitle.text = form.galleryURL.text = "";
        foreach (var (field, value) in new[] { ("senderName", name), ("senderEmail", email), ("galleryAuthor", author), ("galleryTitle", title), ("galleryURL", url) })
        {
            if (value.Length > 0)
            {
                Player.Execute("set " + field + " " + value);
            }
        }
        Player.Execute("set acceptTermsAndConditions " + (terms ? "on" : "off"));
    }

    static bool Active(string name)
    {
        return Player.Find(name).activeSelf;
    }

    static string QuotedPrintable(string data)
    {
        // Skips the headers up to the first blank line, then removes soft line breaks (= at a line
        // end) before decoding.
        string body = data.Substring(data.IndexOf("\r\n\r\n") + 4).Replace("=\r\n", "");
        // Each =XX hex pair becomes one byte and every other character becomes its own byte, so
        // multi-byte UTF-8 sequences are rebuilt by the decode; for example =C3=A9 gives bytes
        // 0xC3 0xA9, which decode to é.
        byte[] bytes = Regex.Replace(body, "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString()).Select(ch => (byte)ch).ToArray();
        return Encoding.UTF8.GetString(bytes);
    }

    // The settings a user's try gives the program (mail server, online check, a fresh root), and the scene built with them.
    static SceneEnv Scene(int port, string password)
    {
        return new SceneEnv().Set(("IXVATIX_SMTP", "127.0.0.1:" + port + ":" + User + ":" + password), ("IXVATIX_ONLINECHECK_URL", "tcp://127.0.0.1:" + port)).Start();
    }
}
