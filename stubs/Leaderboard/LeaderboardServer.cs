/*
 * Small working replacement of the online high-score server the game posts to, which can't be had
 * here. It answers on loopback: GET /PRIVATE/add/NAME/SCORE stores NAME's score (the best one a
 * name has posted is kept), GET /PUBLIC/pipe/ lists the entries best first as lines "name|score",
 * and any other code or path answers an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Leaderboard
{
    public class LeaderboardServer
    {
        readonly string privateCode, publicCode;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, int> best = new Dictionary<string, int>();

        public LeaderboardServer(int port, string privateCode, string publicCode)
        {
            this.privateCode = privateCode;
            this.publicCode = publicCode;
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop() { listener.Close(); }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                int status = 200;
                string body;
                lock (best) body = Answer(context.Request.RawUrl, ref status);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        string Answer(string rawUrl, ref int status)
        {
            string[] parts = rawUrl.Split('?')[0].Trim('/').Split('/').Select(p => Uri.UnescapeDataString(p.Replace('+', ' '))).ToArray();
            int score;
            if (parts.Length == 4 && parts[0] == privateCode && parts[1] == "add" && parts[2].Trim().Length > 0 && int.TryParse(parts[3], out score))
            {
                int old;
                if (!best.TryGetValue(parts[2], out old) || score > old) best[parts[2]] = score;
                return "OK";
            }
            if (parts.Length == 2 && parts[0] == publicCode && parts[1] == "pipe")
                return string.Concat(best.OrderByDescending(e => e.Value).ThenBy(e => e.Key, StringComparer.Ordinal).Select(e => e.Key + "|" + e.Value + "\n"));
            status = parts.Length > 0 && (parts[0] == privateCode || parts[0] == publicCode) ? 400 : 404;
            return status == 404 ? "ERROR: unknown code" : "ERROR: bad request";
        }
    }
}
