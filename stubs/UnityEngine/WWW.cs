// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient; a request is seen as done from the next frame on.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient client = new HttpClient();
        static readonly List<WWW> pending = new List<WWW>();

        Task _fetch;
        bool _done;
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
            lock (pending) pending.Add(this);
            _fetch = Task.Run(() => Fetch(content));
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
        }

        // At the start of each frame the requests made before it have their answer (or, after ten
        // seconds, stay open), so a run does not depend on how fast the machine answers.
        internal static void Settle()
        {
            lock (pending) pending.RemoveAll(w => w._done = w._fetch.Wait(10000));
        }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}
