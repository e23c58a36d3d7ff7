// A stand-in for the game's leaderboard server, not the real one: HTTP on loopback, kept in memory.
// It keeps the best score per mode and account id with its name, ranks them, lists the rows around
// an account or from a rank, and resets one account.
//   POST post    mode, id, name, score     -> "ok"
//   GET  scores  mode, id, from, count     -> "first\town" then "name\tscore" a row; from 0: around id
//   POST reset   id                        -> "ok"
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine.Networking
{
    public sealed class LeaderboardServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<(string Mode, string Id), (string Name, int Score)> _best = new Dictionary<(string, string), (string, int)>();

        /// <summary>
        /// Starts on a free port of 127.0.0.1.
        /// </summary>
        public LeaderboardServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Address);
            _listener.Start();
            Task.Run(Serve);
        }

        public string Address { get; }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var form = context.Request.HttpMethod == "POST" ? HttpUtility.ParseQueryString(body) : context.Request.QueryString;
                string answer;
                lock (_best)
                {
                    answer = Answer(context.Request.Url.AbsolutePath.Trim('/'), form);
                }
                context.Response.StatusCode = answer == null ? 404 : 200;
                var bytes = Encoding.UTF8.GetBytes(answer ?? "");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(string path, NameValueCollection form)
        {
            if (path == "post")
            {
                var key = (form["mode"], form["id"]);
                var score = int.Parse(form["score"]);
                if (!_best.TryGetValue(key, out var best) || score > best.Score)
                {
                    _best[key] = (form["name"], score);
                }
                return "ok";
            }
            if (path == "reset")
            {
                foreach (var key in _best.Keys.Where(k => k.Id == form["id"]).ToList())
                {
                    _best.Remove(key);
                }
                return "ok";
            }
            if (path != "scores")
            {
                return null;
            }
            var ranked = _best.Where(e => e.Key.Mode == form["mode"]).OrderByDescending(e => e.Value.Score).ToList();
            var own = ranked.FindIndex(e => e.Key.Id == form["id"]) + 1;
            var count = int.Parse(form["count"]);
            var first = int.Parse(form["from"]);
            if (first <= 0)
            {
                first = own - count / 2;
            }
            first = Math.Max(1, Math.Min(first, ranked.Count - count + 1));
            var text = new StringBuilder(first + "\t" + own + "\n");
            foreach (var entry in ranked.Skip(first - 1).Take(count))
            {
                text.Append(entry.Value.Name + "\t" + entry.Value.Score + "\n");
            }
            return text.ToString();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
