// Stand-in for Unity's WWW: a real HTTP GET on a background task; `yield return www` waits until it is done.
// WWW.HostMap sends a host name of the URL to an address on this machine (e.g. a local test server).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>Host name (as in the URL) -> "127.0.0.1:port"; the request then goes there over plain HTTP.</summary>
        public static Dictionary<string, string> HostMap = new Dictionary<string, string>();
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        volatile bool done;
        byte[] data = new byte[0];
        string err;
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url)
        {
            string target = url;
            try
            {
                var uri = new Uri(url);
                string mapped = null;
                lock (HostMap)
                    if (!HostMap.TryGetValue(uri.Authority, out mapped)) HostMap.TryGetValue(uri.Host, out mapped);
                if (mapped != null) target = "http://" + mapped + uri.PathAndQuery;
            }
            catch (UriFormatException e) { err = e.Message; done = true; return; }
            Task.Run(() => Fetch(target));
        }

        async Task Fetch(string target)
        {
            try
            {
                using (HttpResponseMessage resp = await client.GetAsync(target))
                {
                    byte[] body = await resp.Content.ReadAsByteArrayAsync();
                    var h = new Dictionary<string, string>();
                    h["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    foreach (var kv in resp.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    foreach (var kv in resp.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    data = body;
                    headers = h;
                    if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                err = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
            done = true;
        }

        public bool isDone => done;
        public override bool keepWaiting => !done;
        /// <summary>Null on success.</summary>
        public string error => done ? err : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        /// <summary>Header names in upper case, as Unity gives them.</summary>
        public Dictionary<string, string> responseHeaders => done ? headers : new Dictionary<string, string>();
        public void Dispose() { }
    }
}
