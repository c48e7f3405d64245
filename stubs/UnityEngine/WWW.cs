// Stand-in for the Unity engine: WWW and WWWForm as real HTTP (HttpClient, on a background task),
// and file:// reads. A frame step waits for every request in flight before it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>The namespace the scripts import; nothing in it is used.</summary>
    internal static class NetworkingNamespace { }
}

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's WWW and WWWForm: a form becomes URL-encoded content, or multipart content
    /// if it holds any file, and a request registers itself with EngineHost so the host can wait
    /// for it.
    /// </summary>
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            files.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? throw new ArgumentNullException(nameof(contents))));
        }

        internal HttpContent ToContent()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            var multi = new MultipartFormDataContent();
            foreach (var f in fields) multi.Add(new StringContent(f.Value ?? "", Encoding.UTF8), f.Key);
            foreach (var f in files) multi.Add(new ByteArrayContent(f.Value), f.Key, "file.dat");
            return multi;
        }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] body = new byte[0];
        string failure;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            task = url.StartsWith("file://") ? Task.Run(() => ReadFile(url.Substring(7))) : Task.Run(() => Send(url, form));
            EngineHost.requests.Add(this);
        }

        void ReadFile(string path)
        {
            try { body = File.ReadAllBytes(path); }
            catch (Exception e) { failure = "Couldn't open file " + path + ": " + e.Message; }
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage reply = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.ToContent()))
                {
                    body = await reply.Content.ReadAsByteArrayAsync();
                    if (!reply.IsSuccessStatusCode) failure = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        internal void Wait() { task.Wait(TimeSpan.FromSeconds(60)); }

        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(body) : ""; } }
        public byte[] bytes { get { return isDone ? body : new byte[0]; } }
        public string error { get { return isDone ? failure : null; } }
        public Texture2D texture { get { return new Texture2D(bytes); } }

        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        /// <summary>
        /// Does nothing here, unlike Unity, where Dispose aborts a request still running.
        /// </summary>
        public void Dispose() { }
    }
}
