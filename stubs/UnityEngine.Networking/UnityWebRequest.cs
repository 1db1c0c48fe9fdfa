// Stand-in for UnityEngine.Networking.UnityWebRequest: file:// read directly, http(s) via HttpClient on a background task, IXVATIX_HOST_MAP host rewrite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public const string kHttpVerbGET = "GET";

        static readonly HttpClient s_client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> m_ResponseHeaders;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        UnityWebRequestAsyncOperation m_Operation;
        volatile bool m_Done;
        long m_Downloaded;
        long m_Expected = -1;
        bool m_Disposed;
        volatile bool m_Aborted;

        public UnityWebRequest() { }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public int timeout { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get { return m_Done; } }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public ulong downloadedBytes { get { return (ulong)Interlocked.Read(ref m_Downloaded); } }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent and its original operation cannot be retrieved.");
            }
            m_Operation = new UnityWebRequestAsyncOperation { webRequest = this };
            // Before dispatch, http and https URLs go through MapHost; Unity itself does no host
            // rewriting.
            string target = MapHost(url ?? "");
            if (target.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                // file: URLs and plain existing paths are read and finished before SendWebRequest
                // returns, so isDone is already true on return, unlike Unity, which reports
                // completion on a later frame.
                ReadFile(FilePath(target));
            }
            else if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // The HTTP exchange runs on a thread-pool task, so the download handler's Begin,
                // Receive and End are called from that task's thread, whereas Unity calls script
                // download handlers on the main thread.
                Task.Run(() => RunHttp(target));
            }
            else if (File.Exists(target))
            {
                ReadFile(target);
            }
            else
            {
                Finish(Result.ConnectionError, "Cannot resolve destination host");
            }
            return m_Operation;
        }

        public void Abort()
        {
            if (!m_Done)
            {
                m_Aborted = true;
                m_Cancel.Cancel();
            }
        }

        internal static string MapHost(string url)
        {
            string map = Environment.GetEnvironmentVariable("IXVATIX_HOST_MAP");
            if (string.IsNullOrWhiteSpace(map) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u) || (u.Scheme != "http" && u.Scheme != "https"))
            {
                return url;
            }
            foreach (string entry in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), u.Host, StringComparison.OrdinalIgnoreCase))
                {
                    return "http://" + entry.Substring(eq + 1).Trim() + u.PathAndQuery;
                }
            }
            return url;
        }

        static string FilePath(string url)
        {
            string path = url;
            while (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(5);
                if (path.StartsWith("//"))
                {
                    path = path.Substring(2);
                }
            }
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            if (!File.Exists(path) && path.Contains('%'))
            {
                string unescaped = Uri.UnescapeDataString(path);
                if (File.Exists(unescaped))
                {
                    path = unescaped;
                }
            }
            return path;
        }

        void ReadFile(string path)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                Finish(Result.ConnectionError, "Cannot connect to destination host");
                return;
            }
            responseCode = 200;
            Interlocked.Exchange(ref m_Expected, data.Length);
            DownloadHandler dh = downloadHandler;
            dh?.Begin((ulong)data.Length);
            if (dh != null && data.Length > 0 && !dh.Receive(data, data.Length))
            {
                Finish(Result.DataProcessingError, "Data Processing Error, see Download Handler error");
                return;
            }
            Interlocked.Exchange(ref m_Downloaded, data.Length);
            Complete();
        }

        async Task RunHttp(string target)
        {
            HttpClient client = s_client;
            HttpClientHandler custom = null;
            try
            {
                if (certificateHandler != null)
                {
                    CertificateHandler ch = certificateHandler;
                    custom = new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, cert, chain, err) => ch.Check(cert?.GetRawCertData()) };
                    client = new HttpClient(custom) { Timeout = Timeout.InfiniteTimeSpan };
                }
                if (timeout > 0)
                {
                    m_Cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                }
                using var request = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), target);
                if (uploadHandler != null && uploadHandler.data != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    if (!string.IsNullOrEmpty(uploadHandler.contentType))
                    {
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                    }
                }
                foreach (var pair in m_RequestHeaders)
                {
                    if (!request.Headers.TryAddWithoutValidation(pair.Key, pair.Value))
                    {
                        request.Content ??= new ByteArrayContent(Array.Empty<byte>());
                        request.Content.Headers.Remove(pair.Key);
                        request.Content.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                    }
                }
                using HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token);
                responseCode = (int)response.StatusCode;
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var h in response.Headers)
                {
                    headers[h.Key] = string.Join(", ", h.Value);
                }
                foreach (var h in response.Content.Headers)
                {
                    headers[h.Key] = string.Join(", ", h.Value);
                }
                m_ResponseHeaders = headers;
                long length = response.Content.Headers.ContentLength ?? -1;
                Interlocked.Exchange(ref m_Expected, length);
                DownloadHandler dh = downloadHandler;
                if (length >= 0)
                {
                    dh?.Begin((ulong)length);
                }
                using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
                {
                    byte[] buffer = new byte[65536];
                    int n;
                    while ((n = await stream.ReadAsync(buffer, 0, buffer.Length, m_Cancel.Token)) > 0)
                    {
                        if (dh != null)
                        {
                            byte[] chunk = new byte[n];
                            Buffer.BlockCopy(buffer, 0, chunk, 0, n);
                            if (!dh.Receive(chunk, n))
                            {
                                Finish(Result.DataProcessingError, "Data Processing Error, see Download Handler error");
                                return;
                            }
                        }
                        Interlocked.Add(ref m_Downloaded, n);
                    }
                }
                if (responseCode >= 400)
                {
                    dh?.End();
                    Finish(Result.ProtocolError, "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase);
                    return;
                }
                Complete();
            }
            catch (OperationCanceledException)
            {
                Finish(Result.ConnectionError, m_Aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e) when (e.InnerException is System.Security.Authentication.AuthenticationException)
            {
                Finish(Result.ConnectionError, "Unable to complete SSL connection");
            }
            catch (HttpRequestException)
            {
                Finish(Result.ConnectionError, "Cannot connect to destination host");
            }
            catch (Exception e)
            {
                Finish(Result.ConnectionError, e.Message);
            }
            finally
            {
                if (custom != null)
                {
                    client.Dispose();
                }
            }
        }

        void Complete()
        {
            DownloadHandler dh = downloadHandler;
            string err = dh?.End();
            if (err != null)
            {
                Finish(Result.DataProcessingError, err);
            }
            else
            {
                Finish(Result.Success, null);
            }
        }

        void Finish(Result r, string err)
        {
            if (m_Done)
            {
                return;
            }
            result = r;
            error = err;
            m_Done = true;
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            Abort();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null)
            {
                lock (downloadHandler.m_Sync)
                {
                    downloadHandler.Dispose();
                }
            }
            if (disposeUploadHandlerOnDispose)
            {
                uploadHandler?.Dispose();
            }
            if (disposeCertificateHandlerOnDispose)
            {
                certificateHandler?.Dispose();
            }
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType), null);
        }
    }

    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData)
        {
            return false;
        }

        internal bool Check(byte[] certificateData)
        {
            return ValidateCertificate(certificateData);
        }

        public void Dispose()
        {
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public virtual void Dispose()
        {
        }
    }
}
