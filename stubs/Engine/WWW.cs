// Stand-in for Unity's WWW and WWWForm over HttpClient. Only this machine is ever contacted:
// a named outside host is reached only when the host setting (WWW.hosts) points it at a local
// address ("127.0.0.1:port"); any other outside address fails with an error, unsent.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>Outside host name to the local "address:port" that answers for it.</summary>
        public static readonly Dictionary<string, string> hosts = new Dictionary<string, string>();
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        volatile bool done;
        static int running;
        /// <summary>Requests under way, for a host waiting for the game to settle.</summary>
        public static int inFlight { get { return running; } }
        public string text { get; private set; }
        public string error { get; private set; }
        public string url { get; private set; }
        public override bool keepWaiting { get { return !done; } }

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri = Local(uri)) == null)
            {
                error = "not reachable from here: " + url;
                done = true;
                return;
            }
            System.Threading.Interlocked.Increment(ref running);
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = form == null ? await http.GetAsync(uri) : await http.PostAsync(uri, new FormUrlEncodedContent(form.fields));
                    text = await r.Content.ReadAsStringAsync();
                    if (!r.IsSuccessStatusCode) error = ((int)r.StatusCode).ToString();
                }
                catch (Exception e) { error = e.Message; }
                done = true;
                System.Threading.Interlocked.Decrement(ref running);
            });
        }

        static Uri Local(Uri uri)
        {
            string local;
            if (hosts.TryGetValue(uri.Host, out local) || hosts.TryGetValue(uri.Host + ":" + uri.Port, out local))
                return new Uri(uri.Scheme + "://" + local + uri.PathAndQuery);
            IPAddress ip;
            return uri.IsLoopback || (IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip)) ? uri : null;
        }

        public void Dispose() { }
    }

    public class GUI
    {
        /// <summary>Nothing is drawn, so no button is ever pressed.</summary>
        public static bool Button(Rect position, string text) { return false; }
    }
}
