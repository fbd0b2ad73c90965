// Stand-in for the engine's WWW and WWWForm: real HTTP requests (GET, or POST of the form), with
// host names mapped to addresses on this machine by Engine.HostMap.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    public class WWWForm {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form) {
            var uri = new UriBuilder(url);
            // Host names found in Engine.HostMap are swapped for a local address and an optional
            // port before sending; Unity's WWW sends to the host as given.
            if (Engine.HostMap.TryGetValue(uri.Host, out string address)) {
                string[] parts = address.Split(':');
                uri.Host = parts[0];
                if (parts.Length > 1) uri.Port = int.Parse(parts[1]);
            }
            request = Send(uri.Uri, form);
        }

        static async Task<string> Send(Uri uri, WWWForm form) {
            HttpResponseMessage response = form == null ? await client.GetAsync(uri)
                : await client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return body;
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
        public string error {
            get { return !request.IsCompleted || request.IsCompletedSuccessfully ? null : request.Exception.InnerException.Message; }
        }
    }
}
