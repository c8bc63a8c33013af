// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient. The setting GAME_SERVER_URL points every host
// the game names at the server stand-in on this machine, keeping path and query. The request completes before the
// constructor returns, so `yield return w` resumes on the next frame. WWW.texture is a blank texture.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : YieldInstruction, IDisposable
    {
        static readonly string[] GameHosts = { "game-server.example", "pvp-server.example", "flags.example", "api.ipstack.com" };
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public Texture2D texture { get { return new Texture2D(); } }

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            try
            {
                string target = Redirect(url);
                HttpResponseMessage response = form == null
                    ? client.GetAsync(target).GetAwaiter().GetResult()
                    : client.PostAsync(target, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                text = System.Text.Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }

        static string Redirect(string url)
        {
            var uri = new Uri(url);
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (Array.IndexOf(GameHosts, uri.Host) < 0) return url;
            if (string.IsNullOrEmpty(server)) throw new HttpRequestException("Cannot resolve destination host");
            return server.TrimEnd('/') + uri.PathAndQuery;
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    // The game imports this namespace; it makes its requests with WWW.
    public class UnityWebRequest { }
}
