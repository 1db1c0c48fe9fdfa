// Stand-in for the mail server of the gallery submission: SMTP on 127.0.0.1 with STARTTLS under its own certificate authority and AUTH LOGIN, keeping every mail it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace StandIns
{
    public sealed class ReceivedMail
    {
        public string User;
        public string From;
        public List<string> To = new List<string>();
        public string Data;
    }

    public sealed class SmtpServer : IDisposable
    {
        readonly TcpListener listener;
        readonly string user, password, folder;
        readonly X509Certificate2 authority, serverCertificate;
        readonly List<ReceivedMail> received = new List<ReceivedMail>();

        public int Port { get; }

        // the mails received so far
        public List<ReceivedMail> Received
        {
            get
            {
                lock (received)
                {
                    return new List<ReceivedMail>(received);
                }
            }
        }

        // port 0 picks a free port; user null accepts any login; folder (optional) gets one .eml file per mail
        public SmtpServer(int port = 0, string user = null, string password = null, string folder = null)
        {
            this.user = user;
            this.password = password;
            this.folder = folder;
            authority = LoadOrCreateAuthority(folder);
            using (RSA key = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(IPAddress.Loopback);
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                byte[] serial = new byte[8];
                RandomNumberGenerator.Fill(serial);
                using (X509Certificate2 signed = request.Create(authority, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddMonths(6), serial))
                {
                    serverCertificate = signed.CopyWithPrivateKey(key);
                }
            }
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        // the file that a client trusts (SSL_CERT_FILE) for the servers started with this folder
        public static string AuthorityFile(string folder)
        {
            LoadOrCreateAuthority(folder).Dispose();
            return Path.Combine(folder, "ca.pem");
        }

        // the certificate authority that signs the server's certificate: kept in folder/ca.pfx (reused next time) and folder/ca.pem, the file a client trusts (SSL_CERT_FILE)
        static X509Certificate2 LoadOrCreateAuthority(string folder)
        {
            string pfx = folder == null ? null : Path.Combine(folder, "ca.pfx");
            if (pfx != null && File.Exists(pfx))
            {
                return X509CertificateLoader.LoadPkcs12FromFile(pfx, null, X509KeyStorageFlags.Exportable);
            }
            using (RSA caKey = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=ixvatix SMTP stand-in CA", caKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.KeyCertSign | X509KeyUsageFlags.CrlSign, true));
                X509Certificate2 authority = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
                if (pfx != null)
                {
                    Directory.CreateDirectory(folder);
                    File.WriteAllBytes(pfx, authority.Export(X509ContentType.Pfx));
                    File.WriteAllText(Path.Combine(folder, "ca.pem"), authority.ExportCertificatePem() + "\n");
                }
                return authority;
            }
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Session(client));
            }
        }

        void Session(TcpClient client)
        {
            using (client)
            {
                try
                {
                    Stream stream = client.GetStream();
                    var reader = new StreamReader(stream, Encoding.UTF8, false, 1);
                    bool tls = false, authed = false;
                    string login = null;
                    ReceivedMail mail = null;
                    void Send(string line)
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(line + "\r\n");
                        stream.Write(bytes, 0, bytes.Length);
                        stream.Flush();
                    }
                    string Read()
                    {
                        return reader.ReadLine();
                    }
                    Send("220 localhost ESMTP ixvatix stand-in");
                    string line;
                    while ((line = Read()) != null)
                    {
                        string verb = line.Split(' ')[0].ToUpperInvariant();
                        string arg = line.Length > verb.Length ? line.Substring(verb.Length + 1) : "";
                        switch (verb)
                        {
                            case "EHLO":
                                Send("250-localhost");
                                Send(tls ? "250-AUTH LOGIN PLAIN" : "250-STARTTLS");
                                Send("250 8BITMIME");
                                break;
                            case "HELO":
                            case "NOOP":
                                Send("250 OK");
                                break;
                            case "RSET":
                                mail = null;
                                Send("250 OK");
                                break;
                            case "STARTTLS":
                                Send("220 Ready to start TLS");
                                var ssl = new SslStream(stream, false);
                                ssl.AuthenticateAsServer(serverCertificate, false, false);
                                stream = ssl;
                                reader = new StreamReader(stream, Encoding.UTF8, false, 1);
                                tls = true;
                                break;
                            case "AUTH":
                                if (!tls)
                                {
                                    Send("530 5.7.0 Must issue a STARTTLS command first");
                                    break;
                                }
                                string[] parts = arg.Split(' ');
                                string name, pass;
                                if (parts[0].Equals("PLAIN", StringComparison.OrdinalIgnoreCase))
                                {
                                    string plain = parts.Length > 1 ? parts[1] : Challenge(Send, Read, "");
                                    string[] fields = Decode(plain).Split('\0');
                                    name = fields.Length > 1 ? fields[1] : "";
                                    pass = fields.Length > 2 ? fields[2] : "";
                                }
                                else
                                {
                                    name = Decode(parts.Length > 1 ? parts[1] : Challenge(Send, Read, "VXNlcm5hbWU6"));
                                    pass = Decode(Challenge(Send, Read, "UGFzc3dvcmQ6"));
                                }
                                authed = user == null || (name == user && pass == password);
                                login = name;
                                Send(authed ? "235 2.7.0 Authentication successful" : "535 5.7.8 Authentication credentials invalid");
                                break;
                            case "MAIL":
                                if (!authed)
                                {
                                    Send("530 5.7.0 Authentication required");
                                    break;
                                }
                                mail = new ReceivedMail { User = login, From = Address(arg) };
                                Send("250 OK");
                                break;
                            case "RCPT":
                                if (mail == null)
                                {
                                    Send("503 5.5.1 MAIL first");
                                    break;
                                }
                                mail.To.Add(Address(arg));
                                Send("250 OK");
                                break;
                            case "DATA":
                                if (mail == null || mail.To.Count == 0)
                                {
                                    Send("503 5.5.1 RCPT first");
                                    break;
                                }
                                Send("354 End data with <CR><LF>.<CR><LF>");
                                var data = new StringBuilder();
                                while ((line = Read()) != null && line != ".")
                                {
                                    data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                                }
                                mail.Data = data.ToString();
                                Keep(mail);
                                mail = null;
                                Send("250 2.0.0 OK queued");
                                break;
                            case "QUIT":
                                Send("221 2.0.0 Bye");
                                return;
                            default:
                                Send("502 5.5.2 Command not recognized");
                                break;
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("SMTP stand-in: " + e.Message);
                }
            }
        }

        void Keep(ReceivedMail mail)
        {
            int count;
            lock (received)
            {
                received.Add(mail);
                count = received.Count;
            }
            Console.WriteLine("SMTP stand-in: mail " + count + " from " + mail.From + " to " + string.Join(", ", mail.To));
            if (folder != null)
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "mail" + count + ".eml"), mail.Data);
            }
        }

        static string Challenge(Action<string> send, Func<string> read, string prompt)
        {
            send("334 " + prompt);
            return read() ?? "";
        }

        static string Decode(string base64)
        {
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64.Trim()));
            }
            catch (FormatException)
            {
                return "";
            }
        }

        static string Address(string arg)
        {
            int start = arg.IndexOf('<'), end = arg.IndexOf('>');
            return start >= 0 && end > start ? arg.Substring(start + 1, end - start - 1) : arg.Substring(arg.IndexOf(':') + 1).Trim();
        }

        public void Dispose()
        {
            listener.Stop();
        }

        // started by smtp-server next to this file: smtp-server PORT USER PASSWORD FOLDER
        public static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args.Length > 3 ? args[3] : "smtp-mails");
            using (var server = new SmtpServer(args.Length > 0 ? int.Parse(args[0]) : 2525, args.Length > 1 ? args[1] : null, args.Length > 2 ? args[2] : null, folder))
            {
                Console.WriteLine("SMTP stand-in on 127.0.0.1:" + server.Port + ", mails and ca.pem in " + folder + "; start the program with SSL_CERT_FILE=" + Path.Combine(folder, "ca.pem") + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
