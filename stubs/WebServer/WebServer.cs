// Stand-in for the web hosts the program downloads from (version page, converter maps): an HTTP server on 127.0.0.1 serving the files of one folder by the last part of the requested path.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace StandIns
{
    public sealed class WebServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;
        int requests;

        public int Port { get; }
        public int Requests => requests;

        // port 0 picks a free port
        public WebServer(string folder, int port = 0)
        {
            this.folder = Path.GetFullPath(folder);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Loop);
        }

        // the host map entries that send the given hosts here (IXVATIX_HOST_MAP)
        public string HostMap(params string[] hosts)
        {
            return string.Join(";", Array.ConvertAll(hosts, h => h + "=127.0.0.1:" + Port));
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Interlocked.Increment(ref requests);
                using (HttpListenerResponse response = context.Response)
                {
                    string name = Path.GetFileName(Uri.UnescapeDataString(context.Request.Url.AbsolutePath));
                    string file = Path.Combine(folder, name);
                    Console.WriteLine("Web stand-in: GET " + context.Request.Url.PathAndQuery + " -> " + (name.Length > 0 && File.Exists(file) ? name : "404"));
                    if (name.Length == 0 || !File.Exists(file))
                    {
                        response.StatusCode = 404;
                        continue;
                    }
                    byte[] bytes = File.ReadAllBytes(file);
                    response.ContentType = name.EndsWith(".html") ? "text/html; charset=utf-8" : "application/octet-stream";
                    response.ContentLength64 = bytes.Length;
                    try
                    {
                        await response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        // started by web-server next to this file: web-server PORT FOLDER
        public static void Main(string[] args)
        {
            using (var server = new WebServer(args.Length > 1 ? args[1] : ".", args.Length > 0 ? int.Parse(args[0]) : 8080))
            {
                Console.WriteLine("Web stand-in on http://127.0.0.1:" + server.Port + "/ serving " + server.folder + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
