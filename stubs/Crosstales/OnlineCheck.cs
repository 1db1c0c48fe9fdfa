// Stand-in for Crosstales Online Check: Refresh really checks the address in IXVATIX_ONLINECHECK_URL (http(s):// GET or tcp://host:port; default http://127.0.0.1:1/, i.e. offline).
using System;
using System.Net.Http;
using System.Net.Sockets;

namespace Crosstales.OnlineCheck
{
    public class OnlineCheck : Crosstales.Common.Util.Singleton<OnlineCheck>
    {
        public const string UrlVariable = "IXVATIX_ONLINECHECK_URL";
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(3);

        public bool isInternetAvailable { get; private set; }

        public DateTime LastCheck { get; private set; }

        public event Action<bool> OnOnlineStatusChange;

        public void Refresh(bool triggerCallbacks = true)
        {
            string url = Environment.GetEnvironmentVariable(UrlVariable);
            if (string.IsNullOrEmpty(url))
            {
                url = "http://127.0.0.1:1/";
            }
            bool before = isInternetAvailable;
            isInternetAvailable = Check(url);
            LastCheck = DateTime.Now;
            UnityEngine.Debug.Log("OnlineCheck: " + url + " -> " + (isInternetAvailable ? "online" : "offline"));
            if (triggerCallbacks && before != isInternetAvailable)
            {
                OnOnlineStatusChange?.Invoke(isInternetAvailable);
            }
        }

        /// <summary>
        /// Unlike Crosstales Online Check, which checks in the background, this stub probes one
        /// address synchronously and blocks Refresh for up to three seconds; any exception, or an
        /// HTTP status of 400 or more, counts as offline.
        /// </summary>
        private static bool Check(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.Scheme == "tcp")
                {
                    using (TcpClient client = new TcpClient())
                    {
                        return client.ConnectAsync(uri.Host, uri.Port).Wait(Timeout) && client.Connected;
                    }
                }
                using (HttpClient http = new HttpClient { Timeout = Timeout })
                using (HttpResponseMessage response = http.GetAsync(uri).GetAwaiter().GetResult())
                {
                    return (int)response.StatusCode < 400;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
