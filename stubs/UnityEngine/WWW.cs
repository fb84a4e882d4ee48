// Stand-in for UnityEngine's WWW (Unity is not available here): a real HTTP request over System.Net.Http, started when the object is made.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Sends the request on a thread-pool task as soon as it is built and keeps a static count of
    /// open requests, so WaitForOpen can hold a frame until they finish, polling every millisecond
    /// for up to 30000 tries.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        static int open;
        volatile bool done;
        string responseText, failure;

        public WWW(string url) { Start(new HttpRequestMessage(HttpMethod.Get, url)); }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
            foreach (KeyValuePair<string, string> h in headers)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                {
                    request.Content.Headers.Remove(h.Key);
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            Start(request);
        }

        void Start(HttpRequestMessage request)
        {
            Interlocked.Increment(ref open);
            Task.Run(() => Send(request));
        }

        // A frame waits for the open requests (the host's frames don't depend on the network's timing).
        internal static void WaitForOpen()
        {
            for (int i = 0; Volatile.Read(ref open) > 0 && i < 30000; i++) Thread.Sleep(1);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    responseText = Encoding.UTF8.GetString(await response.Content.ReadAsByteArrayAsync());
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                responseText = "";
                failure = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            done = true;
            Interlocked.Decrement(ref open);
        }

        public bool isDone { get { return done; } }
        public string text { get { return done ? responseText : ""; } }
        public string error { get { return done ? failure : null; } }
        public override bool keepWaiting { get { return !done; } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
