// Stand-in for UnityEngine's WWW (Unity is not available here): a real HTTP request over System.Net.Http, started when the object is made.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        string responseText, failure;

        public WWW(string url) { Task.Run(() => Send(new HttpRequestMessage(HttpMethod.Get, url))); }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
            foreach (KeyValuePair<string, string> h in headers)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                {
                    request.Content.Headers.Remove(h.Key);
                    request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            Task.Run(() => Send(request));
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
        }

        public bool isDone { get { return done; } }
        public string text { get { return done ? responseText : ""; } }
        public string error { get { return done ? failure : null; } }
        public override bool keepWaiting { get { return !done; } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
