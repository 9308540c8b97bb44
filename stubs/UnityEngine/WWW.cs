// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient, finished in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient();
        internal static int inFlight;

        volatile bool _done;
        byte[] _bytes = new byte[0];
        string _error;

        public string url { get; private set; }
        public bool isDone { get { return _done; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done ? _bytes : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public float progress { get { return _done ? 1f : 0f; } }

        public WWW(string url) : this(url, (HttpContent)null) { }

        public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }

        WWW(string url, HttpContent content)
        {
            this.url = url;
            Interlocked.Increment(ref inFlight);
            Task.Run(() => Fetch(content));
        }

        async Task Fetch(HttpContent content)
        {
            try
            {
                using (HttpResponseMessage r = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content))
                {
                    _bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                _error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            _done = true;
            Interlocked.Decrement(ref inFlight);
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}
